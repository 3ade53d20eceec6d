using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// The engine's part and no more: the boot scene's object (APMbootProc), then frames until
// Application.Quit or the frame limit. The command line reaches APMbootProc unchanged.
class Program
{
    static void Main(string[] args)
    {
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("scene loaded: " + scene.name);
        new GameObject("APMboot").AddComponent<APMbootProc>();
        EngineLoop.Run(int.TryParse(Environment.GetEnvironmentVariable("HOST_FRAMES"), out int n) ? n : 120);
    }
}
