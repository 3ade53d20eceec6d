/*
 * Drives one card-reader session as a phase machine that a caller advances by calling Execute
 * repeatedly after Run or RunAccessCode, and that reports its outcome through static getters. A
 * session checks the server, starts polling, answers reader confirmations, reads the result, and
 * then either loads the player's data through the registered director and asks a final start
 * question, or shows the access code. Every piece of state is a static field shared between
 * Execute, the DoPhase helpers and external callers. Timers, confirmation answers and window
 * requests cross that boundary through SetConfirmInput, AimeWaitTimer and the is/Get methods. The
 * session ends when AimeEnd clears _running.
 */
using System;
using ApmDll;
using Error = ApmDll.Aime.AimeErrorCategory;

namespace AimeCs
{
    class AimeProc
    {
        #region Enum
        /// <summary>
        /// States of the session machine held in _phase; Execute dispatches on it, and
        /// ConfirmDefault and notEntry act as markers rather than phases with their own handling.
        /// </summary>
        public enum MainLoopPhase
        {
            First = 0,            // 初期化
            Idle,
            DBAlive,              // DB生存確認
            CheckAimeUse,         // Aime使うか使わないかのチェック
            CheckAccessCode,      // アクセスコード表示チェック
            AccessCodeProc,       // アクセスコード表示プロセス
            Start,                // ポーリング開始
            Polling,              // ポーリング中
            Confirm,              // 確認中
            Result,               // ポーリング終了
            Cancel,               // ポーリングキャンセル指示
            Cancelling,           // ポーリングキャンセル中
            ConfirmStartCheck,    // プレイスタートの確認
            AimeUserDataLoading,  // Aimeとのデータ連携プロセス
            AimeEnd,              // 終了
            ErrorWait,            // エラーウェイト
            ConfirmDefault,
            notEntry,
        }
        #endregion

        #region Constant Private Member
        /// <summary>
        /// Phases DoPhase_Confirm jumps to on a yes or no answer; the value ConfirmDefault means
        /// "accept the reader confirmation" for yes and "cancel polling" for no, and
        /// DoPhase_Polling resets both to it.
        /// </summary>
        private static MainLoopPhase _ConfirmYes;
        private static MainLoopPhase _ConfirmNo;
        #endregion

        #region Constant Public Member
        #endregion

        #region Static Private Member
        private static bool _running = false;
        private static MainLoopPhase _phase = MainLoopPhase.First;
        private static string _OutPutString = "";
        /// <summary>
        /// Answer supplied from outside through SetConfirmInput: 1 means yes, 0 means no, and -1
        /// means no answer yet, so the confirm phases keep waiting.
        /// </summary>
        private static int _CofirmInput = -1;
        private static bool _RequestConfirmWindow = false;
        private static bool _RequestEroorWindow = false;
        private static bool _RequestMessageWindow = false;
        /// <summary>
        /// Which button a confirm window should preselect, read through GetDefaultConfirm: reader
        /// confirmations set 0, the final start question sets 1.
        /// </summary>
        private static int _DefaultConfirm = 0;
        private static uint _aimeID = 0;        // 取得したAimeのUID
        /// <summary>
        /// Session outcome read through isPlayAccept; phases raise and lower it, and DoPhase_Result
        /// and the loading phases decide its final value.
        /// </summary>
        private static bool _isPlayAccept = false;
        private static bool _isAccessCodeOutput = false;
        /// <summary>
        /// Sub-state of AccessCodeProc: 0 opens the window, 10 shows it, and any other value (1000)
        /// ends it.
        /// </summary>
        private static int _AccessCodePhase = 0;
        private static string _AccessCodeString = "";             // アクセスコード文字列
        #endregion

        #region Static Public Member
        public static bool _AccessCodeMode = false;               // メインループから呼ばれた時のフラグ
        public static bool _AccessCodeViews = false;              // アクセスコードを表示する時のフラグ
        public static int _ErrorType = 0;                         // エラータイプ
        public static int _MessageID = 0;                         // メッセージウィンドウ用
        public static int _ConfirmID = 0;                         // 確認ウィンドウメッセージ用 
        #endregion

        #region Static Private Member
        private static bool _retryOn = false;
        /// <summary>
        /// Seconds accumulated from UnityEngine.Time.deltaTime by Confirm, ConfirmStartCheck and
        /// ErrorWait; each path that enters those phases zeroes it first.
        /// </summary>
        private static float _waitTimer = 0.0f;
        /// <summary>
        /// Value _AimeTimer is reloaded to whenever polling or confirming starts again.
        /// </summary>
        private static float _AimeWaitTimerTarget = 30f;
        #endregion

        #region Static Public Member
        /// <summary>
        /// Remaining seconds for the current step; only AimeWaitTimer counts it down, so if no
        /// caller feeds it, the timeouts that test it for zero never fire.
        /// </summary>
        public static float _AimeTimer = 30f;                    // 作業の制限時間
        #endregion

        #region Static Private Member
        private static bool _ToTestMode = false;                 // 例外処理用テストモードフラグ
        private static MainLoopPhase _BeforePhase = MainLoopPhase.notEntry;
        /// <summary>
        /// Sub-state of DoUserDataLoadingProc: 0 starts the download, 1 waits for it, 500 waits on
        /// an error message, and 1000 is finished.
        /// </summary>
        private static int _DataLoadingPhase = 0;                // データ連携フェーズ
        #endregion

        #region Static Private Reference Member
        /// <summary>
        /// Must be set through RegistGameDirector before a session reaches data loading or
        /// GetUserDataString is called, or those calls dereference null.
        /// </summary>
        private static GameDirector _director = null;            // ディレクターの参照変数
        #endregion

        #region Static Public Member
        public static bool _TimeViewEnable = false;              // タイム表示
        #endregion

        #region Control Method
        /// <summary>
        /// Starts a normal session; only the mode, phase and running flag are reset, so _aimeID,
        /// _ErrorType and _ToTestMode keep their last values.
        /// </summary>
        public static void Run()
        {
            _AccessCodeMode = false;
            _phase = MainLoopPhase.First;
            _running = true;
        }

        /// <summary>
        /// Same as Run but in access-code mode, which routes Idle to CheckAccessCode, blocks the
        /// Start-button skip and ends in AccessCodeProc.
        /// </summary>
        public static void RunAccessCode()
        {
            _AccessCodeMode = true;
            _phase = MainLoopPhase.First;
            _running = true;
        }

        /// <summary>
        /// Advances the machine by at most one phase per call, after first letting the test switch
        /// override the phase; the native core is pumped at the end of every call, whatever the
        /// phase.
        /// </summary>
        public static void Execute()
        {
            // フェイズチェック
            PhaseCheck();
            
            // テスト移行処理
            if (Input.IsOnNow(Input.InputSwitch.Test))
            {
                // Phases where polling may be running or about to start go through Cancel, so the
                // reader is stopped before the session ends at AimeEnd by way of Cancelling.
                if (_phase == MainLoopPhase.First
                   || _phase == MainLoopPhase.Idle
                   || _phase == MainLoopPhase.CheckAimeUse
                   || _phase == MainLoopPhase.Start
                   || _phase == MainLoopPhase.CheckAccessCode
                   || _phase == MainLoopPhase.DBAlive
                   || _phase == MainLoopPhase.Polling
                   || _phase == MainLoopPhase.Confirm
                   || _phase == MainLoopPhase.Result
                    )
                {
                    _ToTestMode = true;
                    _aimeID = 0;
                    _isPlayAccept = false;
                    _phase = MainLoopPhase.Cancel;
                }
                else if (_phase == MainLoopPhase.AccessCodeProc
                        || _phase == MainLoopPhase.ConfirmStartCheck
                        || _phase == MainLoopPhase.AimeUserDataLoading
                        )
                {
                    // Phases past polling need no reader cancel, so any message window is closed
                    // and the session ends directly.
                    _ToTestMode = true;
                    _aimeID = 0;
                    _isPlayAccept = false;
                    RequestMessageWindow(false);
                    _AccessCodePhase = 0;
                    _phase = MainLoopPhase.AimeEnd;
                }
                else if (_phase != MainLoopPhase.Cancel
                        && _phase != MainLoopPhase.Cancelling
                        && _phase != MainLoopPhase.AimeEnd
                        )
                {
                    // エラーウェイト中
                    _ToTestMode = true;
                    // Remaining phases (ErrorWait, ConfirmDefault, notEntry) end the same way;
                    // Cancel, Cancelling and AimeEnd are excluded so that a cancel already in
                    // progress finishes first.
                    _aimeID = 0;
                    _isPlayAccept = false;
                    RequestMessageWindow(false);
                    _AccessCodePhase = 0;
                    _phase = MainLoopPhase.AimeEnd;
                }
            }

            string s = "";
            switch (_phase)
            {
                case MainLoopPhase.First:
                    s += "--------------------\n";
                    s += "Press [D] key to check DB alive status.\n";
                    s += "Press [S] key to start polling.\n";
                    s += "Press [C] key to cancel polling.\n";
                    s += "Press [Esc] key to exit.\n";
                    s += "--------------------\n";
                    _RequestConfirmWindow = false;
                    _RequestEroorWindow = false;
                    RequestMessageWindow(false);
                    _retryOn = false;
                    _phase = MainLoopPhase.Idle;
                    break;
                case MainLoopPhase.Idle:
                    // A dead server sets _isPlayAccept true before ending, so the caller can still
                    // let the game start without card data.
                    if( isAimeSarverIsLive() )
                    {
                        _isPlayAccept = false;
                        if (_AccessCodeMode)
                        {
                            _phase = MainLoopPhase.CheckAccessCode;
                        }
                        else
                        {
                            _phase = MainLoopPhase.CheckAimeUse;
                        }
                    }
                    else
                    {
                        // サーバーエラー時の対応（自力）
                        _isPlayAccept = true;
                        _phase = MainLoopPhase.AimeEnd;
                    }

                    break;
                case MainLoopPhase.CheckAimeUse:
                    // Aime使うか　データで回答しろウィンドウ
                    _OutPutString = "Aime対応カードまたは、おサイフケータイに対応した携帯電話をカードリーダーにかざしてください。\r" +
                                    "スタートボタンを押すとAimeを使用せずにゲームを始めます。";
                    _MessageID = 0;
                    _isAccessCodeOutput = false;

                    // タイプ分岐(再取得の場合エラーが立っている)
                    if (_ErrorType == 1) _MessageID = 6;
                    // _ErrorType is 1 only after a Warning result or a failed confirmation; for
                    // example, a Warning with no UID returns to First, then Idle, and the next
                    // prompt here uses message 6 instead of 0; clearing it to -1 shows the retry
                    // text only once.
                    _ErrorType = -1;

                    _phase = MainLoopPhase.Start;
                    break;
                case MainLoopPhase.CheckAccessCode:
                    // アクセスコードが表示されます　表示するチェックウィンドウ
                    _OutPutString = "Aime対応カードまたは、おサイフケータイに対応した携帯電話をカードリーダーにかざしてください。\r"+
                                    "スタートボタンを押すとキャンセルします。";
                    _MessageID = 1;
                    _isAccessCodeOutput = true;
                    _AccessCodePhase = 0;

                    // タイプ分岐(再取得の場合エラーが立っている)
                    if (_ErrorType == 1) _MessageID = 5;
                    _ErrorType = -1;
                    _phase = MainLoopPhase.Start;
                    break;

                // AccessCodeProc returns false once its sub-state reaches 1000, so the session
                // ends a call after the window is closed.
                case MainLoopPhase.AccessCodeProc:
                    // アクセスコード表示
                    if (AccessCodeProc() == false)
                    {
                        _phase = MainLoopPhase.AimeEnd;
                    }
                    break; 
                    

                case MainLoopPhase.DBAlive:
                    s += "Aime DB : ";
                    s += Aime.IsDBAlive() ? "Alive" : "Dead";
                    s += "\n";
                    _phase = MainLoopPhase.First;
                    break;

                // A successful start opens the message window and reloads the timer; a failed
                // start returns to First, which rechecks the server and retries.
                case MainLoopPhase.Start:
                    s += "Start polling.\n";
                    if (Aime.Start())
                    {
                        RequestMessageWindow(true);
                        _phase = MainLoopPhase.Polling;
                        _AimeTimer = _AimeWaitTimerTarget;
                    }
                    else
                    {
                        s += "ERROR: Cannot start polling.";
                        s += "\n";
                        _phase = MainLoopPhase.First;
                    }
                    break;

                case MainLoopPhase.Polling:
                    DoPhase_Polling();
                    break;

                case MainLoopPhase.Confirm:
                    DoPhase_Confirm();
                    break;
                    
                case MainLoopPhase.Result:
                    DoPhase_Result();
                    break;

                // If Aime.Cancel fails, polling resumes with a fresh timer, so the next timeout or
                // button press tries the cancel again.
                case MainLoopPhase.Cancel:
                    s += "Start cancelling.\n";
                    if (Aime.Cancel())
                    {
                        _phase = MainLoopPhase.Cancelling;
                    }
                    else
                    {
                        s += "ERROR: Cannot start cancelling.\n";
                        _phase = MainLoopPhase.Polling;
                        _AimeTimer = _AimeWaitTimerTarget;
                    }
                    break;

                // The reader is polled until it is no longer busy; the second assignment to _phase
                // replaces First, so a finished cancel ends the session unless _retryOn requests a
                // restart.
                case MainLoopPhase.Cancelling:
                    if (!Aime.IsBusy())
                    {
                        s += "Cancelled.\n";
                        _phase = MainLoopPhase.First;
                        _phase = MainLoopPhase.AimeEnd;

                        // リトライがオンなら初期化フェイズにする
                        if (_retryOn)
                        {
                            _retryOn = false;
                            _phase = MainLoopPhase.First;
                        }
                    }
                    break;

                case MainLoopPhase.ConfirmStartCheck:
                    DoConfirmStartCheck();
                    break;

                // Window requests are cleared here; the phase stays AimeEnd, so later Execute
                // calls repeat this step until Run or RunAccessCode restarts the machine.
                case MainLoopPhase.AimeEnd:
                    _RequestConfirmWindow = false;
                    _RequestEroorWindow = false;
                    RequestMessageWindow(false);
                    _running = false;
                    break;

                case MainLoopPhase.AimeUserDataLoading:
                    DoUserDataLoadingProc();
                    break;

                // Ends on the Start button or after 30 seconds of accumulated deltaTime, then
                // cancels polling with no card and no play permission.
                case MainLoopPhase.ErrorWait:
                    // エラー時のウェイトと終了
                    _waitTimer += UnityEngine.Time.deltaTime;
                    if (Input.IsOnNow(Input.InputSwitch.Start)
                        || _waitTimer >= 30.0f
                        )
                    {
                        _waitTimer = 0f;
                        _aimeID = 0;
                        _isPlayAccept = false;
                        _RequestConfirmWindow = false;
                        _RequestEroorWindow = false;
                        RequestMessageWindow(false);
                        _phase = MainLoopPhase.Cancel;
                    }
                    break;

            }

            // Called after every phase step so that the native library processes the requests made
            // during this call.
            ApmDllCore.Execute();
        }

        #endregion

        #region Private
        /// <summary>
        /// Runs while the reader is busy; it turns a pending reader confirmation into a confirm
        /// window, handles the exit inputs, or moves to Result once the reader stops being busy.
        /// </summary>
        static void DoPhase_Polling()
        {
            string s = "";
            if (Aime.IsBusy())
            {
                if (Aime.HasConfirm())
                {
                    s += "[Confirm]\n";
                    _OutPutString = "";
                    switch (Aime.GetConfirm())
                    {

                        // Both known confirmation types only fill the window text and IDs; all
                        // transition state is set after the switch.
                        case Aime.AimeConfirm.FeliCaDB:
                            _OutPutString = "携帯電話利用上の注意\r \r";
                            _OutPutString += "電話機のトラブル\r";
                            _OutPutString += "・紛失、故障などのトラブルによるデータ破損については、一切の責任を負いかねます。\r";
                            _OutPutString += "・電話機の状態により、カードリーダーが認識しない場合があります。\r \r";
                            _OutPutString += "個人情報\r・プレイデータの管理には、電話機に内蔵されたICチップの製造番号のみを利用します";

                            _ConfirmID = 0;
                            _DefaultConfirm = 0;
                            _RequestConfirmWindow = true;
                            _RequestEroorWindow = false;
                            break;

                        case Aime.AimeConfirm.AimeDB:
                            _OutPutString = "このAime情報をサーバーに登録しますか？";

                            _ConfirmID = 1;
                            _DefaultConfirm = 0;
                            _RequestConfirmWindow = true;
                            _RequestEroorWindow = false;
                            break;

                        // Returns before any transition, so _phase stays Polling and the same
                        // confirmation is examined again on the next call.
                        default:
                            _OutPutString = "エラーが発生しました。";
                            _RequestEroorWindow = true;
                            _ErrorType = 0;
                            return;
                    }
                    s += "[y/n]> ";

                    // Clears any earlier answer and restarts both the 30-second confirm clock and
                    // the step timer before the phase changes to Confirm.
                    _CofirmInput = -1;
                    _ConfirmYes = MainLoopPhase.ConfirmDefault;
                    _ConfirmNo = MainLoopPhase.ConfirmDefault;
                    _isPlayAccept = false;
                    _waitTimer = 0.0f;
                    _AimeTimer = _AimeWaitTimerTarget;
                    _phase = MainLoopPhase.Confirm;

                    // エラー制御 ロードテスター用
                    if (_RequestEroorWindow)
                    {
                        SoundManager.Instance.PlaySeForce("AIME_ER");
                        _phase = MainLoopPhase.First;
                        _ErrorType = 1;        // Aime通信エラー 
                    }
                }

                // ループ抜け命令
                if (_phase == MainLoopPhase.Polling)
                { 
                    // Pressing Start skips the card: _isPlayAccept is set true and polling is
                    // cancelled, and Cancelling then ends the session with play allowed but
                    // _aimeID still 0.
                    if (Input.IsOnNow(Input.InputSwitch.Start))
                    {
                        // アクセスコード出力モードの場合はスタートボタンでスルー出来ない
                        if (!_AccessCodeMode)
                        {
                            UIsound.SE_Exact();
                            _aimeID = 0;
                            _isPlayAccept = true;
                            _phase = MainLoopPhase.Cancel; 
                        }
                    }
                    // タイムオーバーもしくは　○任意のキーか
                    if (_AimeTimer <= 0 || Input.IsOnNow(Input.InputSwitch.Push02))
                    {
                        // This test runs after the Start test in the same call, so a timeout or
                        // Push02 press overrides a Start press and leaves _isPlayAccept false.
                        _aimeID = 0;
                        _isPlayAccept = false;
                        _phase = MainLoopPhase.Cancel;
                    }
                }
            }
            else
            {
                // Play is allowed by default when polling finishes; DoPhase_Result lowers the flag
                // for Warning and Fatal errors.
                _isPlayAccept = true;
                _phase = MainLoopPhase.Result;
            }
        }

        /// <summary>
        /// Waits for a yes or no from SetConfirmInput; once 30 seconds pass, the answer is forced
        /// to 0, so an unanswered confirmation counts as "no" and cancels polling.
        /// </summary>
        static void DoPhase_Confirm()
        {
            string s = "";

            // 確認中の制限時間
            _waitTimer += UnityEngine.Time.deltaTime;
            if (_waitTimer >= 30.0f) _CofirmInput = 0;

            if (_CofirmInput == 1)
            {
                s += " -> Yes\n";
                // Polling resumes even if AcceptConfirm fails, and the timer is reloaded so the
                // reader gets a full period again.
                if ( _ConfirmYes == MainLoopPhase.ConfirmDefault )
                {
                    if (!Aime.AcceptConfirm())
                    {
                        s += "ERROR: Cannot accept confirm.\n";
                    }
                    _phase = MainLoopPhase.Polling;
                    _AimeTimer = _AimeWaitTimerTarget;
                    return;
                }
                _phase = _ConfirmYes;
                return;
            }
            else if (_CofirmInput == 0)
            {
                s += " -> No\n";
                // A "no" answer stops the reader through Cancel and Cancelling, which ends the
                // session with _isPlayAccept left false by DoPhase_Polling.
                if (_ConfirmNo == MainLoopPhase.ConfirmDefault)
                {
                    _phase = MainLoopPhase.Cancel;
                    return;
                }
                _phase = _ConfirmNo;
                return;
            }

            // リトライ命令
            if (Input.IsOnNow(Input.InputSwitch.Start))
            {
                _phase = MainLoopPhase.Cancel;
            }
        }
        /// <summary>
        /// Handles the final start question opened by CallUseAimeWindow; unlike DoPhase_Confirm, a
        /// timeout here forces a "yes" answer.
        /// </summary>
        static void DoConfirmStartCheck()
        {
            _waitTimer += UnityEngine.Time.deltaTime;
            // After 30 seconds the answer becomes 1, so an idle player is treated as accepting and
            // _isPlayAccept ends true.
            if (_waitTimer >= 30.0f) _CofirmInput = 1;

            if (_CofirmInput == 1)
            {
                _isPlayAccept = true;
                _phase = MainLoopPhase.AimeEnd;
                return;
            }
            else if (_CofirmInput == 0)
            { 
                _isPlayAccept = false;
                _phase = MainLoopPhase.AimeEnd;
                return;
            }

            // リトライ命令
            if (Input.IsOnNow(Input.InputSwitch.Start))
            {
                _isPlayAccept = true;
                _phase = MainLoopPhase.AimeEnd;
            }
        }
        /// <summary>
        /// Turns the finished poll into the next phase; error handling sets _isPlayAccept and
        /// _ErrorType, the result fills _aimeID and _AccessCodeString, and the mode decides between
        /// data loading, the access-code display, a restart or the end.
        /// </summary>
        static void DoPhase_Result()
        {
            string s = "";
            bool errorOn = false;

            if (Aime.HasError())
            {
                Error error = Aime.GetErrorCategory();
                s += "[Error]\n";
                s += "Category    : ";
                switch (error)
                {
                    case Aime.AimeErrorCategory.None:
                        s += "None";
                        break;
                    case Aime.AimeErrorCategory.Warning:
                        s += "Warning";
                        break;
                    case Aime.AimeErrorCategory.Network:
                        s += "Network";
                        break;
                    case Aime.AimeErrorCategory.Fatal:
                        s += "Fatal";
                        break;
                    case Aime.AimeErrorCategory.Unknown:
                        s += "Unknown";
                        break;
                }
                s += "\n";

                // Only Warning sets errorOn, which in access-code mode restarts from First; None
                // and Unknown change nothing here, so _isPlayAccept keeps its true value from
                // polling.
                switch (error)
                {
                    case Error.Warning:
                        // エラー報告の上リトライする
                        errorOn = true;
                        _isPlayAccept = false;
                        SoundManager.Instance.PlaySeForce("AIME_ER");
                        _ErrorType = 1;

                        break;

                    case Error.Network:
                        Aime.SetLedError();
                        // ネットワーク障害なので、結果次第でプレイ出来るか出来ないか決める そうしないとサーバー障害時にゲームプレイ出来ない
                        _isPlayAccept = true;

                        // エラー画面を表示する　かつ　ウェイト
                        SoundManager.Instance.PlaySeForce("AIME_ER");
                        // ロードテスター用（計測を見えなくしてる）
                        _RequestEroorWindow = true;

                        // Because Network leaves _isPlayAccept true, a normal-mode session still
                        // goes on to AimeUserDataLoading even when no UID was read.
                        _ErrorType = 0;      // Aime通信エラー
                        break;


                    case Aime.AimeErrorCategory.Fatal:
                        // With no UID and play refused, the phase falls back to First below and
                        // the prompt restarts, with _ErrorType 0 selecting the normal message.
                        _isPlayAccept = false;

                        // エラー画面を表示する　かつ　ウェイト
                        SoundManager.Instance.PlaySeForce("AIME_ER");
                        // ロードテスター用（計測を見えなくしてる）
                        _RequestEroorWindow = true;

                        _ErrorType = 0;      // Aime通信エラー
                        break;
                }
            }
            else
            {
                Aime.SetLedSuccess();
            }

            if (Aime.HasResult())
            {
                s += "[Result]\n";
                s += "Reader : ";
                s += (Aime.IsReaderDetected()) ? "Detected" : "Not detected";
                s += "\n";
                s += "Mobile : ";
                s += (Aime.IsMobile()) ? "Yes" : "No";
                s += "\n";

                Aime.AccessCode accessCode = new Aime.AccessCode();
                if (Aime.GetAccessCode(ref accessCode))
                {
                    s += "Access code : ";
                    s += accessCode.ValuesStr();
                    s += "\n";
                    s += "Access code BCD : ";
                    s += BitConverter.ToString(accessCode.Values());
                    s += "\n";


                    // 0～4
                    string TmpS = "";
                    // Reads ten bytes as five pairs, each shown as four lowercase hex digits:
                    // bytes 01 23 45 67 89 ab cd ef 01 23 become "0123 4567 89ab cdef 0123";
                    // Values() must hold at least ten bytes.
                    for (int i = 0; i < 5; i++)
                    {
                        TmpS += accessCode.Values()[i * 2].ToString("x2");      // 16進⇒2桁格納
                        TmpS += accessCode.Values()[i * 2 + 1].ToString("x2");
                        if(i < 4) TmpS += " ";
                    }                   

                    _AccessCodeString = TmpS;
                }

                uint uid = 0;
                if (Aime.GetAimeId(ref uid))
                {
                    s += "Aime UID : ";
                    s += uid;
                    s += "\n";
                    if (!Aime.SendLog(uid, Aime.AimeLogStatus.Begin, 1))
                    {
                        s += "SendLog error\n";
                    }

                    _aimeID = uid;
                }
            }
            // First is the fallback, so without a UID or play permission, and outside access-code
            // mode, the session starts over.
            _phase = MainLoopPhase.First;

            // In normal mode any UID or play permission leads to data loading; the AimeEnd
            // assignment only takes effect in access-code mode, and the block below replaces it
            // there.
            if (_aimeID != 0 || _isPlayAccept)
            {
                _phase = MainLoopPhase.AimeEnd;

                // アクセスコード出ない場合にはAime使用はいはいxxウィンドウ出力
                if (_isAccessCodeOutput == false)
                {
                    SoundManager.Instance.PlaySeForce("AIME_SC");
                    _DataLoadingPhase = 0;
                    _phase = MainLoopPhase.AimeUserDataLoading;
                }
                
            }

            // Access-code mode never grants play: the code is shown only when a UID was read, and
            // a Warning restarts the prompt instead.
            if (_isAccessCodeOutput)
            {
                _isPlayAccept = false;

                _AccessCodePhase = 0;

                _phase = MainLoopPhase.AccessCodeProc;

                // 通信エラーの場合はフェイズを戻す
                if (errorOn)
                {
                    _phase = MainLoopPhase.First;
                    return;
                }

                // UID情報がなければ終了
                if (_aimeID == 0)
                {
                    _phase = MainLoopPhase.AimeEnd;
                }
            }
        }

        /// <summary>
        /// Runs one step of the access-code display and returns false when the display is finished,
        /// which Execute treats as the end of the session.
        /// </summary>
        static bool AccessCodeProc()
        {
            bool ret = true;

            switch (_AccessCodePhase)
            {
                case 0:
                    // アクセスコードウィンドウ表示
                    _AccessCodeViews = false;
                    // Sets the fixed 30 seconds directly rather than _AimeWaitTimerTarget, and
                    // message 2 selects the access-code window.
                    _AimeTimer = 30f;
                    _AccessCodePhase = 10;
                    SoundManager.Instance.PlaySeForce("AIME_AC");
                    RequestMessageWindow(true);
                    _MessageID = 2;
                    break;

                case 10:
                    // アクセスコードウィンドウ表示中
                    if ((Input.IsOn(Input.InputSwitch.Push01) || InputEX.GetButton("Submit"))
                        && _AimeTimer > 0)
                    {
                        // The code is visible only while Push01 or Submit is held and time
                        // remains, so releasing the button hides it again on the next call.
                        _AccessCodeViews = true;
                    }
                    else
                    {
                        // Cancel or a timeout closes the window and moves to 1000; this call still
                        // returns true, and the next call reaches the default branch and returns
                        // false.
                        _AccessCodeViews = false;

                        if (InputEX.GetButtonDown("Cancel")
                            || _AimeTimer <= 0
                            )
                        {
                            UIsound.SE_Cancel();
                            RequestMessageWindow(false);
                            _AccessCodePhase = 1000;
                        }

                    }
                    break;

                // Any sub-state other than 0 or 10 (normally 1000) clears the window text and
                // reports the display finished.
                default:
                    _OutPutString = "";
                    ret = false;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Opens the final start question with "yes" preselected and fresh timers; it changes
        /// _phase itself, so the caller only has to mark its own sub-state as done.
        /// </summary>
        private static void CallUseAimeWindow()
        {
            // データ通信へ回答しろ
            _ConfirmID = 2;
            _DefaultConfirm = 1;
            _RequestConfirmWindow = true;

            _CofirmInput = -1;
            _waitTimer = 0.0f;
            _AimeTimer = _AimeWaitTimerTarget;
            _phase = MainLoopPhase.ConfirmStartCheck;
        }


        /// <summary>
        /// (Abaas)データ検索接続 ループ用
        /// </summary>
        private static bool DoUserDataLoadingProc()
        { 
            // The return value is true for sub-states 0, 1 and 500 and false otherwise; Execute
            // does not read it, and only the phase and sub-state changes made here matter.
            bool ret = false;

            switch (_DataLoadingPhase)
            {
                case 0:
                    // (Abaas)アバースにアクセス
                    _director.APM_AbaasDataDownLoad(false);
                    _DataLoadingPhase++;
                    ret = true;
                    break;

                case 1:
                    // Abaas終了待ち
                    if (!_director.APM_AbaasWorking())
                    {
                        // マルチログイン時
                        if (_director.isAPM_MultiLogin())
                        {                   
                            // マルチログイン
                            _AimeTimer = 30f;
                            _MessageID = 7;
                            RequestMessageWindow(true);
                            _DataLoadingPhase = 500;
                        }
                        // ロードエラー時
                        else if(_director.isAPM_LoadError() || !_director.isAPM_PlayerDataComlete())
                        {
                            // A load error or incomplete player data clears the controller's
                            // completion flag and shows message 8 before waiting in sub-state 500.
                            APMController._UserLoadComplated = false;
                            _AimeTimer = 30f;
                            _MessageID = 8;
                            RequestMessageWindow(true);
                            _DataLoadingPhase = 500;                        
                        }
                        // 再同期検証時　常に再検索する
                        else if (_director.isAPM_OnlineCheck())
                        {
                            _AimeTimer = 30f;
                            _MessageID = 7;
                            RequestMessageWindow(true);
                            _DataLoadingPhase = 500;
                        }
                        else
                        {
                            // 完走時
                            APMController._UserLoadComplated = true;
                            // (Abaas)アバースにアップされたデータをコピー
                            _director.APM_UserDataOverride();

                            // Aime使用はい/いいえチェック
                            CallUseAimeWindow();
                            // 1000 matches no case, so later calls do nothing while
                            // ConfirmStartCheck, set by CallUseAimeWindow, takes over.
                            _DataLoadingPhase = 1000;
                        }                       
                    }
                    ret = true;
                    break;

                // Waits until Cancel is pressed or _AimeTimer reaches 0, then discards the
                // downloaded data, clears the UID and ends the session without play permission.
                case 500:
                    // DL中にマルチゲーム発覚した等のエラー処理
                    if (InputEX.GetButtonDown("Cancel")
                        || _AimeTimer <= 0
                        )
                    {
                        UIsound.SE_Cancel();
                        RequestMessageWindow(false);
                        _director.APM_UserDataReset();
                        _director.APM_AbbasStartFlagReserReset();
                        _aimeID = 0;
                        _DataLoadingPhase = 1000;
                        _isPlayAccept = false;
                        _phase = MainLoopPhase.AimeEnd;
                    }
                    ret = true;
                    break;
            }

            return ret;
        }
        #endregion

        #region Output
        public static bool isRunning()
        {
            return _running;
        }

        public static bool isAimeSarverIsLive()
        {
            return Aime.IsDBAlive();
        }

        public static string GetCofirmMessage()
        {
            return _OutPutString;
        }

        /// <summary>
        /// Expects 1 for yes or 0 for no; any other value leaves the confirm phases waiting, like
        /// -1.
        /// </summary>
        public static void SetConfirmInput( int z_yn )
        {
            _CofirmInput = z_yn;
        }

        public static bool isRequestConfirmWindow()
        { 
            return _RequestConfirmWindow;
        }

        public static bool isRequestMessageWindow()
        {
            return _RequestMessageWindow;
        }

        public static int GetDefaultConfirm()
        {
            return _DefaultConfirm;
        }

        public static bool isPlayAccept()
        {
            return _isPlayAccept;
        }

        public static string GetAccessCodeString()
        {
            return _AccessCodeString;
        }

        public static bool isAccessCodeView()
        {
            return _AccessCodeViews;
        }

        public static int GetConfirmMessageID()
        {
            return _ConfirmID;
        }

        public static int GetMessageID()
        {
            return _MessageID;
        }

        // リセット時に削除してしまうと問題があるので個別処理への変更を促す
        public static uint GetAimeID()
        {
            return _aimeID;
        }

        public static void ResetAimeID()
        {
            _aimeID = 0;
        }

        /// <summary>
        /// Subtracts elapsed time and clamps the result at zero, e.g. 0.01 minus 0.016 gives 0, so
        /// timeout tests using &lt;= 0 trigger once time runs out.
        /// </summary>
        public static void AimeWaitTimer(float z_time)
        {
            _AimeTimer -= z_time;
            if (_AimeTimer <= 0) _AimeTimer = 0;
        }

        public static float GetAimeTimer()
        { 
            return _AimeTimer;
        }

        public static MainLoopPhase GetAimePhase()
        {
            return _phase;
        }

        public static bool isTestMode()
        { 
            return _ToTestMode;
        }

        private static void RequestMessageWindow( bool z_on )
        {
            _RequestMessageWindow = z_on;
        }

        /// <summary>
        /// Stores the phase seen at the start of each Execute call in _BeforePhase before the test
        /// switch or the phase handlers change _phase.
        /// </summary>
        private static void PhaseCheck()
        {
            if ( _phase != _BeforePhase )
            {
                _BeforePhase = _phase;
            }
        }
        #endregion

        #region Outer Input
        // 参照インポート
        public static void RegistGameDirector( GameDirector z_director )
        {
            // Required before data loading or GetUserDataString, which both call the director
            // without a null check.
            _director = z_director;
        }
        #endregion

        #region Outer Output
        // 現プレイヤーの状態出力
        public static string GetUserDataString()
        {
            // Builds a two-line summary of the director's current user, separated by "\r\n".
            string ret = "";
            string z_name = _director.GetNowUserName();
            string z_ReachStage = _director.GetNowUserReachStageString();

            // Only when both the name and the stage are empty is the no-data message returned; a
            // name with no stage shows the stage as "1-1".
            if (z_ReachStage == "" && z_name == "")
            {
                ret = "進行中のデータはありません";
            }
            else
            {
                ret += "プレイヤー名：";
                ret += z_name;
                ret += "\r\n";
                ret += "到達ステージ：";

                if (z_ReachStage == "")
                {
                    ret += "1-1";
                }
                else
                {
                    ret += z_ReachStage;
                }
            }

            return ret;
        }

        #endregion
    }
}
