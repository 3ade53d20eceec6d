/*
 * A test-mode page that asks for confirmation through a SystemMessageControl, then clears the
 * backup and restores the default save data. Update polls OK and Cancel until OK is pressed, then
 * hands every later frame to DataClearProc. That method steps through its phases: clear and hide
 * the window, wait 0.5 seconds, show the completion message, and wait for a key. It ends by
 * setting _isExit so the parent menu closes the page.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using ApmDemoPlayCs;

public class APMTestModeDataClear : APMTestModeMenuBase
{
    public SystemMessageControl _systemMes;
    public GameObject           _window;
    public GameObject           _CompMessage;

    private bool _exitWait;

    private int _DataClearPhase;
    private float Timer;
    
    // Start is called before the first frame update
    void Start()
    {
        ListReset();
    }

    // Update is called once per frame
    void Update()
    {
        ListReset();

        if (!_exitWait) {
            if (_systemMes.isPushCancelButton()) {
                _isExit = true;
            }

            if (_systemMes.isPushOKButton()) {
                _buttonPush = 1;
                _exitWait   = true;
                _DataClearPhase = 0;
            }

            // A button 0 push recorded through PushButton leaves the page without clearing
            // anything; SelectableON starts the value at -1.
            if (_buttonPush == 0) {
                Debug.Log("Push No Button ! ");
                _isExit = true;
            }
        }
        else {
            DataClearProc();
        }
    }

    public override void SelectableON()
    {
        _SelectableEnable = true;
        _isExit       = false;
        _buttonPush    = -1;
        _counter       = 1;
        _window.SetActive(true);
        _systemMes.PushReset();
        _CompMessage.SetActive(false);
        _exitWait = false;
        // Ignores switches briefly after the page opens.
        _inputWait = 0.1f;
    }

    private void DataClearProc()
    {
        switch (_DataClearPhase) {
            case 0 : {
                ApmDll.Sequence.ClearBackup();
                APMLilinorSaveData.SetDefaultDataWright();
                _window.SetActive(false);
                // Phase 1 counts this down; phase 2 then finds the timer at 0 and shows the
                // message on its first frame.
                Timer = 0.5f;
                ++_DataClearPhase;
                break;
            }

            case 1: {
                if (Timer > 0) {
                    Timer -= Time.deltaTime;
                    break;
                }
                Timer = 0;
                ++_DataClearPhase;
                break;
            }

            case 2: {
                if (Timer > 0) {
                    Timer -= Time.deltaTime;
                    break;
                }
                _CompMessage.SetActive(true);
                ++_DataClearPhase;
                break;
            }
            
            case 3: {
                // Any of the Test switch, Submit or Cancel dismisses the completion message.
                if (ApmDll.Input.IsOnNow(ApmDll.Input.InputSwitch.Test) || InputEX.GetButtonDown("Submit") || InputEX.GetButtonDown("Cancel")) {
                    _CompMessage.SetActive(false);
                    // Phase 4 matches no case, so DataClearProc idles until SelectableON reopens
                    // the page.
                    ++_DataClearPhase;
                    _isExit = true;
                }
                break;
            }
        }
    }
}
