using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using ApmDemoPlayCs;


/// <summary>
/// Exit confirmation; it reports button 1 and exit on the first frame it updates.
/// </summary>
public class APMTestModeExit : APMTestModeMenuBase
{
    public SystemMessageControl _systemMes;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Button 1 tells APMTestModeMenuSet to leave test mode.
        _buttonPush = 1;
        _isExit              = true;
    }

    public override void SelectableON()
    {
        _SelectableEnable = true;
        _isExit       = false;
        _buttonPush    = -1;
        _counter       = 1;

        _systemMes.PushReset();
    }
}
