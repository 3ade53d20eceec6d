/*
 * Maps logical actions such as "Attack", "Jump", "Menu" and the four directions onto gamepad
 * button names and keyboard keys for two sides, and answers held, pressed-this-frame and axis
 * queries by combining the InputREW object with Unity's Input class. Bindings live in static
 * [2,16] tables: rows 0–7 are live and rows 8–15 are the backup, with buttons using rows 0–5 and
 * directions rows 0–3. GetButton, GetButtonDown, GetAxisRaw, GetKeyBind and instance call BindInit
 * first, which writes defaults once; the setters do not, so they have to run after initialisation.
 * PadUpdate is the per-frame call: it refreshes _rew and then advances the direction repeat
 * counters. The rebinding methods swap assignments, so taking a button or key from another action
 * hands that action the old one.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputEX
{
    /// <summary>
    /// One binding row. _input is the logical name callers look up. _output1 is the pad-side name:
    /// a JB button for buttons, an arrow-key name for directions. _output2 is the keyboard key name
    /// given to InputKeyCheck and InputKeyCheckDown. Being a struct, assigning a row copies it,
    /// which the backup relies on.
    /// </summary>
    public struct KEY_BIND
    {
        public string _input;
        public string _output1;
        public string _output2;
    }


    /// <summary>
    /// Shared instance handed out by instance(); all state is static, so it carries none of its
    /// own.
    /// </summary>
    private static InputEX _this = new InputEX();
    /// <summary>
    /// Indexed [side, row], where side is 0 or 1; rows 0–5 hold the button bindings and rows 8–15
    /// the copy made by InDataBackUP.
    /// </summary>
    static KEY_BIND[,] _keyBindList = new KEY_BIND[2, 16];
    /// <summary>
    /// Same layout for directions; live rows 0–3 are up, down, left and right in that order, and
    /// GetAxisRaw and SetKeyBind index them directly.
    /// </summary>
    static KEY_BIND[,] _AxisBindList = new KEY_BIND[2, 16];

    /// <summary>
    /// Scanned in order by GetButtonID; inputButtonGet turns the index found back into a name.
    /// </summary>
    static string[] _buttonName = { "JB00", "JB01", "JB02", "JB03", "JB04", "JB05", "JB06", "JB07", "JB08", "JB09", "JB10", "JB11" };
    static string[] _NSXbuttonName = { "B", "A",  "Y", "X" , "X" };
    static string[] _GPN = {"","GP02_" };

    /// <summary>
    /// Read by SetButtonBind to choose which pad button is refused; the only writer in this class
    /// is SetPadType.
    /// </summary>
    static int[] _padType = new int[2];


    /// <summary>
    /// Makes BindInit run once, so later calls keep any rebinds instead of resetting them to
    /// defaults.
    /// </summary>
    static bool _init = false;




    /// <summary>
    /// Step counts per direction (0 up, 1 down, 2 left, 3 right), advanced by RepeatAxis and reset
    /// to 0 when the direction is released.
    /// </summary>
    static int[] _axisCounter = new int[4];
    /// <summary>
    /// Recomputed from _axisCounter on every RepeatAxis call.
    /// </summary>
    static bool[] _axisRepeat = new bool[4];

    public static int _padMax = 1;
    /// <summary>
    /// -1 means no override; a value of 0 or more replaces the side sent to _rew by the UI and
    /// direction queries.
    /// </summary>
    public static int _forceSide = -1;

    /// <summary>
    /// Time carried between RepeatAxis calls; after each call it is below Time.fixedDeltaTime.
    /// </summary>
    static float _syncTime = 0f;


    /// <summary>
    /// Gamepad source queried throughout with a side and a button name; PadInit and PadUpdate are
    /// its setup and per-frame calls from here.
    /// </summary>
    static InputREW _rew = new InputREW();




    /// <summary>
    /// Fills both sides with default pad buttons and keys, then copies them into the backup rows so
    /// that InDataRestore can return to the defaults. Only after that are the tables marked ready
    /// and _rew.PadInit called.
    /// </summary>
    public static void BindInit()
    {
        if (_init == true)
        {
            return;
        }

            DefaultButtons(0);
            DefaultButtons(1);
            DefaultKeys(0);
            DefaultKeys(1);

            InDataBackUP(0);
            InDataBackUP(1);

        _init = true;

        _rew.PadInit();

    }

    /// <summary>
    /// Writes only _input and _output1 of rows 0–5, leaving keyboard keys and the direction table
    /// untouched, so it resets pad bindings on their own.
    /// </summary>
    public static void DefaultButtons(int z_side = 0)
    {
        _keyBindList[z_side, 0]._input = "Attack";
        _keyBindList[z_side, 0]._output1 = "JB00";//JB00 A

        _keyBindList[z_side, 1]._input = "Jump";
        _keyBindList[z_side, 1]._output1 = "JB01";//JB01 B

        _keyBindList[z_side, 2]._input = "Special";
        _keyBindList[z_side, 2]._output1 = "JB02";//JB02 X

        _keyBindList[z_side, 3]._input = "Menu";
        _keyBindList[z_side, 3]._output1 = "JB07";//JB07 Start

        _keyBindList[z_side, 4]._input = "L";
        _keyBindList[z_side, 4]._output1 = "JB04";//JB04 L

        _keyBindList[z_side, 5]._input = "R";
        _keyBindList[z_side, 5]._output1 = "JB05"; //JB05 R

    }
    /// <summary>
    /// Writes _input and _output2 of rows 0–5 and every field of direction rows 0–3. Direction
    /// _output1 holds arrow-key names that InputKeyCheck maps to the arrow keys, so by default each
    /// direction answers to both an arrow and a WASD key.
    /// </summary>
    public static void DefaultKeys(int z_side = 0)
    {
        _keyBindList[z_side, 0]._input = "Attack";
        _keyBindList[z_side, 0]._output2 = "v";

        _keyBindList[z_side, 1]._input = "Jump";
        _keyBindList[z_side, 1]._output2 = "space";

        _keyBindList[z_side, 2]._input = "Special";
        _keyBindList[z_side, 2]._output2 = "c";

        _keyBindList[z_side, 3]._input = "Menu";
        _keyBindList[z_side, 3]._output2 = "escape";

        _keyBindList[z_side, 4]._input = "L";
        _keyBindList[z_side, 4]._output2 = "z";

        _keyBindList[z_side, 5]._input = "R";
        _keyBindList[z_side, 5]._output2 = "x";


        _AxisBindList[z_side, 0]._input = "up";
        _AxisBindList[z_side, 0]._output1 = "up";
        _AxisBindList[z_side, 0]._output2 = "w";

        _AxisBindList[z_side, 1]._input = "down";
        _AxisBindList[z_side, 1]._output1 = "down";
        _AxisBindList[z_side, 1]._output2 = "s";

        _AxisBindList[z_side, 2]._input = "left";
        _AxisBindList[z_side, 2]._output1 = "left";
        _AxisBindList[z_side, 2]._output2 = "a";

        _AxisBindList[z_side, 3]._input = "right";
        _AxisBindList[z_side, 3]._output1 = "right";
        _AxisBindList[z_side, 3]._output2 = "d";

    }



    /// <summary>
    /// 各種更新（Axsisのリピート判定を含む）
    /// </summary>
    public static void PadUpdate(float z_syncTime)
    {
        // _rew is updated first because RepeatAxis reads directions through GetAxisRaw, which
        // queries _rew.
        _rew.PadUpdate(z_syncTime);

        RepeatAxis(z_syncTime);
    }
    public static void CallPadApret()
    {
    }
    public static void CallEventSystemUpdate()
    {
    }

    /// <summary>
    /// UIにおける入力
    /// </summary>
    public static bool isUIInputSubmit()
    {
        // Side 10 is passed to _rew unchanged here, whereas GetButton folds sides above 1 to 0.
        int z_side = 10;
        if (_forceSide >= 0)
        {
            z_side = _forceSide;
        }

        return _rew.isSubmit(z_side);
    }
    public static bool isUIInputCancel()
    {
        int z_side = 10;
        if (_forceSide >= 0)
        {
            z_side = _forceSide;
        }

        return _rew.isCancel(z_side);
    }




    /// <summary>
    /// 設定のバックアップ
    /// </summary>
    public static void InDataBackUP(int z_side = 0)
    {
        // Copies live rows 0–7 of one side into rows 8–15 of both tables; struct assignment copies
        // each row, so later rebinds leave the backup as it was.
        for (int ii = 0; ii < 8; ii++)
        {
            _keyBindList[z_side, ii + 8] = _keyBindList[z_side, ii];
            _AxisBindList[z_side, ii + 8] = _AxisBindList[z_side, ii];
        }
    }
    public static void InDataRestore(int z_side = 0)
    {
        // Restores the live rows from rows 8–15; those backup rows cannot be read through
        // GetKeyBind, whose ids from 8 up go to the direction table.
        for (int i = 0; i < 8; i++)
        {
            _keyBindList[z_side, i] = _keyBindList[z_side, i + 8];
            _AxisBindList[z_side, i] = _AxisBindList[z_side, i + 8];
        }
    }

    /// <summary>
    /// Always reads side 0.
    /// </summary>
    public static KEY_BIND GetKeyBind(int z_id)
    {
        BindInit();
        return GetKeyBind(0, z_id);
    }

    public static KEY_BIND GetKeyBind(int z_side,int z_id)
    {
        BindInit();
        // Ids below 8 read the button table and ids from 8 read direction row id − 8, so 10 gives
        // left. Rows 6 and 7 are never filled by the defaults, so their strings stay null. A
        // negative id, or an id of 24 or more, falls outside the array and throws.
        if (z_id < 8)
        {
            return _keyBindList[z_side, z_id];
        }
        else
        {
            z_id -= 8;
            return _AxisBindList[z_side, z_id];

        }
    }

    public static void SetKeyBind(int z_id, string z_0, string z_1, string z_2)
    {
        SetKeyBind(0, z_id, z_0, z_1, z_2);
    }
    /// <summary>
    /// Uses the same id split as GetKeyBind and overwrites all three fields, with no swapping. It
    /// does not call BindInit, so a write made before initialisation is overwritten by the defaults
    /// on the first BindInit.
    /// </summary>
    public static void SetKeyBind(int z_side,int z_id, string z_0, string z_1, string z_2)
    {
        if (z_id < 8)
        {
            _keyBindList[z_side, z_id]._input = z_0;
            _keyBindList[z_side, z_id]._output1 = z_1;
            _keyBindList[z_side, z_id]._output2 = z_2;
        }
        else
        {
            z_id -= 8;
            _AxisBindList[z_side, z_id]._input = z_0;
            _AxisBindList[z_side, z_id]._output1 = z_1;
            _AxisBindList[z_side, z_id]._output2 = z_2;

        }
    }

    /// <summary>
    /// Side 10 is folded to side 0 by the overload below.
    /// </summary>
    public static bool GetButton(string z_keyName)
    {
        BindInit();
        return GetButton(10,z_keyName);
    }

    public static bool GetButton(int z_side,string z_keyName)
    {
        BindInit();
        // Sides above 1 fold to 0, both for the table index and for the side passed to _rew;
        // negative sides are not checked. After this, i always equals z_side.
        if (z_side > 1)
        {
            z_side = 0;
        }

        int i = z_side;
        if (i>1)
        {
            i = 0;
        }

        int ii = -1;
        // Only rows 0–5 are searched, and the first row whose _input matches wins.
        for (int j = 0; j < 6; j++)
        {
            if (ii == -1 && _keyBindList[i,j]._input == z_keyName)
            {
                ii = j;
            }
        }
        // A name with no binding row goes to _rew.isOn as it is, so a raw pad name such as "JB03"
        // can also be queried this way.
        if (ii==-1)
        {
            return _rew.isOn(z_side, z_keyName);
        }

        string name;

        //ゲームパッド成分
        name = _keyBindList[i, ii]._output1;
        // The pad binding is tried first; the keyboard key is checked only when the pad reports
        // nothing.
        if (_rew.isOn(z_side, name))
        {
            return true;
        }

        //キーボード成分
        if (InputKeyCheck(_keyBindList[z_side, ii]._output2))
        {
            return true;
        }

        return false;

    }



    public static bool GetButtonDown(string z_keyName)
    {
        return GetButtonDown(10,z_keyName);
    }

    /// <summary>
    /// Uses the same lookup, side folding and fallback as GetButton, but with edge queries:
    /// _rew.isTriger for the pad and InputKeyCheckDown for the key.
    /// </summary>
    public static bool GetButtonDown(int z_side,string z_keyName)
    {
        BindInit();
        if (z_side > 1)
        {
            z_side = 0;
        }
        int i = z_side;
        if (i > 1)
        {
            i = 0;
        }


        int ii = -1;
        for (int j = 0; j < 6; j++)
        {
            if (ii == -1 && _keyBindList[i, j]._input == z_keyName)
            {
                ii = j;
            }
        }
        if (ii == -1)
        {
            return _rew.isTriger(z_side,z_keyName);
        }


        string name;
        // Row 3 ignores its _output1 and always tests JB07, so a Menu rebind made with
        // SetButtonBind has no effect on this check.
        if (ii == 3)//メニューはSTART固定
        {
            name = "JB07";
            if (_rew.isTriger(z_side, name))
            {
                return true;
            }
        }
        else
        {
            //ゲームパッド成分
            name = _keyBindList[i, ii]._output1;
            if (_rew.isTriger(z_side, name))
            {
                return true;
            }

        }


        //キーボード成分
        if (InputKeyCheckDown(_keyBindList[z_side, ii]._output2))
        {
            return true;
        }

        return false;
    }


    public static InputEX instance()
    {
        BindInit();
        return _this;
    }

    public static float GetAxisRaw(string z_keyName)
    {
        return GetAxisRaw(10,z_keyName);
    }
    /// <summary>
    /// Snaps the pad axis to −1, 0 or 1, adds ±1 for each held arrow or WASD key, and clamps the
    /// sum. For "Horizontal", a stick at −0.6 gives −1, and also holding right or "d" brings it to
    /// 0. A centred stick with both left and right held also gives 0. Any name other than
    /// "Horizontal" or "Vertical" returns 0.
    /// </summary>
    public static float GetAxisRaw(int z_side,string z_keyName)
    {
        BindInit();

        float returnNum = 0f;

        if (z_side > 1)
        {
            z_side = 0;
        }

        if (z_keyName == "Horizontal")
        {
            returnNum = _rew.GetAxsisX(z_side);
            returnNum = NumRF(returnNum);


            if (InputKeyCheck(_AxisBindList[z_side,2]._output1) || InputKeyCheck(_AxisBindList[z_side, 2]._output2))
            {
                returnNum -= 1;
            }
            if (InputKeyCheck(_AxisBindList[z_side,3]._output1) || InputKeyCheck(_AxisBindList[z_side, 3]._output2))
            {
                returnNum += 1;
            }
            return Mathf.Clamp(returnNum, -1f, 1f);
        }

        if (z_keyName == "Vertical")
        {
            returnNum = _rew.GetAxsisY(z_side);
            returnNum = NumRF(returnNum);

            // Up adds and down subtracts, so a positive "Vertical" value means up.
            if (InputKeyCheck(_AxisBindList[z_side,0]._output1) || InputKeyCheck(_AxisBindList[z_side, 0]._output2))
            {
                returnNum +=1;
            }
            if (InputKeyCheck(_AxisBindList[z_side,1]._output1) || InputKeyCheck(_AxisBindList[z_side, 1]._output2))
            {
                returnNum -= 1;
            }

            return Mathf.Clamp(returnNum, -1f, 1f);

        }
        return 0f;

    }


    /// <summary>
    /// Dead zone of 0.2: 0.21 gives 1, −0.5 gives −1, and exactly ±0.2 gives 0.
    /// </summary>
    static float NumRF(float z_num)
    {
        if (z_num > 0.2f)
        {
            return 1;
        }
        if (z_num < -0.2f)
        {
            return -1;
        }

        return 0f;
    }

    static void SetPadType(int z_side,int z_type)
    {
        _padType[z_side] = z_type;

    }

    /// <summary>
    /// キーボードの最新入力の取得
    /// </summary>
    public static string inputKeyGet()
    {
        // Turns the first character typed this frame into the key-name format stored in _output2:
        // backspace becomes "bs", enter "er" and tab "tb". Space and Escape are read from key
        // state. Listed letters, digits and symbols are lowercased, so 'V' gives "v". Any other
        // character, or no key press this frame, gives "".
        string name = "";
        if (Input.anyKeyDown)// 任意のキー入力を取得
        {
            if (Input.inputString.Length == 0) { return ""; }//変換中などの入力バグを回避

            char c = Input.inputString[0];
            if (c == 8)//"\b"は動かないので数値で直接取得
            {
                name = "bs";
            }
            else if (c == 10 || c == 13)//\nは動かないので直接数値を指定
            {
                name = "er";
            }
            else if (c == 9)//\tも同様
            {
                name = "tb";
            }
            else if (Input.GetKeyDown(KeyCode.Space))
            {
                name = "space";
            }
            else if (Input.GetKeyDown(KeyCode.Escape))
            {
                name = "escape";
            }
            else if (c >= '0' && c <= '9' || c >= 'a' && c <= 'z' || c >= 'A' && c <= 'Z' || c == '@' || c == ',' || c == '.' || c == '/' || c == '\\' || c == '*' || c == '-' || c == '[' || c == ']' || c == ';' || c == ':')
            {
                name = c.ToString().ToLower();
            }

        }
        return name;
    }

        /// <summary>
        /// ゲームパッドの最新入力の取得
        /// </summary>
    public static string inputButtonGet(int z_side)
    {
        // GetButtonID returns -1 when _rew reports no listed button as triggered.
        int peddNum = GetButtonID(z_side);
        if (peddNum == -1)
        {
            return "";
        }

        return _buttonName[peddNum];
    }

    /// <summary>
    /// Held test for one key name. The whole body is skipped while Input.anyKey is false. Named
    /// keys map to specific KeyCodes, and each digit accepts either the top-row key or the keypad
    /// key. Any other name falls through to the string form of Input.GetKey.
    /// </summary>
    static bool InputKeyCheck(string z_key)
    {
        if (Input.anyKey)
        {

            if (z_key == "space")
            {
                if (Input.GetKey("space"))
                {
                    return true;
                }
                return false;
            }
            if (z_key == "left")
            {
                if (Input.GetKey(KeyCode.LeftArrow))
                {
                    return true;
                }
                return false;
            }
            if (z_key == "right")
            {
                if (Input.GetKey(KeyCode.RightArrow))
                {
                    return true;
                }
                return false;
            }
            if (z_key == "up")
            {
                if (Input.GetKey(KeyCode.UpArrow))
                {
                    return true;
                }
                return false;
            }
            if (z_key == "down")
            {
                if (Input.GetKey(KeyCode.DownArrow))
                {
                    return true;
                }
                return false;
            }
            if (z_key == "escape")
            {
                if (Input.GetKey(KeyCode.Escape))
                {
                    return true;
                }
                return false;
            }
            if (z_key == "bs")
            {
                if (Input.GetKey(KeyCode.Backspace))
                {
                    return true;
                }
                return false;
            }
            if (z_key == "er")
            {
                if (Input.GetKey(KeyCode.Return))
                {
                    return true;
                }
                return false;
            }
            if (z_key == "tb")
            {
                if (Input.GetKey(KeyCode.Tab))
                {
                    return true;
                }
                return false;
            }

            if (z_key == "0")
            {
                if (Input.GetKey(KeyCode.Alpha0) || Input.GetKey(KeyCode.Keypad0))
                {
                    return true;
                }
                return false;
            }
            if (z_key == "1")
            {
                if (Input.GetKey(KeyCode.Alpha1) || Input.GetKey(KeyCode.Keypad1))
                {
                    return true;
                }
                return false;
            }
            if (z_key == "2")
            {
                if (Input.GetKey(KeyCode.Alpha2) || Input.GetKey(KeyCode.Keypad2))
                {
                    return true;
                }
                return false;
            }
            if (z_key == "3")
            {
                if (Input.GetKey(KeyCode.Alpha3) || Input.GetKey(KeyCode.Keypad3))
                {
                    return true;
                }
                return false;
            }
            if (z_key == "4")
            {
                if (Input.GetKey(KeyCode.Alpha4) || Input.GetKey(KeyCode.Keypad4))
                {
                    return true;
                }
                return false;
            }
            if (z_key == "5")
            {
                if (Input.GetKey(KeyCode.Alpha5) || Input.GetKey(KeyCode.Keypad5))
                {
                    return true;
                }
                return false;
            }
            if (z_key == "6")
            {
                if (Input.GetKey(KeyCode.Alpha6) || Input.GetKey(KeyCode.Keypad6))
                {
                    return true;
                }
                return false;
            }
            if (z_key == "7")
            {
                if (Input.GetKey(KeyCode.Alpha7) || Input.GetKey(KeyCode.Keypad7))
                {
                    return true;
                }
                return false;
            }
            if (z_key == "8")
            {
                if (Input.GetKey(KeyCode.Alpha8) || Input.GetKey(KeyCode.Keypad8))
                {
                    return true;
                }
                return false;
            }
            if (z_key == "9")
            {
                if (Input.GetKey(KeyCode.Alpha9) || Input.GetKey(KeyCode.Keypad9))
                {
                    return true;
                }
                return false;
            }

            if (z_key == "@")
            {
                if (Input.GetKey(KeyCode.At))
                {
                    return true;
                }
                return false;
            }
            if (z_key == ";")
            {
                if (Input.GetKey(KeyCode.Colon))
                {
                    return true;
                }
                return false;
            }
            if (z_key == ":")
            {
                if (Input.GetKey(KeyCode.Semicolon))
                {
                    return true;
                }
                return false;
            }
            if (z_key == "<")
            {
                if (Input.GetKey(KeyCode.Less))
                {
                    return true;
                }
                return false;
            }
            if (z_key == ">")
            {
                if (Input.GetKey(KeyCode.Greater))
                {
                    return true;
                }
                return false;
            }
            if (z_key == "=")
            {
                if (Input.GetKey(KeyCode.Equals))
                {
                    return true;
                }
                return false;
            }
            if (z_key == "[")
            {
                if (Input.GetKey(KeyCode.LeftBracket))
                {
                    return true;
                }
                return false;
            }
            if (z_key == "]")
            {
                if (Input.GetKey(KeyCode.RightBracket))
                {
                    return true;
                }
                return false;
            }
            if (z_key == ",")
            {
                if (Input.GetKey(KeyCode.Comma))
                {
                    return true;
                }
                return false;
            }
            if (z_key == ".")
            {
                if (Input.GetKey(KeyCode.Period))
                {
                    return true;
                }
                return false;
            }
            if (z_key == "+")
            {
                if (Input.GetKey(KeyCode.Plus))
                {
                    return true;
                }
                return false;
            }
            if (z_key == "-")
            {
                if (Input.GetKey(KeyCode.Minus))
                {
                    return true;
                }
                return false;
            }
            if (z_key == "/")
            {
                if (Input.GetKey(KeyCode.Slash))
                {
                    return true;
                }
                return false;
            }
            if (z_key == "\\")
            {
                if (Input.GetKey(KeyCode.Backslash))
                {
                    return true;
                }
                return false;
            }


            // Unity's string overload throws ArgumentException for a name it does not recognise,
            // so only plain key names such as "v" or "w" should reach this line.
            if (Input.GetKey(z_key))
            {
                return true;
            }


        }
        return false;

    }

    /// <summary>
    /// Pressed-this-frame test. The else-if chain examines at most one of Space, the four arrows
    /// and Escape: the first of them in this order that went down, even if z_key names a different
    /// one. Arrow keys can only match through that chain.
    /// </summary>
    static bool InputKeyCheckDown(string z_key)
    {
        if (Input.anyKeyDown)
        {
            if (Input.GetKeyDown("space"))
            {
                if(z_key == "space")
                {
                    return true;
                }
            }
            else if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                if (z_key == "left")
                {
                    return true;
                }
            }
            else if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                if (z_key == "right")
                {
                    return true;
                }
            }
            else if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                if (z_key == "up")
                {
                    return true;
                }
            }
            else if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                if (z_key == "down")
                {
                    return true;
                }
            }
            else if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (z_key == "escape")
                {
                    return true;
                }
            }

            // Every typed character is then checked, whether or not a branch above matched. It is
            // coded as in inputKeyGet, so typing 'V' matches a binding of "v".
            char[] chars = Input.inputString.ToCharArray();
            foreach (char c in chars)
            {
                if (c == 8)//"\b"は動かないので数値で直接取得
                {
                    if (z_key == "bs")
                    {
                        return true;
                    }
                }
                else if (c == 10 || c == 13)//\nは動かないので直接数値を指定
                {
                    if (z_key == "er")
                    {
                        return true;
                    }
                }
                else if (c == 9)//\tも同様
                {
                    if (z_key == "tb")
                    {
                        return true;
                    }
                }
                else
                {
                    string name = c.ToString().ToLower();
                    if (z_key == name)
                    {
                        return true;
                    }
                }
            }

        }
        return false;
    }





    /// <summary>
    /// バインド処理
    /// </summary>
    public static bool SetButtonBind(string z_buttonName, string z_inputName)
    {
        return SetButtonBind(0, z_buttonName, z_inputName);
    }

    /// <summary>
    /// Binds pad button z_inputName to action z_buttonName. One button per _padType value (JB07,
    /// JB09 or JB03) is refused with false. Otherwise the action that already held the button
    /// receives the target's old button.
    /// </summary>
    public static bool SetButtonBind(int z_side,string z_buttonName,string z_inputName)
    {
        if (_padType[z_side] == 0)//PS4
        {
            if (z_inputName=="JB07")
            {
                return false;
            }
        }
        else if (_padType[z_side] == 1)//XINPUT
        {
            if (z_inputName == "JB09")
            {
                return false;
            }
        }
        else if (_padType[z_side] == 2)//Nintendo
        {
            if (z_inputName == "JB03")
            {
                return false;
            }
        }

        //入れ替わりのためにすでに格納されている数値を取得
        int change = -1;
        // There is no break, so if two rows share the button, the last one is taken.
        for (int i = 0; i < 6; i++)
        {
            if (_keyBindList[z_side, i]._output1 == z_inputName)
            {
                change = i;
            }
        }


        int getID = 0;
        getID = GetListButtonID(z_side, z_buttonName);
        // Example: with Attack on JB00 and Jump on JB01, binding Attack to JB01 gives change = 1
        // and getID = 0, so Jump gets JB00 and Attack gets JB01. Rebinding an action to its own
        // button swaps the row with itself and changes nothing. An unknown action name returns
        // false and leaves the tables unchanged.
        if (getID >= 0)
        {
            //入れ替わりのために数値はすり替えておく
            if (change >= 0)
            {
                _keyBindList[z_side, change]._output1 = _keyBindList[z_side, getID]._output1;
            }


            _keyBindList[z_side, getID]._output1 = z_inputName;

            return true;
        }

        return false;

    }

    public static bool SetKeyBind(string z_buttonName, string z_inputName)
    {
        return SetKeyBind(0, z_buttonName, z_inputName);
    }
    /// <summary>
    /// Refuses whatever key Menu currently holds in row 3's _output2 ("escape" by default). Any
    /// button or direction row already holding the new key receives the target's old key, and then
    /// the target takes the new key.
    /// </summary>
    public static bool SetKeyBind(int z_side,string z_buttonName, string z_inputName)
    {
        string bindName = "";

        //メニューに割り当てたキーはbindできなくする
        if (z_inputName == _keyBindList[z_side, 3]._output2)
        {
            return false;
        }



        //既存の同一バインドの数値を取得しておく
        int change = -1;
        int change2 = -1;
        // Again no break, so in each table the last matching row is taken.
        for (int i = 0; i < 6; i++)
        {
            if (_keyBindList[z_side, i]._output2 == z_inputName)
            {
                change = i;
            }
        }

        for (int i = 0; i < 4; i++)
        {
            if (_AxisBindList[z_side, i]._output2 == z_inputName)
            {
                change2 = i;
            }
        }

        bindName = z_inputName;

        //ボタンの中にあるか
        int getID = 0;
        // Button names are searched before direction names; a name found in neither returns false
        // with nothing changed. Example: with Attack on "v", binding Jump to "v" moves "space"
        // onto Attack, and binding "up" to "v" moves "w" onto Attack.
        getID = GetListButtonID(z_side, z_buttonName);
        if (getID >= 0)
        {
            //入れ替わりのために数値はすり替えておく
            if (change >= 0)
            {
                _keyBindList[z_side, change]._output2 = _keyBindList[z_side, getID]._output2;
            }
            if (change2 >= 0)
            {
                _AxisBindList[z_side, change2]._output2 = _keyBindList[z_side, getID]._output2;
            }

            _keyBindList[z_side, getID]._output2 = bindName;

            return true;
        }

        //Axisの中にあるか
        int getID2 = 0;
        getID2 = GetListAxisID(z_side, z_buttonName);
        if (getID2 >= 0)
        {
            //入れ替わりのために数値はすり替えておく
            if (change >= 0)
            {
                _keyBindList[z_side, change]._output2 = _AxisBindList[z_side, getID2]._output2;
            }
            if (change2 >= 0)
            {
                _AxisBindList[z_side, change2]._output2 = _AxisBindList[z_side, getID2]._output2;
            }
            _AxisBindList[z_side, getID2]._output2 = bindName;

            return true;
        }
        
        return false;




    }

    /// <summary>
    /// Ids 0–5 give the button names in table order, 6–9 give direction names, and any other id
    /// gives "".
    /// </summary>
    public static string GetNameFromID(int z_id)
    {
        if (z_id == 0)
        {
            return "Attack";
        }
        if (z_id == 1)
        {
            return "Jump";
        }
        if (z_id == 2)
        {
            return "Special";
        }
        if (z_id == 3)
        {
            return "Menu";
        }
        if (z_id == 4)
        {
            return "L";
        }
        if (z_id == 5)
        {
            return "R";
        }
        if (z_id == 6)
        {
            return "left";
        }
        if (z_id == 7)
        {
            return "right";
        }
        if (z_id == 8)
        {
            return "up";
        }
        if (z_id == 9)
        {
            return "down";
        }

        return "";
    }

    /// <summary>
    /// Stops at the first triggered name, so buttons pressed together report the lowest JB index.
    /// </summary>
    static int GetButtonID(int z_side)
    {
        for (int i = 0, count = _buttonName.Length; i < count; ++i)
        {
            string buttonName = _buttonName[i];
            if (_rew.isTriger(z_side, buttonName))
            {
                return i;
            }
        }


        return -1;
    }

    static int GetListButtonID(string z_buttonName)
    {
        return GetListButtonID(0, z_buttonName);
    }

    /// <summary>
    /// Returns the first matching row among 0–5, or -1. It does not call BindInit, so before
    /// initialisation every _input is null and nothing matches.
    /// </summary>
    static int GetListButtonID(int z_side,string z_buttonName)
    {
        for (int i = 0; i < 6; ++i)
        {
            if (_keyBindList[z_side,i]._input == z_buttonName)
            {
                return i;
            }
        }
        return -1;
    }

    static int GetListAxisID(string z_buttonName)
    {
        return GetListAxisID(0, z_buttonName);
    }

    /// <summary>
    /// Same as GetListButtonID, searching direction rows 0–3.
    /// </summary>
    static int GetListAxisID(int z_side, string z_buttonName)
    {
        for (int i = 0; i < 4; ++i)
        {
            if (_AxisBindList[z_side,i]._input == z_buttonName)
            {
                return i;
            }
        }
        return -1;
    }

    public static string GetBindKeyName(string z_name)
    {
        return GetBindKeyName(0, z_name);
    }

    /// <summary>
    /// Returns the keyboard key of an action or direction, searching the button table first; an
    /// unknown name gives "".
    /// </summary>
    public static string GetBindKeyName(int z_side,string z_name)
    {
        int id = 0;
        id = GetListButtonID(z_side, z_name);
        if (id >= 0)
        {
            return _keyBindList[z_side, id]._output2;
        }

        id = 0;
        id = GetListAxisID(z_side, z_name);
        if (id >= 0)
        {
            return _AxisBindList[z_side, id]._output2;
        }

        return "";
    }

    public static string GetBindButtonName(string z_name)
    {
        return GetBindButtonName(0, z_name);
    }
    /// <summary>
    /// Returns the pad name for button actions only; directions are not searched, so "up" logs the
    /// full row listing and returns "".
    /// </summary>
    public static string GetBindButtonName(int z_side, string z_name)
    {
        int id = 0;
        id = GetListButtonID(z_side, z_name);
        if (id >= 0)
        {
            return _keyBindList[z_side, id]._output1;
        }

        Debug.Log(("Key " + z_name + " is not found!!"));
        for (int i = 0; i < 6; i++)
        {

            Debug.Log("List name [ " + i + " ] = " + _keyBindList[z_side, i]._input);
            Debug.Log("List rang [ " + i + " ] = " + _keyBindList[z_side, i]._input.Length);


        }
        return "";
    }

    /// <summary>
    /// The z_side argument is always overwritten: it becomes 10, or _forceSide when that is set, in
    /// which case _rew.EnableForceSide runs before the query. The other three direction methods
    /// follow the same pattern.
    /// </summary>
    public static bool isDirUp(int z_side = 0)
    {
        z_side = 10;
        if (_forceSide >= 0)
        {
            z_side = _forceSide;
            _rew.EnableForceSide();
        }
        return _rew.isRepeatUp(z_side);
    }
    public static bool isDirDown(int z_side = 0)
    {
        z_side = 10;
        if (_forceSide >= 0)
        {
            z_side = _forceSide;
            _rew.EnableForceSide();
        }
        return _rew.isRepeatDown(z_side);
    }
    public static bool isDirLeft(int z_side = 0)
    {
        z_side = 10;
        if (_forceSide >= 0)
        {
            z_side = _forceSide;
            _rew.EnableForceSide();
        }
        return _rew.isRepeatLeft(z_side);
    }
    public static bool isDirRight(int z_side = 0)
    {
        z_side = 10;
        if (_forceSide >= 0)
        {
            z_side = _forceSide;
            _rew.EnableForceSide();
        }
        return _rew.isRepeatRight(z_side);
    }


    /// <summary>
    /// Drives _axisCounter and _axisRepeat from side 0's GetAxisRaw readings, advancing each held
    /// direction's counter at most once per elapsed fixed time step.
    /// </summary>
    private static void RepeatAxis(float z_syncTime)
    {
        bool halfSep = false;

        _syncTime += z_syncTime;

        // halfSep becomes true once at least one whole step has built up; several steps in one
        // call still count as one. For example, with a 0.02 s step, a call with 0.05 s uses two
        // steps, carries 0.01 s, and advances each held counter by 1.
        while (_syncTime >= Time.fixedDeltaTime)
        {
            halfSep = true;
            _syncTime -= Time.fixedDeltaTime;
        }


        // Directions are always read from side 0, regardless of _forceSide.
        for (int i = 0; i < 4; i++)
        {
            _axisRepeat[i] = false;
            switch (i)
            {
                case 0:
                    if (GetAxisRaw(0,"Vertical") > 0)
                    {
                        if (halfSep)
                        {
                            _axisCounter[i]++;
                        }
                    }
                    else
                    {
                        _axisCounter[i] = 0;
                    }
                    break;
                case 1:
                    if (GetAxisRaw(0,"Vertical")  < 0)
                    {
                        if (halfSep)
                        {
                            _axisCounter[i]++;
                        }
                    }
                    else
                    {
                        _axisCounter[i] = 0;
                    }
                    break;
                case 2:
                    if (GetAxisRaw(0,"Horizontal") < 0)
                    {
                        if (halfSep)
                        {
                            _axisCounter[i]++;
                        }
                    }
                    else
                    {
                        _axisCounter[i] = 0;
                    }
                    break;

                case 3:
                    if (GetAxisRaw(0,"Horizontal") > 0)
                    {
                        if (halfSep)
                        {
                            _axisCounter[i]++;
                        }
                    }
                    else
                    {
                        _axisCounter[i] = 0;
                    }
                    break;



            }

            // The flag fires on the first step held and again at 30; the counter then drops to 20,
            // so it fires every 10 steps after that. With 0.02 s steps that is immediately, 0.58 s
            // later, then every 0.2 s. At 1 the flag stays true on every call until the next step
            // moves the counter on. At 30 the counter changes at once, so the flag is true for
            // that call only.
            if (_axisCounter[i] == 1)
            {
                _axisRepeat[i] = true;
            }
            else if (_axisCounter[i] == 30)
            {
                _axisRepeat[i] = true;
                _axisCounter[i] -= 10;
            }

        }
    }

    /// <summary>
    /// パッドの種類
    /// 0=PS,1=XINPUT,2=任天堂,3=接続されていない
    /// </summary>
    public static int GetPadTypeID(int z_side)
    {
        return 0;
    }

    public static void CallPadApretSingle()
    {
    }

    public static int GetPadData()
    {
        return _rew.GetPadData();
    }



}
