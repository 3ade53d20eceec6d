/*
 * Top-level test-mode menu. At _phase -1 it shows the title list, and a button push opens
 * _menus[_buttonPush] as a sub-page. The menu stays in that phase until the page reports isExit,
 * then returns to the title list. On the sub-system and exit pages, a push of 1 instead sets flags
 * that APMTetstMode reads through isExit and isSubSystem.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

/// <summary>
/// TestModeの各表示を管理するためのコントロールスクリプト
/// </summary>
public class APMTestModeMenuSet : APMTestModeMenuBase
{
    public GameObject _menuTitleSet;
    public GameObject[] _menus;

    /// <summary>
    /// -1 is the title list; 0–5 index _menus and match the cases in Proc.
    /// </summary>
    private int _phase = -1;
    private bool _ExitTestMode = false;

    private bool _BootSubSystem = false;
    
    
    void Start()
    {
        // Focuses _buttons[5] when the title list first opens.
        OpenChannel = 5;
        ListReset();
    }

    // Update is called once per frame
    void Update()
    {
        // ListReset runs before input handling, so focus is in place before the switches act on
        // it.
        ListReset();
        this.EventSystemOver();
        Proc();
    }

    private void Proc()
    {
        switch (_phase) {
            case 0:
                BookKeepPhase();
                break;
            case 1:
                GameSettingPhase();
                break;
            case 2:
                SoundSettingPhase();
                break;
            case 3:
                DataClearPhase();
                break;
            case 4:
                SubSystemModePhase();
                break;
            case 5:
                ExitPhase();
                break;
            default:
                MainPhase();
                break;      
        }
    }

    // メイン ////////////////////////////////////////////////////
    private void MainPhase()
    {
        if (_buttonPush >= 0) {
            _menuTitleSet.SetActive(false);
            // The button index is used as the page index, so every pushed value must be a valid
            // index into _menus.
            _phase = _buttonPush;
            _menus[_phase].SetActive(true);
            _menus[_phase].GetComponent<APMTestModeMenuBase>().SelectableON();
            _menus[_phase].GetComponent<APMTestModeMenuBase>().OpenWork();
            // Makes ListReset return focus to the same title button when the page closes.
            DefaultChannel = _phase;
            _inputWait = 0.1f;
        }
    }


    // 会計 ////////////////////////////////////////////////////
    private void BookKeepPhase()
    {
        if (_menus[_phase].GetComponent<APMTestModeMenuBase>().isExit()) {
            _menus[_phase].SetActive(false);
            _phase = -1;
            _menuTitleSet.SetActive(true);
            _buttons[6].GetComponent<Selectable>().Select() ;
            // SelectableON resets _buttonPush to -1, so MainPhase does not reopen the page on the
            // next frame.
            this.SelectableON();
        }
    }
    // ゲーム設定 ////////////////////////////////////////////////////
    private void GameSettingPhase()
    {
        if (_menus[_phase].GetComponent<APMTestModeMenuBase>().isExit()) {
            _menus[_phase].SetActive(false);
            _phase = -1;
            _menuTitleSet.SetActive(true);
            this.SelectableON();
        }
    }
    // サウンド設定 ////////////////////////////////////////////////////
    private void SoundSettingPhase()
    {
        if (_menus[_phase].GetComponent<APMTestModeMenuBase>().isExit()) {
            _menus[_phase].SetActive(false);
            _phase = -1;
            _menuTitleSet.SetActive(true);
            this.SelectableON();
        }
    }
    // データ消去 ////////////////////////////////////////////////////
    private void DataClearPhase()
    {
        if (_menus[_phase].GetComponent<APMTestModeMenuBase>().isExit()) {
            _menus[_phase].SetActive(false);
            _phase = -1;
            _menuTitleSet.SetActive(true);
            this.SelectableON();
        }
    }
    // サブシステム ////////////////////////////////////////////////////
    private void SubSystemModePhase()
    {
        APMTestModeMenuBase menu = _menus[_phase].GetComponent<APMTestModeMenuBase>();

        if (menu.isExit()) {
            // The sub-system page always reports push 1. The page is left open and the phase
            // unchanged while the owner ends test mode.
            if (1 == menu.GetPushButton()) {
                _BootSubSystem  = true;
                _ExitTestMode = true;
                return;
            }
            _menus[_phase].SetActive(false);
            _phase = -1;
            _menuTitleSet.SetActive(true);
            this.SelectableON();
        }
    }
    // 終了 ////////////////////////////////////////////////////
    private void ExitPhase()
    {
        APMTestModeMenuBase menu = _menus[_phase].GetComponent<APMTestModeMenuBase>();

        if (menu.isExit()) {
            if (1 == menu.GetPushButton()) {
                _ExitTestMode = true;
                return;
            }
            _menus[_phase].SetActive(false);
            _phase = -1;
            _menuTitleSet.SetActive(true);
            this.SelectableON();
        }
    }

    /// <summary>
    /// Reports the end of the whole test mode, not of this page.
    /// </summary>
    public override bool isExit()
    {
        return  _ExitTestMode;
    }

    public bool isSubSystem()
    {
        return _BootSubSystem;
    }
}
