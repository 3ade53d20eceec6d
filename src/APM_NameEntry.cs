/*
 * Runs a timed player-name entry screen that polls pad input on every fixed step. A caller may set
 * a default name, calls NameEntryStart, then polls isNameEntryEnd and reads GetPlayerName. Proc
 * moves through phase numbers. Phase 1 initialises. Phase 10 edits the name by picking characters
 * from three rows. Phases 20/21 ask for confirmation, and cancelling returns to 10. Phases 30/31
 * are a ten-second forced confirmation shown when the main timer runs out. On confirmation the
 * name is passed through APM_WordChecker, and the filtered result replaces _Name before the phase
 * becomes 100.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System.Runtime.InteropServices;



public class APM_NameEntry: MonoBehaviour
{
    public GameObject _MainObject;
    public GameObject _NameBase;
    /// <summary>
    /// One text slot per name character, filled in Awake from the first 16 children of _NameBase.
    /// PrintNameSpace writes a character or "_" into each slot.
    /// </summary>
    TextMeshProUGUI[] _NameTable;

    public GameObject   _MainCursor;

    public GameObject _SeparateObject;
    public GameObject _SubObject;
    public TextMeshProUGUI _SubObjectTitle;
    public TextMeshProUGUI _SubObjectTitle2;
    public TextMeshProUGUI _NameSpace2;
    public GameObject _SubInputUI2;
    public GameObject _SubTitleUI_00;
    public GameObject _SubTitleUI_01;

    public TextMeshProUGUI[] _List;
    public GameObject[] _ListCursor;
    public TextMeshProUGUI _TimerUI;
    /// <summary>
    /// X positions for a row's cursor, one per character of the matching _TextList row (26, 26 and
    /// 18 entries), indexed by _ListCursorPos.
    /// </summary>
    float[] _ListOfs0 = new float[]{-178f, -164f, -150f, -136f, -122f, -108f, -93f, -78f, -64f, -52f,-35f, -21f, -7f, 8f, 22f, 36f, 50f, 65f,79f,94f,108f,123f,138f,151f,166f,180f};
    float[] _ListOfs1 = new float[]{-178f, -164f, -150f, -136f, -122f, -108f, -93f, -78f, -64f, -52f,-35f, -21f, -7f, 8f, 22f, 36f, 50f, 65f,79f,94f,108f,123f,138f,151f,166f,180f};
    float[] _ListOfs2 = new float[]{-130.0f, -114.5f, -99.0f, -85.5f, -71.0f, -57.0f, -43.0f, -28.5f, -14.0f, 0.5f, 15, 28.5f, 40.5f, 57.5f, 70.0f, 87.0f, 101.0f, 113.0f};

    /// <summary>
    /// Cursor column for each of the three character rows. SelectLineCursor keeps rows 0 and 1
    /// equal whenever it moves them.
    /// </summary>
    int[] _ListCursorPos = new int[3];
    /// <summary>
    /// The selectable rows: upper case, lower case, and a row of space, digits and symbols. _ListCh
    /// indexes them.
    /// </summary>
    string[] _TextList = new string[]
        {
            "ABCDEFGHIJKLMNOPQRSTUVWXYZ", 
            "abcdefghijklmnopqrstuvwxyz", 
            " 0123456789()_-+/:",
        };
    string[] _SubWindowTitle = new string[]{
        "このプレイヤー名で開始しますか？",
        "このプレイヤー名で開始します"};
    string[] _SubWindowTitle2 = new string[]{
        "プレイヤー名を入力しないで開始しますか？\n\r（次プレイ時に入力できます）",
        "プレイヤー名を入力しないで開始します\n\r（次プレイ時に入力できます）"};


    
    string  _Name = "";
    string  _DefoultName = "";
    string  _NameOutPut = "";
    string  _NameUnder = "________________";

    /// <summary>
    /// Slot that the next picked character is written to. IncrimentCursor and OpenInit keep it
    /// within 0..15.
    /// </summary>
    int _EditPos;
    int _ListCh;
    int _TextMaxRange = 16;

    /// <summary>
    /// _InputNow holds this tick's pad bits and _InputOld the previous tick's. _InputNew holds bits
    /// that went down this tick, and _InputRep holds the four cursor bits with auto-repeat applied.
    /// </summary>
    int _InputNow;
    int _InputOld;
    int _InputNew;
    int _InputRep;
    /// <summary>
    /// Held-tick counters for the four auto-repeat bits, in the order of the loop in InputUpdate.
    /// </summary>
    int[]   _InputCounter = new int[4];

    /// <summary>
    /// 0 is idle, 1 init, 10 editing, 20/21 confirmation, 30/31 time-out confirmation and 100
    /// finished. Proc has no case for 100, so the component then idles.
    /// </summary>
    int _Phase;
    float   _Timer;

    /// <summary>
    /// Replaced by Time.fixedDeltaTime on every FixedUpdate before Proc runs.
    /// </summary>
    float   _DeltaTime = 0.0167f;
    /// <summary>
    /// True only on the tick the Start switch goes from off to on.
    /// </summary>
    bool    _InputStart;
    bool    _InputStartOld;

    /// <summary>
    /// Filtered name from the latest confirmation window. It is copied into _Name when confirmed.
    /// </summary>
    string _LastName = "";

    void Awake()
    {
        // Requires _NameBase to have at least 16 children, each carrying a TextMeshProUGUI. All
        // slots show "_" until a name is entered.
        _NameTable = new TextMeshProUGUI[16];
        for (int i = 0; i < 16; i++)
        {
            _NameTable[i] = _NameBase.transform.GetChild(i).GetComponent<TextMeshProUGUI>();
        }
        PrintNameSpace();
   }

    private void FixedUpdate() 
    {
        _DeltaTime = Time.fixedDeltaTime;

        Proc();
    }
    void Proc()
    {
        // Phases 20 and 30 run their open step once and advance to 21/31 on the same tick. Phases
        // 10, 21 and 31 run every tick.
        switch (_Phase)
        {
            case 0:
                break;

            case 1:
                OpenInit();
                _Phase = 10;
                break;

            case 10:
                MainLoop();
                break;
            
            case 20:
                SubOpen();
                _Phase ++;
                break;

            case 21:
                SubProc();
                break;

            case 30:
                SubOpen2();
                _Phase ++;
                break;

            case 31:
                SubProc2();
                break;
        }
    }
    //--------------------------------------------
    public void SetDefoultName(string z_name)
    {
        // Takes effect only if set before the phase-1 tick that runs OpenInit, which consumes it.
        _DefoultName = z_name;
    }
    //---------------------------------------------
    void OpenInit()
    {
        _EditPos = 0;
        _NameUnder = "________________";
        // PutTimerUI truncates, so the display starts at 180 and shows 0 only during the final
        // second before time-out.
        _Timer = 180.9f;
        _MainObject.SetActive(true);
        _SeparateObject.SetActive(true);
        _SubObject.SetActive(false);
        // The default name is shown once; a later entry starts empty again.
        _Name = _DefoultName;
        _DefoultName = "";

        PutNameUpdate();
        // The edit cursor is placed after the default name and clamped to the last slot. For
        // example, a 16-character default gives position 15, so the next pick overwrites its last
        // character.
        _EditPos = _Name.Length;
        if(_EditPos >= _TextMaxRange)
        {
            _EditPos = _TextMaxRange - 1;
        }

        SyncOffset(_EditPos);

        _ListCh = 0;
        _ListCursorPos[0] = 0;

        SetCursorPos();
        SetLineColor();
        PutTimerUI();
    }
    //---------------------------------------------
    void PutNameUpdate()
    {
        PrintNameSpace();
    }

    void PutTimerUI()
    {
        int z_out = (int)_Timer;
        _TimerUI.text = z_out.ToString();
    }

    void SyncOffset(int z_edPoint)
    {
        // Looks up the character at z_edPoint, or the last character when z_edPoint is at or past
        // the end. It searches the rows in the order upper, lower, symbols and selects that row
        // and column. For example, name "ab" at point 2 looks up "b", found in row 1 at column 1.
        // An empty name, or a character in no row, selects row 0, column 0.
        int z_StrLeng = _Name.Length;
        if(z_StrLeng == 0)
        {
            _ListCh = 0;
            _ListCursorPos[0] = 0;
            return;
        }

        string z_chStr = "";
        if(z_edPoint >= z_StrLeng)
        {
            z_chStr = _Name.Substring(z_StrLeng - 1, 1);
        }
        else
        {
            z_chStr = _Name.Substring(z_edPoint, 1);
        }
 
        int z_max = _TextList[0].Length;
        for (int i = 0; i < z_max; i++)
        {
            string z_fStr = _TextList[0].Substring(i, 1);
            if (z_fStr == z_chStr)
            {
                _ListCh = 0;
                _ListCursorPos[_ListCh] = i;
                return;
            }
        }
 
        z_max = _TextList[1].Length;
        for (int i = 0; i < z_max; i++)
        {
            string z_fStr = _TextList[1].Substring(i, 1);
            if (z_fStr == z_chStr)
            {
                _ListCh = 1;
                _ListCursorPos[_ListCh] = i;
                return;
            }
        }

        z_max = _TextList[2].Length;
        for (int i = 0; i < z_max; i++)
        {
            string z_fStr = _TextList[2].Substring(i, 1);
            if (z_fStr == z_chStr)
            {
                _ListCh = 2;
                _ListCursorPos[_ListCh] = i;
                return;
            }
        }

        _ListCh = 0;
        _ListCursorPos[0] = 0;
    }
    //---------------------------------------------
    float GetTextPosX_local(int z_index)
    {
        // Clamps to the last slot, so an edit position of 16 or more puts the cursor under slot
        // 15.
        if (z_index >= _NameTable.Length)
        {
            z_index = _NameTable.Length - 1;
        }

        return _NameTable[z_index].transform.localPosition.x;
    }
    //------------------------------------------------
    void SetCursorPos()
    {
        // Only the cursor's x changes, following the x of the slot at _EditPos.
        float z_px = GetTextPosX_local(_EditPos);

        Vector3 z_vec = _MainCursor.transform.localPosition;
        z_vec.x = z_px;
        _MainCursor.transform.localPosition = z_vec;
    }
    //------------------------------------------------
    void SetLineColor()
    {
        // The active row is brightened and shows its cursor at the offset for its current column.
        // The other rows are dimmed and their cursors hidden.
        for (int i = 0; i < 3; i++)
        {
            Color z_col;
            if(_ListCh == i)
            {
                z_col = new Color(0.9f, 0.9f, 1.0f, 1.0f);
                _ListCursor[i].SetActive(true);

                Vector3 z_vec = _ListCursor[i].transform.localPosition;
                if(i == 0)
                {
                    z_vec.x = _ListOfs0[_ListCursorPos[i]];
                }
                if(i == 1)
                {
                    z_vec.x = _ListOfs1[_ListCursorPos[i]];
                }
                if(i == 2)
                {
                    z_vec.x = _ListOfs2[_ListCursorPos[i]];
                }
                _ListCursor[i].transform.localPosition = z_vec;
            }
            else
            {
                z_col = new Color(0.3f, 0.3f, 0.3f, 1.0f);
                _ListCursor[i].SetActive(false);
            }
            _List[i].color = z_col;
        }
    }
    //------------------------------------------------
    void MainLoop()
    {
        // Clamped at 0 so the <= 0 tests below fire and the display never goes negative.
        _Timer -= _DeltaTime;
        if(_Timer < 0.0f)
        {
            _Timer = 0.0f;
        }

        InputUpdate();
        bool z_pushButton = false;
        // DeleteText is tried only if InputText did nothing, so at most one edit happens per tick.
        // Any edit skips the Start, time-out and cursor handling below for that tick.
        if(InputText())
        {
            z_pushButton = true;
        }
        else if(DeleteText())
        {
            z_pushButton = true;
        }
        
        if(!z_pushButton)
        {
            // Start with time left opens the cancellable confirmation (20). With no time left,
            // Start opens the forced one (30), as running out of time does without Start.
            if(_InputStart)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se10",0);
                if(_Timer <= 0.0f)
                {
                    _Phase = 30;
                }
                else
                {
                    _Phase = 20;
                }
            }
            else if(_Timer <= 0.0f)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se10",0);
                _Phase = 30;
            }
            else
            {
                // Row and column moves happen only on ticks with no edit and no exit.
                SelectLine();
                SelectLineCursor();
            }
        }
        // Cursor, row highlight and timer display are refreshed every tick, including the tick
        // that changes phase.
        SetCursorPos();
        SetLineColor();
        PutTimerUI();
    }

    void SelectLine()
    {
        // Adding 2 mod 3 steps the row back (row 0 becomes 2), while bit 32768 steps it forward.
        // If both bits repeat on the same tick, only the first is handled.
        if((_InputRep & 16384) != 0)
        {
            _ListCh += 2;
            _ListCh %= 3;
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se07",0);
        }
        else if((_InputRep & 32768) != 0)
        {
            _ListCh ++;
            _ListCh %= 3;
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se07",0);
        }
    }
    void SelectLineCursor()
    {
        if((_InputRep & 4096) != 0)
        {
            // Adding Length-1 and taking the remainder steps left with wrap-around. For example,
            // column 0 of a 26-letter row becomes 25.
            _ListCursorPos[_ListCh] += (_TextList[_ListCh].Length - 1);
            _ListCursorPos[_ListCh] %= _TextList[_ListCh].Length;

            if(_ListCh == 0)
            {
                // Upper and lower rows share a column, so switching case keeps the same letter
                // position. The symbol row keeps its own column.
                _ListCursorPos[1] = _ListCursorPos[0];
            }
            if(_ListCh == 1)
            {
                _ListCursorPos[0] = _ListCursorPos[1];
            }
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se06",0);
        }
        else if((_InputRep & 8192) != 0)
        {
            // Steps right with wrap-around, so column 25 of a letter row becomes 0.
            _ListCursorPos[_ListCh] ++;
            _ListCursorPos[_ListCh] %= _TextList[_ListCh].Length;

            if(_ListCh == 0)
            {
                _ListCursorPos[1] = _ListCursorPos[0];
            }
            if(_ListCh == 1)
            {
                _ListCursorPos[0] = _ListCursorPos[1];
            }
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se06",0);
        }
    }
    bool InputText()
    {
        bool z_update = false;

        // Acts only on a fresh press of bit 1, without auto-repeat. At the end of the name the
        // picked character is appended; inside the name it overwrites the character at _EditPos.
        // With 16 characters, _EditPos stays clamped at 15, so each further pick replaces the last
        // character rather than lengthening the name.
        if((_InputNew & 1) != 0)
        {
            if(_Name.Length == _EditPos)
            {
                _Name += _TextList[_ListCh].Substring(_ListCursorPos[_ListCh], 1);
                IncrimentCursor();
                z_update = true;
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se05",0);
            }
            else if(_Name.Length > _EditPos)
            {
                char[] z_ch = _Name.ToCharArray();

                string z_s = _TextList[_ListCh].Substring(_ListCursorPos[_ListCh], 1);
                z_ch[_EditPos] = z_s.ToCharArray()[0];
                _Name = new string(z_ch);
                IncrimentCursor();
                z_update = true;
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se05",0);
            }
        }
        if(z_update)
        {
            PutNameUpdate();
        }

        return z_update;
    }

    bool DeleteText()
    {
        bool z_update = false;

        // On an empty name the delete press is ignored and false is returned, letting MainLoop go
        // on to Start and cursor handling that tick.
        if(_Name.Length == 0)
        {
            return z_update;
        }

        if((_InputNew & 2) != 0)
        {
            // Always removes the last character, whatever _EditPos is, and moves the edit position
            // to the new end. For example, "ABC" becomes "AB" with _EditPos 2.
            int z_cLen = _Name.Length - 1;
            string z_newStr = _Name.Remove(z_cLen, 1);
            _Name = z_newStr;
            _EditPos = _Name.Length;

            z_update = true;
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se09",0);
        }

        if(z_update)
        {
            PutNameUpdate();
        }
        return z_update;
    }
    //-------------------------------------------------------
    void IncrimentCursor()
    {
        _EditPos ++;
        // The cursor stays on the last slot instead of moving past slot 15.
        if(_EditPos >= _TextMaxRange)
        {
            _EditPos = _TextMaxRange - 1;
        }
    }
    
    void SubOpen()
    {
        // The main timer keeps counting while the confirmation is shown.
        _Timer -= _DeltaTime;
        if(_Timer < 0.0f)
        {
            _Timer = 0.0f;
        }

        _SeparateObject.SetActive(false);
        _SubObject.SetActive(true);
        _SubInputUI2.SetActive(true);

        APM_WordChecker z_WC;
        z_WC = GetComponent<APM_WordChecker>();

        // The filtered name is both shown and kept in _LastName for committing. An empty name
        // instead shows the no-name prompt with a blank name field.
        string z_nameOut = z_WC.CheckWord(_Name);

        _NameSpace2.text = z_nameOut;
        _LastName = z_nameOut;

        if(_Name.Length == 0)
        {
            _SubTitleUI_00.SetActive(false);
            _SubTitleUI_01.SetActive(true);
            _SubObjectTitle2.text =  _SubWindowTitle2[0];
            _NameSpace2.text = "";
        }
        else
        {
            _SubTitleUI_00.SetActive(true);
            _SubTitleUI_01.SetActive(false);
            _SubObjectTitle.text =  _SubWindowTitle[0];
        }
        PutTimerUI();
    }

    void SubProc()
    {
        _Timer -= _DeltaTime;
        if(_Timer < 0.0f)
        {
            _Timer = 0.0f;
        }

        InputUpdate();

        // A confirm press, Start or time-out commits _LastName and ends with phase 100. Cancel
        // (bit 2) only hides the window and returns to editing, with the timer still counting.
        if((_InputNew & 1) != 0 || _InputStart || _Timer <= 0.0f)
        {
            _Name = _LastName;

            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se10",0);
            ExitUI1();

            _Phase = 100;
        }
        else if((_InputNew & 2) != 0)
        {
            _SeparateObject.SetActive(true);
            _SubObject.SetActive(false);
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se09",0);
            _Phase = 10;
        }
        PutTimerUI();
    }
    void ExitUI1()
    {
        // Logs the final name and hides the whole entry UI through _MainObject, leaving the child
        // objects set as OpenInit expects.
        Debug.Log("<color=cyan>Out Name</color> = " + _Name);
        _SubInputUI2.SetActive(true);
        _SubObject.SetActive(false);
        _SeparateObject.SetActive(true);
        _MainObject.SetActive(false);
    }

    void SubOpen2()
    {
        // The forced confirmation gets a fresh 10-second timer, and here _SubInputUI2 is hidden.
        _Timer = 10f;

        _SeparateObject.SetActive(false);
        _SubObject.SetActive(true);
        _SubInputUI2.SetActive(false);
        APM_WordChecker z_WC;
        z_WC = GetComponent<APM_WordChecker>();

        string z_nameOut = z_WC.CheckWord(_Name);

        _NameSpace2.text = z_nameOut;
        _LastName = z_nameOut;

        if(_Name.Length == 0)
        {
            _SubTitleUI_00.SetActive(false);
            _SubTitleUI_01.SetActive(true);
            _SubObjectTitle2.text =  _SubWindowTitle2[1];
            _NameSpace2.text = "";
        }
        else
        {
            _SubTitleUI_00.SetActive(true);
            _SubTitleUI_01.SetActive(false);
            _SubObjectTitle.text =  _SubWindowTitle[1];
        }
        PutTimerUI();
   }

    void SubProc2()
    {
        _Timer -= _DeltaTime;
        if(_Timer < 0.0f)
        {
            _Timer = 0.0f;
        }

        InputUpdate();

        // There is no cancel here: a confirm press, Start or the 10 seconds running out all
        // commit.
        if((_InputNew & 1) != 0 || _InputStart || _Timer <= 0.0f)
        {
            _Name = _LastName;

            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se10",0);
            ExitUI1();

            _Phase = 100;
        }

        PutTimerUI();
    }

    void InputUpdate()
    {
        int z_stk = 0;

        _InputOld = _InputNow;
        _InputNow = InputEX.GetPadData();
        // XOR with the previous state keeps the changed bits, and AND with the current state keeps
        // only those now down. For example, old 0b01 and now 0b11 give new 0b10.
        _InputNew = (_InputOld ^ _InputNow) & _InputNow;
        _InputRep = 0;

        // Start is read separately from the pad bitmask and edge-detected through _InputStartOld.
        if(ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Start))
        {
            if(!_InputStartOld)
            {
                _InputStart = true;
            }
            else
            {
                _InputStart = false;
            }
            _InputStartOld = true;
        }
        else
        {
            _InputStartOld = false;
            _InputStart = false;
        }

        // A fresh press fires at once. Holding counts ticks and fires at 25, then drops the
        // counter to 20, so it fires again every 5 ticks; release resets the counter.
        for (int i = 0; i < 4; i++)
        {
            if(i == 0)
            {
                z_stk = 16384;
            }
            if(i == 1)
            {
                z_stk = 32768;
            }
            if(i == 2)
            {
                z_stk = 4096;
            }
            if(i == 3)
            {
                z_stk = 8192;
            }

            

            if((_InputNew & z_stk) != 0)
            {
                _InputCounter[i] = 0;
                _InputRep |= z_stk;
            }
            else if((_InputNow & z_stk) != 0)
            {
                _InputCounter[i] ++;
                if(_InputCounter[i] >= 25)
                {
                    _InputRep |= z_stk;
                    _InputCounter[i] -= 5;
                }
            }
            else
            {
                _InputCounter[i] = 0;
            }
        }
    }

    /// <summary>
    /// Returns the filtered name only once isNameEntryEnd is true. Before that it is the name still
    /// being edited.
    /// </summary>
    public string GetPlayerName()
    {
        return _Name;
    }
    public void NameEntryStart()
    {
        // Restarts from phase 1 whatever the current phase, so a finished entry can run again.
        _Phase = 1;
    }
    public bool isNameEntryEnd()
    {
        if(_Phase >= 100)
        {
            return true;
        }

        return false;
    }
    
    void PrintNameSpace()
    {
        // Slots beyond the name's length show "_". Characters past the 16th are not shown.
        for (int i = 0; i < 16; i++)
        {
            if(_Name.Length > i)
            {
                string z_out;
                z_out = _Name.Substring(i, 1);
                _NameTable[i].text = z_out;
            }
            else
            {
                _NameTable[i].text = "_";
            }
        }
    }
}
