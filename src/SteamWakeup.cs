/*
 * Loads the LilyLogo scene from its first Update frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SteamWakeup : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        SceneManager.LoadScene("LilyLogo");
    }
}
