using ApmDemoPlayCs;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Creates the app in test mode and runs it every frame while it is running.
/// </summary>
public class APMWorkTest : MonoBehaviour {

    private ApmDemoPlayCs.App _app;

    // Start is called before the first frame update
    void Start()
    {
        _app = new ApmDemoPlayCs.App();
        APMbootProc._isTestMode = true;
    }

    // Update is called once per frame
    void Update() {
        if (_app.IsRunning()) {
            _app.Execute();
        }
    }
}
