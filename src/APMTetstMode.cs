/*
 * Singleton entry point for test mode that survives scene loads. It creates the App once, marks
 * boot as test mode and initializes save data. Each frame it runs Aime processing alone while that
 * is running, otherwise the App, and shows the App's end flags. When the menu set reports exit, it
 * calls the sub test mode or test mode end on the App, then quits.
 */
using AimeCs;
using ApmDemoPlayCs;
using UnityEngine;
using TMPro;

public class APMTetstMode : SingletonMonoBehaviour<APMTetstMode> {

    private ApmDemoPlayCs.App _app;

    public TextMeshProUGUI _Status;
    public TextMeshProUGUI _TITLE;

    public APMTestModeMenuSet _menu;

    public GameObject[] _menus;
    
    private bool _isExit;

    private bool _subTestMode = false;
    
    // Start is called before the first frame update
    void Start()
    {
        
        // A second instance destroys itself so only one persists across scene loads.
        if (this != SingletonMonoBehaviour<APMTetstMode>.Instance) {
            Destroy(this.gameObject);
            return;
        }
        
        DontDestroyOnLoad(this.gameObject);
        
        if (_app == null) {
            _app                       = new ApmDemoPlayCs.App();
            APMbootProc._isTestMode = true;
        }
        
        APMLilinorSaveData.InitSaveData();
    }

    // Update is called once per frame
    void Update() {
        if (_app != null) {

            if (AimeProc.isRunning()) {
                AimeProc.Execute();
                // While Aime runs, the status text and the exit check are skipped for that frame.
                return;
            }
            else {
                if(_app.IsRunning())
                    _app.Execute();
            }

            var str = "Status: ";
            str += _app.isEndCall_Error();
            str += " ";
            str += _app.isEndCall_Test();
            str += " ";
            str += _app.isEndCall_End();
            
            _Status.text = str;

            ExitCheck();
            
            if (_isExit) {
                // The sub-system choice is read through ExitCheck, which sets _subTestMode only
                // together with _isExit.
                if (_subTestMode) {
                    _app.CallSubTestMode();
                } else {
                    _app.CallTestModeEnd();
                }
                Application.Quit();
            }
        }
    }

    void ExitCheck()
    {
        if (_menu.isExit()) {
            _isExit = true;
            if (_menu.isSubSystem()) {
                _subTestMode = true;
            }
        }
    }
}
