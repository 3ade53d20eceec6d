/*
 * Picks the first scene from the command line. Start sets _testMode when any argument equals
 * "-test". Update then loads the test scene or the logo scene, recording the choice in the static
 * _isTestMode for other code to read.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;





public class APMbootProc : MonoBehaviour
{
    string[] _args;
    bool    _testMode;
    // Start is called before the first frame update
    void Start()
    {
        _args = Environment.GetCommandLineArgs();
        int z_max = _args.Length;
        Debug.Log("_args length = " + z_max);
        for (int i = 0; i < z_max; i++)
        {
            if(_args[i] == "-test")
            {
                _testMode = true;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(_testMode)
        {
            _isTestMode = true;
            SceneManager.LoadScene("APMTestMode");
        }
        else
        {
            _isTestMode = false;
            SceneManager.LoadScene("LilyLogo");
        }
    }
    public static bool _isTestMode;
}
