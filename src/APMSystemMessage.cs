/*
 * Shows system notices in two panels: a telop under _Base that scrolls one message leftward from
 * the right edge, and a permanent panel under _PermanentBase for the closing-time and Aime-fault
 * notices. _LoopMessage holds one pending flag per MessID, and every method reads or writes it.
 * The owner calls Proc each frame. Proc asks ApmDll for the time left to closing, which may start
 * a closing message, then refreshes the permanent panel, sets the vertical position and moves the
 * telop. SetMessageStart sends an ID to the telop or to the permanent panel, depending on
 * _ParmitMessage.
 */
using System;
using UnityEngine;
using TMPro;
using DG.Tweening;
using ApmDemoPlayCs;

public class APMSystemMessage : MonoBehaviour
{
    public GameObject _Base;
    public GameObject _Telop;
    public TextMeshProUGUI _Text;
    /// <summary>
    /// Indexed by MessID. True sends that message to the scrolling telop and false sends it to the
    /// permanent panel (see SetMessageStart), so it needs an entry for every ID that callers pass.
    /// </summary>
    public bool[] _ParmitMessage;
    public APMSystemMessageFULL _PermanentMess;
    public GameObject _PermanentBase;
    public TextMeshProUGUI _PermanentText;

    /// <summary>
    /// Indexed by MessID value 0–4. Fixed texts are read from here directly, while the closing-time
    /// texts are rebuilt with the live minute count.
    /// </summary>
    private static String[] _mess =
    {
        "ボタン１を押し続けると、携帯電話やAime対応カードのアクセスコードを調べる事ができます。",
        "ただいまAime対応カードまたは携帯電話を使用したゲームプレイができません。",
        "あと30分で閉店時間となります。 閉店時間以降は Aime のプレイデータは保存されない場合があります。",
        "閉店時間になりました。以降のAimeのプレイデータは保存されない場合があります。",
        "※ユーザーデータの保存ができませんでした。※"
    };
    
    public enum MessID
    {
        ACCESS_CODE=0,
        AIME_PLAY_FAULT=1,
        NEER_CLOSE_TIME=2,
        IN_CLOSE_TIME=3,
        DATA_SAVE_FAILED=4,
    };

    private float _Target = -800f;

    /// <summary>
    /// Per-MessID x position where the telop stops scrolling that message; LoopProc compares the
    /// telop x with entry _offset. Example: ACCESS_CODE ends at -700, so a start at 800 moving 100
    /// units per second takes 15 seconds.
    /// </summary>
    private float[] _EndPosTarget = { -7.0f * 100, -6.0f * 100,-7.8f * 100,-6.2f * 100, -3.6f*100 };
    
    /// <summary>
    /// Sized from the last enum value, so index 4 is valid. True means that message is pending or
    /// showing.
    /// </summary>
    private bool[] _LoopMessage = new bool[(int)MessID.DATA_SAVE_FAILED + 1];
    private              float _timer;
    private              float _PerManentTimer;
    /// <summary>
    /// Every new telop message starts at this x.
    /// </summary>
    private              float _ScreenRightSide = 8.0f*100;

    /// <summary>
    /// PosSet picks between these two y values using _isAdv.
    /// </summary>
    private              float _AdvVertPos     = -1.50f*100;
    private              float _InGameVertPos  = -1.84f*100;
    private              bool  _isAdv          = true;

    private              bool _WithAime;
    private              bool _InAdv;

    /// <summary>
    /// Last minute count seen; ParmanentMessageCheck rebuilds the permanent text only when the
    /// count drops below this.
    /// </summary>
    private uint _minuts;

    /// <summary>
    /// MessID now scrolling in the telop. It holds SetMessage's return value, and LoopProc also
    /// uses it as its cycling index.
    /// </summary>
    private int _offset;

    /// <summary>
    /// Parks the telop at the right edge in world position, while later code moves it in local
    /// position, then hides both panels until a message is started.
    /// </summary>
    void Awake()
    {
        _Text.text = "";
        var Telop = _Telop.transform.position;
        Telop.x             = _ScreenRightSide;
        _Telop.transform.position = Telop;
        _Base.SetActive(false);
        _PermanentBase.SetActive(false);
    }

    private void Start() { }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// The vertical placement follows _isAdv, which SetAdvatiseMode sets; z_inAdv is only stored.
    /// </summary>
    public void Proc(bool z_inAdv)
    {
        _InAdv = z_inAdv;

        CloseTimeCheck();
        ParmanentMessageCheck();

        PosSet();
        LoopProc();
    }

    private void PosSet()
    {
        var pos = this.transform.localPosition;

        if (_isAdv) {
            pos.y = _AdvVertPos;
        } else {
            pos.y = _InGameVertPos;
        }

        this.transform.localPosition = pos;
    }

    /// <summary>
    /// Restarts the telop from the right edge with the timer at 0 and sets its text. It returns the
    /// ID actually shown: NEER_CLOSE_TIME becomes IN_CLOSE_TIME when no time is left. Callers store
    /// the result in _offset.
    /// </summary>
    public int SetMessage(int z_id)
    {
        _Base.SetActive(true);
        
        var telop= _Telop.transform.localPosition;
        telop.x = _ScreenRightSide;
        _Telop.transform.localPosition= telop;
        _timer		      = 0; // 表示タイマー初期化
        
        // IDs 0, 1 and 4 use the fixed strings unchanged.
        if ((z_id < (int)MessID.NEER_CLOSE_TIME) || (int)MessID.DATA_SAVE_FAILED == z_id) {
            _Text.text = _mess[z_id];
            _LoopMessage[z_id] = true;
        } else if ((int)MessID.NEER_CLOSE_TIME == z_id) {
            
            uint time = 0;
            ApmDll.ApmSystemSetting.GetTimeToClosingTime(ref time);

            // The time is treated as seconds, e.g. 1500 gives 25 minutes.
            uint minuts = time/(60);

            var str = "あと";
            str += minuts.ToString();
            str += "分で閉店時間となります。 閉店時間以降は Aime のプレイデータは保存されない場合があります。";
            _Text.text    = str;
            _LoopMessage[z_id] = true;
            // Clearing the other closing flag keeps at most one of the two closing flags set.
            _LoopMessage[(int)MessID.IN_CLOSE_TIME] = false;

            if (time == 0) {
                z_id = (int)MessID.IN_CLOSE_TIME;
            }
        }

        // Reached by a direct IN_CLOSE_TIME request or by NEER_CLOSE_TIME falling through at time
        // 0.
        if ((int)MessID.IN_CLOSE_TIME == z_id)
        {
            _Text.text                             = _mess[z_id];
            _LoopMessage[(int)MessID.NEER_CLOSE_TIME] = false;
            _LoopMessage[(int)MessID.IN_CLOSE_TIME]   = true;
        }

        return z_id;
    }

    /// <summary>
    /// Fills the permanent panel and returns the ID it settled on, like SetMessage.
    /// </summary>
    public int SetParmMessage(int z_id)
    {
        _PermanentBase.gameObject.SetActive(true);
        _PerManentTimer = 0;
        
        // When no closing message is active, only AIME_PLAY_FAULT gets text here. Otherwise only
        // the flag is recorded, and the closing text below carries the Aime line.
        if (_LoopMessage[(int)MessID.NEER_CLOSE_TIME] == false && _LoopMessage[(int)MessID.IN_CLOSE_TIME] == false) {
            if (1 == z_id) {
                _PermanentText.text       = _mess[z_id];
                _LoopMessage[z_id] = true;
                Debug.Log(" Sys Mes = " + _mess[z_id]);
            }
        }
        else {
            _LoopMessage[z_id] = true;
        }

        if ((int)MessID.NEER_CLOSE_TIME == z_id) {
            uint time = 0;
            ApmDll.ApmSystemSetting.GetTimeToClosingTime(ref time);
            // Adding 60 before dividing rounds the count up: 1 second left gives 61/60 = 1 minute,
            // and 1800 gives 31, capped to 30.
            time = time + 60;
            
            uint minuts = time/(60);
            if (minuts > 30) {
                minuts = 30;
            }
            
            var str = "あと";
            str += minuts.ToString();

            // _WithAime records which variant is shown, so ParmanentMessageCheck can notice when
            // the Aime fault flag changes and rebuild the text.
            if (_LoopMessage[(int)MessID.AIME_PLAY_FAULT]) {
                str += "分で閉店時間となります。 \r\nただいま Aime対応カードまたは携帯電話を使用したゲームプレイができません。";
                _WithAime =	true;
            }
            else {
                str += "分で閉店時間となります。 \r\n閉店時間以降は Aime対応カードまたは携帯電話のプレイデータは保存されない場合があります。";
                _WithAime =	false;
            }

            _PermanentText.text = str;
            _LoopMessage[z_id]         = true;
            _LoopMessage[(int)MessID.IN_CLOSE_TIME] = false;

            if (time == 0) {
                z_id = (int)MessID.IN_CLOSE_TIME;
            }
        }

        if ((int)MessID.IN_CLOSE_TIME==z_id)
        {
            if (_LoopMessage[(int)MessID.AIME_PLAY_FAULT]) {
                _PermanentText.text = "閉店時間になりました。\r\nただいま Aime対応カードまたは携帯電話を使用したゲームプレイができません。";
                _WithAime          = true;
            }
            else {
                _PermanentText.text = "閉店時間になりました。\r\n以降のAime対応カードまたは携帯電話のプレイデータは保存されない場合があります。";
                _WithAime          = false;
            }

            _LoopMessage[(int)MessID.NEER_CLOSE_TIME] = false;
            _LoopMessage[(int)MessID.IN_CLOSE_TIME]           = true;
        }

        return z_id;
    }

    /// <summary>
    /// The flag is always set first. If the target panel is already visible, nothing else happens
    /// here; for the telop, LoopProc picks the flagged ID up when the current message ends.
    /// </summary>
    public void SetMessageStart(int z_id)
    {
        if (_ParmitMessage[z_id]) {
            _LoopMessage[z_id] = true;
            if (false == _Base.activeInHierarchy) {
                _offset = SetMessage(z_id);
            }
        }
        else { // パーマネントメッセージへ
            _LoopMessage[z_id] = true;
            if (false == _PermanentBase.activeInHierarchy) {
                var stat = SetParmMessage(z_id);
            }
        }
    }

    public void ClearMessageFlag(int z_id)
    {
        _LoopMessage[z_id] = false;
    }

    /// <summary>
    /// Moves the telop left by 100 units per second. When it reaches the end x for _offset, it
    /// clears that flag (ACCESS_CODE or DATA_SAVE_FAILED only) and starts the next flagged ID. Only
    /// these two flags keep the telop visible.
    /// </summary>
    private void LoopProc()
    {
        if (false == _LoopMessage[(int)MessID.ACCESS_CODE] && false == _LoopMessage[(int)MessID.DATA_SAVE_FAILED]) {
            _Base.gameObject.SetActive(false);
            return;
        }

        var sp = 1.0f;
        
        _timer += Time.deltaTime * sp;
        if (_timer <= 0) _timer = 0;

        // E.g. after 3 seconds, 800 - 300 = 500.
        float Pos = _ScreenRightSide - 100 * _timer;
        
        {
            var TelopPos = _Telop.transform.localPosition;
            TelopPos.x = Pos;
            _Telop.transform.localPosition =TelopPos;
        }

        if (Pos <= _EndPosTarget[_offset]) {

            if (_offset == (int)MessID.ACCESS_CODE) {
                ClearMessageFlag((int)MessID.ACCESS_CODE);
            }

            if (_offset == (int)MessID.DATA_SAVE_FAILED) {
                ClearMessageFlag((int)MessID.DATA_SAVE_FAILED);
            }


            if (false == _LoopMessage[(int)MessID.ACCESS_CODE] && false ==_LoopMessage[(int)MessID.DATA_SAVE_FAILED]) {
                _Base.gameObject.SetActive(false);
                return;
            }

            // The search wraps with modulo and gives up after three full passes (15 steps). Since
            // the check above ensures one of the two telop flags is set, it normally stops on a
            // flagged ID.
            int c = 0;
            bool Search = true;
            while (Search) {
                ++_offset;
                _offset              %= _LoopMessage.Length;
                c += 1;
                if (_LoopMessage[_offset] || (c >= (_LoopMessage.Length * 3))) {
                    Search = false;
                }
            }


            _offset = SetMessage(_offset);
        }
    }

    /// <summary>
    /// Runs only while neither closing flag is set. Within 30 minutes (1800 seconds) of closing, it
    /// starts IN_CLOSE_TIME at 0 seconds and NEER_CLOSE_TIME otherwise.
    /// </summary>
    private void CloseTimeCheck()
    {
        if (_LoopMessage[(int)MessID.NEER_CLOSE_TIME] == false && _LoopMessage[(int)MessID.IN_CLOSE_TIME] == false) {
            uint time = 0;
            ApmDll.ApmSystemSetting.GetTimeToClosingTime(ref time);

            _minuts = time/60;
            if (time <= 30 * 60) {

                if (time == 0) {
                    SetMessageStart((int)MessID.IN_CLOSE_TIME);
                }
                else {
                    SetMessageStart((int)MessID.NEER_CLOSE_TIME);
                }
            }
        }
    }

    private void ParmanentMessageCheck()
    {
        uint time = 0;
        ApmDll.ApmSystemSetting.GetTimeToClosingTime(ref time);

        bool Trigger = false;
        // Trigger is raised when the Aime fault flag no longer matches the variant currently
        // shown.
        if (_LoopMessage[(int)MessID.AIME_PLAY_FAULT] != _WithAime) {
            Trigger = true;
        }
            

        if (time <= 30 * 60) {
            uint minuts = time / 60;

            // Example: with _minuts at 25, a reading of 24 refreshes the text, while another
            // reading of 25 leaves it alone.
            if (minuts < _minuts || time == 0 || Trigger) {
                _minuts	 = minuts;
                if (time == 0) {
                    SetParmMessage((int)MessID.IN_CLOSE_TIME);
                }
                else {
                    SetParmMessage((int)MessID.NEER_CLOSE_TIME);
                }
            }
        }
        else {
            // Outside the 30-minute window, both closing flags are cleared, so CloseTimeCheck can
            // start them again later.
            _LoopMessage[(int)MessID.IN_CLOSE_TIME] = false;
            _LoopMessage[(int)MessID.NEER_CLOSE_TIME] = false;
        }

        {// パーマネント表示OFF
            if(!_LoopMessage[(int)MessID.AIME_PLAY_FAULT] && !_LoopMessage[(int)MessID.IN_CLOSE_TIME] && !_LoopMessage[(int)MessID.NEER_CLOSE_TIME])
            {
                _PermanentBase.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Parks and hides the telop and clears only the two telop flags; the closing and Aime flags
    /// stay set.
    /// </summary>
    public void StopTelop()
    {
        if (_Base.activeInHierarchy) {
            var spos = _Telop.transform.localPosition;
            spos.x = _ScreenRightSide;
            _Telop.transform.localPosition = spos;
            _Base.SetActive(false);
            ClearMessageFlag((int)MessID.ACCESS_CODE);
            ClearMessageFlag((int)MessID.DATA_SAVE_FAILED);
        }
    }

    // 外部から表示モードチェンジ
    public void SetAdvatiseMode(bool z_on)
    {
        _isAdv = z_on;
    }

    public void SetAdvatiseModeFULL(bool z_on)
    {
        // Forwards the mode to the full-screen panel, which positions itself.
        _PermanentMess.SetAdvatiseMode(z_on);
    }

}
