/*
 * Collects button and direction state from the ApmDll input switches into five bit-mask pad
 * buffers and answers held, newly-pressed and auto-repeat queries against them. Rewired player 0
 * is an extra source for the Submit, Cancel and Menu actions. PadInit must run once to allocate
 * the buffers. After that, PadUpdate runs once per frame: it fills buffer 0, merges buffers 0 and
 * 1 into buffer 3 and that result with buffer 2 into buffer 4, then derives edge and repeat bits
 * for buffers 0, 3 and 4. Queries map a caller's side number to a buffer through GetID, which
 * depends on the game mode, the player count and a one-shot force flag.
 */
using Rewired;
using ApmDll;
using UnityEngine;
using UnityEngine.EventSystems;

public class InputREW
{
    /// <summary>
    /// One row of the name table: the name callers pass in, the short text GetButtonSymbolName
    /// returns, and the ButtonST bit that name tests.
    /// </summary>
    public struct INPUT_CONV_ST
    {
        public string _name;
        public string _symbol;
        public ButtonST _bt;
    }

    /// <summary>
    /// Searched front to back by GetButtonFlag and GetButtonSymbolName, so the first row with a
    /// matching name wins. Several names share a bit: "Submit" and "JB00" both test A, "Cancel" and
    /// "JB01" test B, and "Menu" and "JB07" test MENU. Direction bits have no row, so they are
    /// reached only through the isRepeat methods and the private isInput helpers.
    /// </summary>
    static INPUT_CONV_ST[] _INPUT_LIST = new INPUT_CONV_ST[]{
        new INPUT_CONV_ST{ _name = "JB00" ,_symbol = "A",_bt = ButtonST.A },
        new INPUT_CONV_ST{ _name = "JB01" ,_symbol = "B",_bt = ButtonST.B },
        new INPUT_CONV_ST{ _name = "JB02" ,_symbol = "X",_bt = ButtonST.X },
        new INPUT_CONV_ST{ _name = "JB03" ,_symbol = "Y",_bt = ButtonST.Y },

        new INPUT_CONV_ST{ _name = "JB04" ,_symbol = "L1",_bt = ButtonST.L1 },
        new INPUT_CONV_ST{ _name = "JB05" ,_symbol = "R1",_bt = ButtonST.R1 },

        new INPUT_CONV_ST{ _name = "JB06" ,_symbol = "Back", _bt = ButtonST.SEL },
        new INPUT_CONV_ST{ _name = "JB07" ,_symbol = "Menu", _bt = ButtonST.MENU },

        new INPUT_CONV_ST{ _name = "JB08" ,_symbol = "L2",_bt = ButtonST.L2 },
        new INPUT_CONV_ST{ _name = "JB09" ,_symbol = "R2",_bt = ButtonST.R2 },
        new INPUT_CONV_ST{ _name = "JB10" ,_symbol = "L3",_bt = ButtonST.L3 },
        new INPUT_CONV_ST{ _name = "JB11" ,_symbol = "R3",_bt = ButtonST.R3 },

        new INPUT_CONV_ST{ _name = "Submit" ,_symbol = "SUB",_bt = ButtonST.A },
        new INPUT_CONV_ST{ _name = "Menu" ,_symbol = "MNU",_bt = ButtonST.MENU },
        new INPUT_CONV_ST{ _name = "Cancel" ,_symbol = "CSL", _bt = ButtonST.B },
    };

    /// <summary>
    /// Counted ticks a button must stay held before its first auto-repeat. After each repeat,
    /// repeatCheck lowers the counter by 10, so later repeats come every 10 ticks.
    /// </summary>
    const int REPEAT_COUNTER = 30;

    int[] _padTypeID = new int[5];
    int _playerCount = 0;
    int _padAppendNom = 2;

    /// <summary>
    /// ボタンの立ち上がりステートを示します.
    /// ゲーム上で利用しているボタン、dualshock4ボタンを明示的に変換して利用します。
    /// </summary>
    [System.Flags]
    public enum ButtonST
    {
        None = 0,

        A = (1 <<0),
        B = (1 <<1),
        X = (1 <<2),
        Y = (1 <<3),

        L1 = (1 <<4),
        R1 = (1 <<5),

        L2 = (1 <<6),
        R2 = (1 <<7),

        L3 = (1 <<8),
        R3 = (1 <<9),

        MENU = (1 <<10),
        SEL = (1 <<11),

        Left = (1 <<12),
        Right = (1 <<13),
        Up = (1 <<14),
        Down = (1 <<15)
    }

    /// <summary>
    /// パッドの入力状態を保持する構造体。
    /// </summary>
    public struct INPUT_BUF
    {
        //-----------------------------------------------
        //X軸の入力情報
        //-1衍～1衍
        public float _AxisX;

        //-----------------------------------------------
        //Y軸の入力情報
        //-1衍～1衍
        public float _AxisY;

        /// <summary>
        /// Secondary stick axes. GetAxsisX and GetAxsisY add them to the primary axes, and
        /// PadUpdate clamps them to -1..1 for buffers 3 and 4.
        /// </summary>
        public float _AxisX2;

        public float _AxisY2;
        
        //-----------------------------------------------
        //トリガー入力情報

        //新規にかかれた入力格納先
        public int _inputNew;

        //一定時間の間が空いた入力格納先
        public int _inputOld;

        //現在そこにある入力格納先

        public int _inputNow;
        //連続判定
        public int _inputRepeat;
        /// <summary>
        /// Hold counters indexed by bit number 0 to 15, one per ButtonST bit, allocated by PadInit
        /// and advanced by repeatCheck. A byte is enough because repeatCheck pulls each value back
        /// once it reaches REPEAT_COUNTER.
        /// </summary>
        public byte[] _counter;
    }

    bool _isHandHeld;
    bool _isInit;
    bool _padTypeChange;
    int _printCounter;
    float _syncTime;
    /// <summary>
    /// Five pad buffers. Index 0 is filled from ApmDll each update, index 3 combines 0 and 1, and
    /// index 4 combines 3 and 2.
    /// </summary>
    INPUT_BUF[] _input;

    /// <summary>
    /// Must run before PadUpdate or any query, since they all index _input. Calling it again
    /// discards all held, edge and repeat state.
    /// </summary>
    public void PadInit()
    {
        //バッファ格納数
        _input = new INPUT_BUF[5];
        for (int idx = 0; idx < 5; idx++)
        {
            _input[idx]._counter = new byte[16];
        }
    }

    /// <summary>
    /// Fetches Rewired player 0 on every call and records in _isInit whether it exists. When it
    /// does not, PadUpdate skips the whole update, leaving the buffers as they were, and isTriger
    /// answers false.
    /// </summary>
    public bool DeviceCheck()
    {
        Device0 = ReInput.players.GetPlayer(0);
        if (Device0 == null)
        {
            _isInit = false;
            return(false);
        }
        _isInit = true;
        return(true);
    }

    /// <summary>
    /// Rewired player 0 as last fetched by DeviceCheck, or null when no such player was found.
    /// </summary>
    Rewired.Player Device0;

    /// <summary>
    /// Called once per frame with the elapsed time. The order matters: buffer 0 is rebuilt and
    /// given its edge bits before buffers 3 and 4 copy it, and each merged buffer takes its edge
    /// and repeat bits from its own previous state.
    /// </summary>
    public void PadUpdate(float z_syncTime)
    {
        if (!DeviceCheck())
        {
            return;
        }

        // Repeat counters advance at most once per call, and only when the accumulated time has
        // reached one fixed step. Example: with a fixed step of 0.02 and 0.05 passed in, _syncTime
        // becomes 0.05, the loop drains it to 0.01, and the counters still move by a single tick.
        int deltatimesw = 0;
        _syncTime += z_syncTime;
        if (_syncTime >= Time.fixedDeltaTime)
        {
            deltatimesw = 1;
            while (_syncTime >= Time.fixedDeltaTime)
            {
                _syncTime -= Time.fixedDeltaTime;
            }
        }

        // The previous frame's held bits become the old state before the buffer is cleared and
        // rebuilt, which lets the edge test below find fresh presses.
        _input[0]._inputOld = _input[0]._inputNow;
        _input[0]._inputNow = 0;
        _input[0]._inputNew = 0;
        _input[0]._AxisX = 0;
        _input[0]._AxisY = 0;

        int ch = 0;
        APMInput(ch);
        // Keeps bits that are on now and were off before. Example: old 0b0011 and now 0b0110 give
        // an XOR of 0b0101, and ANDing with now leaves 0b0100, the one newly pressed button.
        _input[ch]._inputNew = (_input[ch]._inputOld ^ _input[ch]._inputNow) & _input[ch]._inputNow;

        for (int j = 0; j < 16; j++)
        {
            repeatCheck(ch, j, deltatimesw == 1);
        }

        // GetID and GetPadCount read this count after the update.
        _playerCount = 0;
        //-----------------------------------------------
        //最終的な入力情報を組み上げます
        //PAIR
        _input[3]._AxisX = _input[0]._AxisX;
        _input[3]._AxisY = _input[0]._AxisY;
        _input[3]._AxisX2 = _input[0]._AxisX2;
        _input[3]._AxisY2 = _input[0]._AxisY2;
        // Held and old masks are merged by OR, so a button held in buffer 0 or buffer 1 counts as
        // held in buffer 3. Axes are summed instead and clamped further down.
        _input[3]._inputNow = _input[0]._inputNow;
        _input[3]._inputOld = _input[0]._inputOld;
        _input[3]._AxisX += _input[1]._AxisX;
        _input[3]._AxisY += _input[1]._AxisY;
        _input[3]._AxisX2 += _input[1]._AxisX2;
        _input[3]._AxisY2 += _input[1]._AxisY2;
        _input[3]._inputNow |= _input[1]._inputNow;
        _input[3]._inputOld |= _input[1]._inputOld;

        //SUM
        _input[4]._AxisX = _input[3]._AxisX;
        _input[4]._AxisY = _input[3]._AxisY;
        _input[4]._AxisX2 = _input[3]._AxisX2;
        _input[4]._AxisY2 = _input[3]._AxisY2;
        // Buffer 4 repeats the same merge with buffer 3 and buffer 2, so it reflects every source
        // at once.
        _input[4]._inputNow = _input[3]._inputNow;
        _input[4]._inputOld = _input[3]._inputOld;
        _input[4]._AxisX += _input[2]._AxisX;
        _input[4]._AxisY += _input[2]._AxisY;
        _input[4]._AxisX2 += _input[2]._AxisX2;
        _input[4]._AxisY2 += _input[2]._AxisY2;
        _input[4]._inputNow |= _input[2]._inputNow;
        _input[4]._inputOld |= _input[2]._inputOld;
        //入力軸は-1～1の範囲に抑える
        _input[3]._AxisX = Mathf.Clamp(_input[3]._AxisX, -1.0f, 1.0f);
        // Two full deflections can sum to 2 or -2. Example: 1 from buffer 0 plus 1 from buffer 1
        // gives 2, which is stored as 1.
        _input[3]._AxisY = Mathf.Clamp(_input[3]._AxisY, -1.0f, 1.0f);
        _input[4]._AxisX = Mathf.Clamp(_input[4]._AxisX, -1.0f, 1.0f);
        _input[4]._AxisY = Mathf.Clamp(_input[4]._AxisY, -1.0f, 1.0f);
        _input[3]._AxisX2 = Mathf.Clamp(_input[3]._AxisX2, -1.0f, 1.0f);
        _input[3]._AxisY2 = Mathf.Clamp(_input[3]._AxisY2, -1.0f, 1.0f);
        _input[4]._AxisX2 = Mathf.Clamp(_input[4]._AxisX2, -1.0f, 1.0f);
        _input[4]._AxisY2 = Mathf.Clamp(_input[4]._AxisY2, -1.0f, 1.0f);

        // Edge bits come from the merged old and now masks, not from ORing the sources' edge bits.
        // So a press on one source while another source already holds the same button is not a new
        // press here.
        _input[3]._inputNew = (_input[3]._inputOld ^ _input[3]._inputNow) & _input[3]._inputNow;
        _input[4]._inputNew = (_input[4]._inputOld ^ _input[4]._inputNow) & _input[4]._inputNow;

        for (int i = 0; i < 16; i++)
        {
            repeatCheck(3, i, deltatimesw == 1);
            repeatCheck(4, i, deltatimesw == 1);
        }

        //-----------------------------------------------
        //パッドがつながってましねカウント
        if (_printCounter <= 0)
        {
            _printCounter = 60;
        }
        _printCounter--;
    }

    /// <summary>
    /// Reports whether the named button is held in the buffer GetID picks for z_side. An unknown
    /// name maps to None and gives false. It does not test _isInit.
    /// </summary>
    public bool isOn(int z_side, string z_name)
    {
        int nowbuf = GetID(z_side);
        ButtonST target = GetButtonFlag(z_name);
        if ((_input[nowbuf]._inputNow & ((int)target)) != 0)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Raw held mask of buffer 0 as ButtonST bits, with no side mapping.
    /// </summary>
    public int GetPadData()
    {
        return _input[0]._inputNow;
    }

    /// <summary>
    /// True on the frame a named button goes down, checking three sources in turn. First the edge
    /// bits of the mapped buffer, then Rewired player 0's Submit, Cancel or Menu action, then the
    /// ApmDll Push01 or Push02 switch for Submit or Cancel. Any other name can only succeed through
    /// the first check.
    /// </summary>
    public bool isTriger(int z_side, string z_name)
    {
        if (!_isInit)
        {
            return(false);
        }
        int nowbuf = GetID(z_side);
        ButtonST target = GetButtonFlag(z_name);
        if((_input[nowbuf]._inputNew & ((int)target)) != 0)
        {
            return true;
        }
        if( Device0 != null )
        {
            if( z_name == "Submit" && Device0.GetButtonDown("Submit") )
            {
                return(true);
            }
            else
            if( z_name == "Cancel" && Device0.GetButtonDown("Cancel") )
            {
                return(true);
            }
            else
            if( z_name == "Menu" && Device0.GetButtonDown("Menu") )
            {
                return(true);
            }
        }

        if( z_name == "Submit" && ApmDll.Input.IsOnNow( ApmDll.Input.InputSwitch.Push01 ) )
        {
            return true;
        }

        if( z_name == "Cancel" && ApmDll.Input.IsOnNow( ApmDll.Input.InputSwitch.Push02 ) )
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Linear, case-sensitive search of _INPUT_LIST. It returns None when nothing matches, and
    /// every bit test against None is false.
    /// </summary>
    ButtonST GetButtonFlag( string z_name )
    {
        foreach (InputREW.INPUT_CONV_ST s in _INPUT_LIST)
        {
            if (s._name == z_name)
            {
                return s._bt;
            }
        }
        return ButtonST.None;
    }

    /// <summary>
    /// Maps a side number to a buffer index, clamping sides above SUM to SUM. In the handheld
    /// branch, manual mode sends P1 to SUM unless forced. With three or more players, side 0 goes
    /// to PAIR and side 1 to P3. With exactly two players, side 4 goes to SUM and any other nonzero
    /// side to P1. Otherwise side 0 reads SUM in unforced manual mode or with at most one player,
    /// else P2. Side 1 reads P1 with at most one player, else P3. Other sides pass through.
    /// </summary>
    int GetID(int z_side, bool z_force=false)
    {
        if( z_side > (int)PadBufferEnum.SUM )
        {
            z_side = (int)PadBufferEnum.SUM;
        }

        if (_isHandHeld)
        {
            if ((GameDirector._gameMode == GameDirector.PlayMode.MANUAL) && !z_force && z_side == (int)PadBufferEnum.P1)
            {
                return (int)PadBufferEnum.SUM;
            }
            else if(_playerCount >= 3)
            {
                if (z_side == 0) { return (int)PadBufferEnum.PAIR; }
                else if (z_side == 1) { return (int)PadBufferEnum.P3; }
            }
            else if( _playerCount == 2 && z_side != 0)
            {
                if( z_side == 4 ) { return((int)PadBufferEnum.SUM); }
                else { return((int)PadBufferEnum.P1); }
            }
            return(z_side);
        }

        if(z_side == 0)
        {
            if ((GameDirector._gameMode == GameDirector.PlayMode.MANUAL) && !z_force)
            {
                return (int)PadBufferEnum.SUM;
            }
            if(_playerCount <= 1)
            {
                return (int)PadBufferEnum.SUM;
            }
            else
            {
                return (int)PadBufferEnum.P2;
            }
        }
        else if(z_side == 1)
        {
            if(_playerCount <= 1)
            {
                return (int)PadBufferEnum.P1;
            }
            else
            {
                return (int)PadBufferEnum.P3;
            }
        }

        return z_side;
    }

    /// <summary>
    /// One-shot flag set by EnableForceSide and cleared by the next GetAxsis or isInput call that
    /// maps a side. Only that one call skips the manual-mode redirect to SUM.
    /// </summary>
    bool _forceSide = false;

    /// <summary>
    /// Primary plus secondary X. Each half is clamped in the merged buffers, so the sum can range
    /// from -2 to 2 there.
    /// </summary>
    public float GetAxsisX(int z_side)
    {
        int nowbuf = GetID(z_side, _forceSide);
        _forceSide = false;
        return _input[nowbuf]._AxisX + _input[nowbuf]._AxisX2;
    }

    public float GetAxsisY(int z_side)
    {
        int nowbuf = GetID(z_side, _forceSide);
        _forceSide = false;
        return _input[nowbuf]._AxisY + _input[nowbuf]._AxisY2;
    }

    /// <summary>
    /// Sets bit z_ch of _inputRepeat on a fresh press, then again while the button is held on the
    /// REPEAT_COUNTER schedule. Example: a press fires and zeroes the counter; held, it fires at
    /// 30, drops to 20, and fires again ten counted ticks later. The bit is cleared first on every
    /// call, so it lasts one update. Releasing resets the counter.
    /// </summary>
    private void repeatCheck(int z_padID, int z_ch, bool z_countUp)
    {
        int bit = 1 << z_ch;

        bool isInputNew = (_input[z_padID]._inputNew & bit) != 0;
        bool isInputNow = (_input[z_padID]._inputNow & bit) != 0;

        _input[z_padID]._inputRepeat &= ~bit;
        if (isInputNew)
        {
            _input[z_padID]._counter[z_ch] = 0;
            _input[z_padID]._inputRepeat |= bit;
        }
        else if(isInputNow)
        {
            if(z_countUp)
            {
                _input[z_padID]._counter[z_ch]++;
                if (_input[z_padID]._counter[z_ch] >= REPEAT_COUNTER)
                {
                    _input[z_padID]._inputRepeat |= bit;
                    _input[z_padID]._counter[z_ch] -= 10;
                }
            }
        }
        else
        {
            _input[z_padID]._counter[z_ch] = 0;
        }
    }

    /// <summary>
    /// 押された瞬間に一度だけ真になる
    /// </summary>
    public bool isRepeatUp(int z_side)
    {
        // True on the press and again at each auto-repeat while Up stays held, as scheduled by
        // repeatCheck.
        return isInputRepeat(z_side, ButtonST.Up);
    }

    /// <summary>
    /// 押された瞬間に一度だけ真になる
    /// </summary>
    public bool isRepeatDown(int z_side)
    {
        return isInputRepeat(z_side, ButtonST.Down);
    }

    /// <summary>
    /// 押された瞬間に一度だけ真になる
    /// </summary>
    public bool isRepeatLeft(int z_side)
    {
        return isInputRepeat(z_side, ButtonST.Left);
    }

    /// <summary>
    /// 押された瞬間に一度だけ真になる
    /// </summary>
    public bool isRepeatRight(int z_side)
    {
        return isInputRepeat(z_side, ButtonST.Right);
    }

    /// <summary>
    /// Sides 10 and above OR the P1, P2 and P3 buffers directly, bypassing GetID. That path returns
    /// before _forceSide is cleared, so a pending force carries over to the next mapped query.
    /// </summary>
    bool isInputNow(int z_side, ButtonST z_flag)
    {
        if (z_side >= 10)
        {
            bool ret = false;
            if ((_input[(int)PadBufferEnum.P1]._inputNow & ((int)z_flag)) != 0) { ret = true; }
            if ((_input[(int)PadBufferEnum.P2]._inputNow & ((int)z_flag)) != 0) { ret = true; }
            if ((_input[(int)PadBufferEnum.P3]._inputNow & ((int)z_flag)) != 0) { ret = true; }
            return (ret);
        }
        int nowbuf = GetID(z_side, _forceSide);
        _forceSide = false;
        return ((_input[nowbuf]._inputNow & ((int)z_flag)) != 0);
    }

    /// <summary>
    /// Same side handling as isInputNow, testing the edge bits instead.
    /// </summary>
    bool isInputNew(int z_side, ButtonST z_flag)
    {
        if( z_side >= 10 )
        {
            bool ret = false;
            if ((_input[(int)PadBufferEnum.P1]._inputNew & ((int)z_flag)) != 0) { ret = true; }
            if ((_input[(int)PadBufferEnum.P2]._inputNew & ((int)z_flag)) != 0) { ret = true; }
            if ((_input[(int)PadBufferEnum.P3]._inputNew & ((int)z_flag)) != 0) { ret = true; }
            return ( ret );
        }
        int nowbuf = GetID(z_side, _forceSide);
        _forceSide = false;
        return ((_input[nowbuf]._inputNew & ((int)z_flag)) != 0);
    }

    /// <summary>
    /// Same side handling as isInputNow, testing the repeat bits set by repeatCheck.
    /// </summary>
    bool isInputRepeat(int z_side, ButtonST z_flag)
    {
        if (z_side >= 10)
        {
            bool ret = false;
            if ((_input[(int)PadBufferEnum.P1]._inputRepeat & ((int)z_flag)) != 0) { ret = true; }
            if ((_input[(int)PadBufferEnum.P2]._inputRepeat & ((int)z_flag)) != 0) { ret = true; }
            if ((_input[(int)PadBufferEnum.P3]._inputRepeat & ((int)z_flag)) != 0) { ret = true; }
            return (ret);
        }
        int nowbuf = GetID(z_side, _forceSide);
        _forceSide = false;
        return ((_input[nowbuf]._inputRepeat & ((int)z_flag)) != 0);
    }

    /// <summary>
    /// Checks the A edge bit in the mapped buffer, then Rewired player 0's Submit action. The
    /// direct ApmDll check that isTriger adds is not made here.
    /// </summary>
    public bool isSubmit(int z_side)
    {
        bool ret;

        ret = isInputNew(z_side, ButtonST.A);
        if(!ret && Device0 != null)
        {
            ret = Device0.GetButtonDown("Submit");
        }

        return(ret);
    }

    /// <summary>
    /// Mirror of isSubmit for the B bit and the Rewired Cancel action.
    /// </summary>
    public bool isCancel(int z_side)
    {
        bool ret;

        ret = isInputNew(z_side, ButtonST.B);
        if(!ret && Device0 != null)
        {
            ret = Device0.GetButtonDown("Cancel");
        }

        return(ret);
    }

    public void ShowControllerSupport()
    {

    }

    public void ShowControllerSupportSingle()
    {

    }

    private bool PadTypeChangeCheck()
    {
        return false;
    }

    private void PadTypeToInputUpdate(StandaloneInputModule z_control)
    {
    }

    public void PadChangeWatch()
    {
    }


    //! EventSystemの処理を一回通すようにYeah
    public void EventSystemUpdate()
    {
        _padTypeChange = true;
    }

    /// <summary>
    /// Returns the count PadUpdate last stored; z_update has no effect.
    /// </summary>
    public int GetPadCount(bool z_update = false)
    {
        return (_playerCount);
    }

    public int GetPadTypeID(int z_side)
    {
        return (0);
    }

    public void EnableForceSide()
    {
        _forceSide = true;
    }

    /// <summary>
    /// Same first-match search as GetButtonFlag, returning the row's symbol, or "---" when the name
    /// is not in the table.
    /// </summary>
    public string GetButtonSymbolName( string z_name )
    {
        foreach (InputREW.INPUT_CONV_ST s in _INPUT_LIST)
        {
            if (z_name == s._name)
            {
                return s._symbol;
            }
        }
        return "---";
    }

    /// <summary>
    /// ORs switch states into the held mask of buffer z_ch. The switches do not follow ButtonST
    /// order: Push03 and Push04 feed L1 and R1, while Push05 and Push06 feed X and Y.
    /// </summary>
    private void APMInput(int z_ch)
    {
        if( ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Push01) )
        {
            _input[z_ch]._inputNow |= ((int)ButtonST.A);
        }

        if( ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Push02) )
        {
            _input[z_ch]._inputNow |= ((int)ButtonST.B);
        }

        if( ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Push03) )
        {
            _input[z_ch]._inputNow |= ((int)ButtonST.L1);
        }

        if( ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Push04) )
        {
            _input[z_ch]._inputNow |= ((int)ButtonST.R1);
        }

        if( ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Push05) )
        {
            _input[z_ch]._inputNow |= ((int)ButtonST.X);
        }

        if( ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Push06) )
        {
            _input[z_ch]._inputNow |= ((int)ButtonST.Y);
        }

        if( ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Push07) )
        {
            _input[z_ch]._inputNow |= ((int)ButtonST.L2);
        }

        if( ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Push08) )
        {
            _input[z_ch]._inputNow |= ((int)ButtonST.R2);
        }

        if( ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Up) )
        {
            _input[z_ch]._inputNow |= ((int)ButtonST.Up);
        }

        if( ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Down) )
        {
            _input[z_ch]._inputNow |= ((int)ButtonST.Down);
        }

        if( ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Left) )
        {
            _input[z_ch]._inputNow |= ((int)ButtonST.Left);
        }

        if( ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Right) )
        {
            _input[z_ch]._inputNow |= ((int)ButtonST.Right);
        }

        // Direction switches also set the axes, but only while the axis is still 0. If Left and
        // Right are both on, Right is tested last and wins with 1; with Up and Down both on, Down
        // wins with -1.
        if( _input[z_ch]._AxisX == 0 )
        {
            if( ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Left) )
            {
                _input[z_ch]._AxisX = -1.0f;
            }
            if( ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Right) )
            {
                _input[z_ch]._AxisX = 1.0f;
            }
        }

        if( _input[z_ch]._AxisY == 0 )
        {
            if( ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Up) )
            {
                _input[z_ch]._AxisY = 1.0f;
            }

            if( ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Down) )
            {
                _input[z_ch]._AxisY = -1.0f;
            }
        }
    }
}
