/*
 * Runs a play-session state machine on top of the APM library. Each Execute call pumps the
 * library, refreshes the fixed-title setting, checks for end conditions and then runs the handler
 * for the current phase. ChangePhase only records a pending phase, and ExecutePhase applies it
 * before calling the handler, so each handler sees phaseFirst true on its first call only. Public
 * methods let the host request begin, continue, end and advertise transitions, and poll one-shot
 * or end-cause flags. A static coin hook, registered through SetCoinSECall, forwards credit sounds
 * to the controller.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ApmDll;

namespace ApmDemoPlayCs
{
    /// <summary>
    /// Owns the phase, the pending phase, the session's user ID and credit costs; the host must
    /// call Execute once per frame for any request to take effect.
    /// </summary>
    class App
    {
        /// <summary>
        /// Normal path: DaemonWait, IdleAdvertise (IdleTestMode in boot test mode), AimeLoginWait
        /// or PlayBeginWait, PlayBegin, IdleGame, then PlayContinue or PlayEnd. CheckEnd can send a
        /// phase other than End or EndIdle to EndIdle, and only CallEndOK moves EndIdle to End.
        /// </summary>
        public enum Phase
        {
            /// <summary>
            /// APMの起動待ち
            /// </summary>
            DaemonWait,
            /// <summary>
            /// 待機中とゲーム開始時のハンドリング
            /// </summary>
            IdleAdvertise,
            /// <summary>
            /// AIME連携処理（あり・なし）
            /// </summary>
            PlayBeginWait,
            /// <summary>
            /// ゲーム開始
            /// </summary>
            PlayBegin,
            /// <summary>
            /// AIME連携処理（コンティニュー時）
            /// </summary>
            AimeLoginWait,
            /// <summary>
            /// AIME連携処理（システム確認）: nothing enters it yet, so it has no handler
            /// </summary>
            AimeSystemCheck,
            /// <summary>
            /// ゲームコンティニュー
            /// </summary>
            PlayContinue,
            /// <summary>
            /// ゲーム終了
            /// </summary>
            PlayEnd,
            /// <summary>
            /// ゲーム中と終了時のハンドリング
            /// </summary>
            IdleGame,
            /// <summary>
            /// テストモードの起動待ち
            /// </summary>
            IdleTestMode,

            /// <summary>
            /// 終了
            /// </summary>
            End,  //----Unity----

            //終了時に一定数の待機(Unityはキャビネットに合わせる)
            EndIdle,
        };

        /// <summary>
        /// Phase whose handler runs this frame; changed only inside ExecutePhase.
        /// </summary>
        Phase phase;            //　現在のフェーズ
        /// <summary>
        /// Requested phase; when it differs from phase, ExecutePhase switches at the start of its
        /// next call.
        /// </summary>
        Phase nextPhase;        //　次のフェーズ
        /// <summary>
        /// True only for the first handler call after a switch, and for the very first call after
        /// construction.
        /// </summary>
        bool phaseFirst;        //　フェーズ初回？

        string keyStr;          //　キー入力
        /// <summary>
        /// Console cursor position captured on entry to the daemon-wait and advertise phases;
        /// DoPhaseIdleAdvertise moves the cursor back to it every frame.
        /// </summary>
        int coordX, coordY;     //　カーソル座標(表示場所指示)
        /// <summary>
        /// Refreshed each Execute from the system setting; while true, HOME in IdleAdvertise does
        /// not end the app.
        /// </summary>
        bool fixedTitle;        //　タイトルフラグ

        private delegate void Func();
        /// <summary>
        /// Maps each phase to its handler; phases without an entry, such as End and
        /// AimeSystemCheck, run no handler.
        /// </summary>
        private Dictionary<Phase, Func> makePhaseFuncMap = new Dictionary<Phase, Func>();
        /// <summary>
        /// Aime ID for the current session; cleared to 0 on entering advertise, on Aime login and
        /// on a no-Aime start.
        /// </summary>
        public uint _UserID = 0;
        /// <summary>
        /// Cleared when DoContinue requests a continue and set only after ContinuePlay succeeds;
        /// read through isContinue.
        /// </summary>
        bool _continueOK = false;
        /// <summary>
        /// Set when a request differs from the current phase, and cleared only by the host through
        /// isUpdatingPhase or resetUpdateFlag.
        /// </summary>
        private bool _updatingPhase = false;

        /// <summary>
        /// In boot test mode the error and test flags are recomputed every frame, while the
        /// end-request flag stays true once set.
        /// </summary>
        private bool _isCallTestmode = false;
        private bool _isError = false;
        private bool _isEndRequest = false;

        /// <summary>
        /// Credit amounts checked and charged for starting a game and for continuing one.
        /// </summary>
        public UInt64 _GameCost = 1;
        public UInt64 _ContinueCost = 1;
        /// <summary>
        /// Set by CallNoAimePlayBeginWait so PlayBeginWait does not require Aime acceptance; every
        /// IdleAdvertise frame clears it again.
        /// </summary>
        private bool _DirectStart = false;

        /// <summary>
        /// Kind code written into every accounting begin and end record.
        /// </summary>
        private UInt32 _AccountCode = 0x77U;
        /// <summary>
        /// Static because CoinInHook is static; stays null until SetCoinSECall stores the
        /// controller.
        /// </summary>
        private static APMController _appControler = null;

        /// <summary>
        /// Starts in DaemonWait with phaseFirst true, so the first Execute runs the system-info
        /// dump.
        /// </summary>
        public App()
        {
            phase = Phase.DaemonWait;
            nextPhase = Phase.DaemonWait;
            phaseFirst = true;

            coordX = 0;
            coordY = 0;
            fixedTitle = false;

            makePhaseFuncMap.Add(Phase.DaemonWait, DoPhaseDaemonWait);
            makePhaseFuncMap.Add(Phase.IdleAdvertise, DoPhaseIdleAdvertise);
            makePhaseFuncMap.Add(Phase.PlayBeginWait, DoPhasePlayBeginWait);
            makePhaseFuncMap.Add(Phase.PlayBegin, DoPhasePlayBegin);
            makePhaseFuncMap.Add(Phase.PlayContinue, DoPhasePlayContinue);
            makePhaseFuncMap.Add(Phase.PlayEnd, DoPhasePlayEnd);
            makePhaseFuncMap.Add(Phase.IdleGame, DoPhaseIdleGame);
            makePhaseFuncMap.Add(Phase.AimeLoginWait, DoPhaseAimeLoginWait);
            makePhaseFuncMap.Add(Phase.IdleTestMode, DoPhaseTestMode);        //　テストモード開始30120314
            makePhaseFuncMap.Add(Phase.EndIdle, DoPhaseEndIdle);

        }

        /// <summary>
        /// Returns the applied phase; a pending request is not visible here until the next Execute.
        /// </summary>
        public Phase GetPhase()
        {
            return phase;
        }

        /// <summary>
        /// APされて待機中
        /// </summary>
        /// <returns></returns>
        public bool IsRunning()
        {
            // Becomes false only once ExecutePhase has applied End; the host loop stops on it.
            return (phase != Phase.End);
        }

        /// <summary>
        /// 毎フレームの宣言として常時呼ぶ
        /// </summary>
        /// <param></param>
        public void Execute()
        {
            // After End, the library is no longer pumped and no phase logic runs.
            if (false == IsRunning())
            {
                return;
            }

            // The library is pumped before any query. CheckEnd then runs before ExecutePhase, so
            // an end queued in the same frame is applied at once and the old phase's handler is
            // skipped for that frame.
            ApmDll.ApmDllCore.Execute();

            //　タイトルを固定するか
            bool fixTitle = false;
            // Read before CheckEnd, which uses fixedTitle to decide whether HOME may end the app.
            ApmSystemSetting.GetFixedTitle(ref fixTitle);
            fixedTitle = fixTitle;

            //　ゲーム終了確認
            CheckEnd();

            //　フェーズ実施
            ExecutePhase();
        }


        /// <summary>
        /// フェーズ切り換え要求
        /// この関数は適切な時に呼はれるだけで、切換の実施は各フェーズの宣言で実施する
        /// </summary>
        /// <param name="phase"></param>
        public void ChangePhase(Phase phase)
        {
            // Only records the request, so the last call before the next Execute wins. Requesting
            // the current phase cancels any pending change and leaves _updatingPhase as it is.
            nextPhase = phase;
            if (this.phase != phase)
            {
                UnityEngine.Debug.Log("Call Phase = " + phase);
                _updatingPhase = true;
            }
        }

        /// <summary>
        /// ゲーム終了要求確認
        /// </summary>
        private void CheckEnd()
        {
            // In boot test mode this only records causes for the host to poll; it never changes
            // phase or calls ExitGame.
            if (true == APMbootProc._isTestMode)
            {
                _isError = false;
                _isCallTestmode = false;
                if (true == Error.IsOccurred())
                {
                    _isError = true;
                }
                if (true == Input.IsOnNow(Input.InputSwitch.Test))
                {
                    _isCallTestmode = true;
                }
                if (true == ApmDllCore.IsExitNeeded())
                {
                    _isEndRequest = true;
                }
                return;
            }
            else
            {
                // Once ending has begun, no further checks run, so ExitGame is called once per
                // trip to EndIdle.
                if (Phase.EndIdle == phase)
                {
                    return;
                }
                else if (Phase.End == phase)
                {
                    return;
                }

                // Built only for the log line; the first matching cause in the chain below wins.
                string endAction = "";

                // Priority is error, then test switch or Aime test mode, then library exit
                // request, then HOME. The last two are honored only in IdleAdvertise, so they
                // cannot interrupt a game.
                if (Error.IsOccurred())
                {
                    endAction += "Error is Occurred  ||";
                }
                else if (Input.IsOnNow(Input.InputSwitch.Test) || AimeCs.AimeProc.isTestMode())
                {
                    endAction += "TEST Button hit  ||";
                }
                else if (phase == Phase.IdleAdvertise && ApmDllCore.IsExitNeeded())
                {
                    endAction += "isExitNeeded is true  ||";
                }
                else if (phase == Phase.IdleAdvertise && Input.IsOnNow(Input.InputSwitch.Home) && (!fixedTitle))
                {
                    endAction += "HOME Button hit  ||";
                }
                else
                {
                    return;
                }

                endAction += "---- End";

                // Test is checked again to choose the ExitGame argument, so it does not follow the
                // logged cause: an error while Test is held logs the error but still calls
                // ExitGame(true) and sets _isCallTestmode.
                if (Input.IsOnNow(Input.InputSwitch.Test) || AimeCs.AimeProc.isTestMode())
                {
                    _isCallTestmode = true;
                    ApmDllCore.ExitGame(true);
                }
                else
                {
                    _isCallTestmode = false;
                    ApmDllCore.ExitGame(false);
                }

                UnityEngine.Debug.Log("APP PHASE END : " + endAction);

                // The app then waits in EndIdle until the host calls CallEndOK.
                ChangePhase(Phase.EndIdle);
            }
        }

        /// <summary>
        /// 切替が要求されていればフェーズを切り替えて、フェーズに対応したハンドラ関数を呼ぶ
        /// </summary>
        private void ExecutePhase()
        {
            // Applies a pending request and marks the handler's first call.
            if (nextPhase != phase)
            {
                UnityEngine.Debug.Log("APM Change Phase [ " + phase + " ] To [ " + nextPhase + " ] ");
                phase = nextPhase;
                phaseFirst = true;
                // End has no handler, so nothing more runs once it is reached.
                if (false == IsRunning())
                {
                    return;
                }
            }

            //　Phaseハンドラを呼ぶ
            if (makePhaseFuncMap.ContainsKey(phase))
            {
                makePhaseFuncMap[phase].Invoke();
            }

            // Cleared after the handler even if the handler requested another phase, so the next
            // phase's first call sets it again.
            phaseFirst = false;
        }


        /// <summary>
        /// デーモン立ち上がりチェック
        /// </summary>
        private void DoPhaseDaemonWait()
        {
            // The handler always requests the next phase, so it runs once and the info string is
            // logged once.
            string s = "";

            if (phaseFirst)
            {
                s += "GAME ID : ";
                s += ApmSystem.GetGameId();
                s += "\r";

                ApmSystem.GameVersion gameVersion = new ApmSystem.GameVersion();
                gameVersion = ApmSystem.GetGameVersion();
                s += "GAME Version : ";
                // Example: Major 1 and Minor 5 format as "1.05".
                s += gameVersion.Major.ToString() + "." + gameVersion.Minor.ToString().PadLeft(2, '0');
                s += "\r";

                ApmSystem.SerialId serial = new ApmSystem.SerialId();
                serial = ApmSystem.GetBoardId();
                s += "Board ID(normal) : ";
                s += serial.Id.StandardSerialIdValueStr();
                s += "\r";
                s += "Board ID(short)  : ";
                s += serial.ShortId.ShortSerialIdValueStr();
                s += "\r" ;

                serial = ApmSystem.GetKeychipId();
                s += "Keychip ID(normal) : ";
                s += serial.Id.StandardSerialIdValueStr();
                s += "\r";
                s += "Keychip ID(short)  : ";
                s += serial.ShortId.ShortSerialIdValueStr();
                s += "\r";
       

                ApmSystem.SystemRegionCode region = ApmSystem.GetRegionCode();
                s += "Keychip region : ";
                switch (region)
                {
                    case ApmSystem.SystemRegionCode.Unknown:
                        s += "unknown";
                        break;
                    case ApmSystem.SystemRegionCode.Japan:
                        s += "Japan";
                        break;
                    case ApmSystem.SystemRegionCode.China:
                        s += "China";
                        break;
                    case ApmSystem.SystemRegionCode.Export:
                        s += "Export";
                        break;
                    default:
                        s += "unknown";
                        break;
                }
                s += "\r ";




                s += "Develop mode : ";
                s += ApmSystem.IsDevelop() ? "true" : "false";
                s += "\r ";

                s += "Test mode : ";
                s += Sequence.IsTest() ? "true" : "false";
                s += "\r";


                s += "Network address : 0x";
                // Lowercase hex with at least two digits.
                s += Network.GetAddressValue().ToString("x2");
                s += "\r ";

                s += "Network address : ";
                s += Network.GetAddressString();
                s += "\r ";

                {
                    ApmSystem.SystemResolution sys;
                    sys = ApmSystem.GetResolution();
                    s += "Screen Resolution : ";
                    s += sys.Width + "×" + sys.Height;
                    s += "\r ";

                    s += "AppRootPath : ";
                    s += ApmSystem.GetAppRootPath();
                    s += "\r ";


                    coordX = Console.CursorLeft;
                    coordY = Console.CursorTop;

                    bool fixTitle = false;
                    ApmSystemSetting.GetFixedTitle(ref fixTitle);
                    fixedTitle = fixTitle;
                }

            }

            //　次のフェーズをセット
            if (APMbootProc._isTestMode)
            {
                // IdleTestMode's handler is empty, so the app stays there until a public method
                // requests another phase; test-mode CheckEnd never switches.
                ChangePhase(Phase.IdleTestMode);    //　テストモード開始30120314
            }
            else
            {
                ChangePhase(Phase.IdleAdvertise);
            }

            UnityEngine.Debug.Log("App Info = " + s);
        }

        private void DoPhaseIdleAdvertise()
        {
            string s = "--- IdleAdvertise\r ";

            // On entry, resets the cursor anchor and clears the previous session's user ID.
            if (phaseFirst)
            {
                coordX = Console.CursorLeft;
                coordY = Console.CursorTop;

                _UserID = 0;
            }

            // Moves the cursor back to the anchor captured on entry.
            Console.SetCursorPosition(coordX, coordY);
            s += "ALL.Net icon : ";
            s += Auth.IsGood() ? "Normal     " : "Disconnect";
            s += "\r ";


            ApmDll.Sequence.SequenceBookkeeping book = new ApmDll.Sequence.SequenceBookkeeping();

            // The library returns a pointer, so the bookkeeping struct is copied out with
            // Marshal.PtrToStructure.
            book = Marshal.PtrToStructure<ApmDll.Sequence.SequenceBookkeeping>(ApmDll.Sequence.GetBookkeeping());
            s += "Number of games : ";
            s += book.NumberOfGames;
            s += "\r ";


            s += "isPlaying           : ";
            s += Sequence.IsPlaying() ? "true" : "false";
            s += "\r ";

            s += "isAccountingPlaying : ";
            s += Sequence.IsAccountingPlaying() ? "true" : "false";
            s += "\r ";

            if (true == Credit.IsFreePlay())
            {
                s += "FREE PLAY\r ";
            }
            else
            {
                s += Credit.GetCreditToString();
                s += " CREDIT(S)\r ";
            }

            // Cleared every advertise frame, so a direct start counts only when
            // CallNoAimePlayBeginWait leads straight into PlayBeginWait.
            _DirectStart = false;
        }

        public bool isFreePlay()
        {
            return Credit.IsFreePlay();
        }

        public uint GetNowCredits()
        {
            return Credit.GetCredit();
        }

        /// <summary>
        /// Compares the inserted credit against _GameCost; the continue cost is checked separately.
        /// </summary>
        public bool isGameCostEnough()
        {
            return Credit.IsGameCostEnough(_GameCost);
        }

        public string GetNowCreditsString()
        {
            return Credit.GetCreditToString();
        }

        /// <summary>
        /// True only in paid play when some credit is in but not yet enough for a game.
        /// </summary>
        public bool isMoreCoins()
        {
            if (Credit.IsFreePlay())
            {
                return false;
            }
            if (true == isGameCostEnough())
            {
                return false;
            }
            if (Credit.IsZero())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// AimeLoginWait resets the Aime ID, starts Aime processing and moves on to PlayBeginWait
        /// within one frame.
        /// </summary>
        public void DoAimeLogin()
        {
            ChangePhase(Phase.AimeLoginWait);
        }

        public void DoGameEnd()
        {
            ChangePhase(Phase.PlayEnd);
        }

        /// <summary>
        /// Checked every frame: without direct start, losing Aime play acceptance at any time sends
        /// the app back to advertise; otherwise it waits for DoPlayBegin.
        /// </summary>
        private void DoPhasePlayBeginWait()
        {
            if ((false == _DirectStart) &&(false == AimeCs.AimeProc.isPlayAccept()))
            {
                UnityEngine.Debug.Log("DoPhasePlayBeginWait :: Exit");
                UnityEngine.Debug.Log("AimeCs.AimeProc.isPlayAccept() == false");

                ChangePhase(Phase.IdleAdvertise);
                return;
            }


            if (phaseFirst)
            {
                UnityEngine.Debug.Log("DoPhasePlayBeginWait :: Start");
            }
        }

        /// <summary>
        /// Compares the applied phase, so it is false until the next Execute after a request.
        /// </summary>
        public bool isPlayBeginWait()
        {
            if (phase == Phase.PlayBeginWait)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same request as DoIdleAdvertise and DoAdvatise.
        /// </summary>
        public void ReturnToAdvertise()
        {
            ChangePhase(Phase.IdleAdvertise);
        }

        /// <summary>
        /// Runs once: each path requests another phase.
        /// </summary>
        private void DoPhasePlayBegin()
        {
            string s = "";
            if (phaseFirst)
            {
                s += "--- PlayBegin\r ";

            }

            // Too little credit returns to advertise without calling BeginPlay.
            if (false == Credit.IsGameCostEnough(_GameCost))
            {
                s += "Inserted credits are not enough.\r ";
                ChangePhase(Phase.IdleAdvertise);
                return;
            }

            //　開始ルーチンの実行
            ApmDll.Sequence.SequenceAccountingBegin beginParam = new ApmDll.Sequence.SequenceAccountingBegin();
            beginParam.AccountingBeginKindCode = _AccountCode;
            beginParam.AccountingBeginValid = true;

            ApmDll.Sequence.SequencePlayErrorId playErrorId = ApmDll.Sequence.SequencePlayErrorId.None;
            ulong cost = _GameCost;
            // Takes the ID Aime holds now; BeginPlay receives it together with the accounting
            // begin record and the cost.
            _UserID = AimeCs.AimeProc.GetAimeID();

            // On failure the play error ID is logged and the app returns to advertise; on success
            // it goes to IdleGame.
            if (false == Sequence.BeginPlay(beginParam, _UserID, ref playErrorId, cost))
            {
                //　ゲーム開始準備失敗
                s += "Cannot begin play.\r ";
                UnityEngine.Debug.Log("Cannot begin play :: beginParam = [ " + beginParam + " ] :: UserID = " + _UserID);
                UnityEngine.Debug.Log("ERROR : " + playErrorId);
                ChangePhase(Phase.IdleAdvertise);
                return;
            }
            else
            {
                UnityEngine.Debug.Log("!=!=! Play To Start :: beginParam = [ " + beginParam + " ] :: UserID = " + _UserID);
                s += "OK!\r ";     //　開始成功
            }

            ChangePhase(Phase.IdleGame);

        }

        /// <summary>
        /// Runs for one frame, clearing both the local and the Aime-side ID before Aime processing
        /// starts.
        /// </summary>
        private void DoPhaseAimeLoginWait()
        {
            _UserID = 0;
            AimeCs.AimeProc.ResetAimeID();
            AimeCs.AimeProc.Run();
            ChangePhase(Phase.PlayBeginWait);
        }

        /// <summary>
        /// Too little credit keeps the game running in IdleGame, while a ContinuePlay failure drops
        /// to advertise.
        /// </summary>
        private void DoPhasePlayContinue()
        {
            string s = "";
            if (phaseFirst)
            {
                s += "--- PlayContinue\r ";
            }

            if (false == Credit.IsGameCostEnough(_ContinueCost))
            {
                s += "Inserted credits are not enough.\r ";
                ChangePhase(Phase.IdleGame);
                Console.Write(s);
                return;
            }

            //　開始ルーチンの実行
            ApmDll.Sequence.SequenceAccountingBegin beginParam = new ApmDll.Sequence.SequenceAccountingBegin();
            beginParam.AccountingBeginValid = true;
            beginParam.AccountingBeginKindCode = _AccountCode;

            // Continue closes one accounting item and opens a new one, both with the same kind
            // code.
            ApmDll.Sequence.SequenceAccountingEnd endParam = new ApmDll.Sequence.SequenceAccountingEnd();
            endParam.AccountingEndValid = true;
            endParam.AccountingEndKindCode = _AccountCode;
            endParam.AccountingEndItemCount = 1;

            ApmDll.Sequence.SequencePlayErrorId playErrorId = ApmDll.Sequence.SequencePlayErrorId.None;


            if (false == Sequence.ContinuePlay(beginParam, endParam, ref playErrorId, _ContinueCost))
            {
                s += "Cannot continue play.\r ";

                ChangePhase(Phase.IdleAdvertise);
                return;
            }
            else
            {
                s += "OK!\r ";
            }

            // Set only here, after ContinuePlay succeeds.
            _continueOK = true;
            ChangePhase(Phase.IdleGame);
            UnityEngine.Debug.Log("Phase DoPhasePlayContinue Info = " + s);
        }

        /// <summary>
        /// An EndPlay failure returns to IdleGame, so the host can request the end again; success
        /// goes to advertise.
        /// </summary>
        private void DoPhasePlayEnd()
        {
            string s = "";
            if (phaseFirst)
            {
                s += "--- PlayEnd\r ";
            }

            Sequence.SequenceAccountingEnd endParam = new Sequence.SequenceAccountingEnd();
            endParam.AccountingEndValid = true;
            endParam.AccountingEndKindCode = _AccountCode;
            endParam.AccountingEndItemCount = 1;

            Sequence.SequencePlayErrorId playErrorId = Sequence.SequencePlayErrorId.None;
            if (false == Sequence.EndPlay(endParam, ref playErrorId))
            {
                s += "Cannot continue(end) play.\r ";

                ChangePhase(Phase.IdleGame);
                UnityEngine.Debug.Log("Phase DoPhasePlayEnd Info = " + s);
                return;
            }
            else
            {
                s += "OK!\r ";
            }
            ChangePhase(Phase.IdleAdvertise);
            UnityEngine.Debug.Log("Phase DoPhasePlayEnd Info = " + s);
        }

        private void EndPlayAction()
        {
            if (true == Sequence.IsPlaying())
            {
                Sequence.SequenceAccountingEnd endParam = new Sequence.SequenceAccountingEnd();
                endParam.AccountingEndValid = true;
                endParam.AccountingEndKindCode = _AccountCode;
                endParam.AccountingEndItemCount = 1;

                Sequence.SequencePlayErrorId playErrorId = Sequence.SequencePlayErrorId.None;
                Sequence.EndPlay(endParam, ref playErrorId);
            }
        }



        /// <summary>
        /// Builds status text only; leaving IdleGame needs a public request or CheckEnd.
        /// </summary>
        private void DoPhaseIdleGame()
        {
            string s = "--- IdleGame\r ";

            s += "isPlaying           : ";
            s += Sequence.IsPlaying() ? "true" : "false";
            s += "\r ";

            s += "isAccountingPlaying : ";
            s += Sequence.IsAccountingPlaying() ? "true" : "false";
            s += "\r ";

            s += "AimeID : 0x";
            s += Sequence.GetPlayingAimeId().ToString("x2");
            s += "\r ";

            if (true == Credit.IsFreePlay())
            {
                s += "FREE PLAY\r ";
            }
            else
            {
                s += Credit.GetCreditToString();
                s += " CREDIT(S)\r ";
            }

            s += "Press SW1 to end game.\r ";		//　説明をちょっと変更
            s += "Press SW8 key to Log Accounting.\r ";	//　課金対応30120314	
        }

        /// <summary>
        /// Intentionally empty: EndIdle waits for the host to call CallEndOK.
        /// </summary>
        private void DoPhaseEndIdle()
        {
        }

        public bool isEndIdle()
        {
            if (phase == Phase.EndIdle)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Ignored outside EndIdle; otherwise End is applied on the next Execute and IsRunning
        /// turns false.
        /// </summary>
        public void CallEndOK()
        {
            if (isEndIdle())
            {
                ChangePhase(Phase.End);
            }
        }

        /// <summary>
        /// Acts only when the applied phase is IdleAdvertise; the user ID is 0 because no Aime
        /// login happens.
        /// </summary>
        public void CallNoAimePlayBeginWait()
        {
            if (phase == Phase.IdleAdvertise)
            {
                _UserID = 0;
                _DirectStart = true;
                ChangePhase(Phase.PlayBeginWait);
            }
        }

        /// <summary>
        /// The credit check and BeginPlay happen in DoPhasePlayBegin on the next Execute.
        /// </summary>
        public void DoPlayBegin()
        {
            ChangePhase(Phase.PlayBegin);
        }

        public void DoIdleAdvertise()
        {
            ChangePhase(Phase.IdleAdvertise);
        }

        public uint GetUserID()
        {
            return _UserID;
        }


  
   //-----------------------------------------
   //　テストモード開始30120314
        private void DoPhaseTestMode()
        {
        }

        /// <summary>
        /// In IdleGame with enough continue credit, requests PlayContinue and returns true. While
        /// PlayContinue is applied it returns true, and in every other case false.
        /// </summary>
        public bool DoContinue()
        {
            if (phase == Phase.IdleGame)
            {
                if (Credit.IsGameCostEnough(_ContinueCost))
                {
                    _continueOK = false;
                    ChangePhase(Phase.PlayContinue);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if (phase == Phase.PlayContinue)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Uses _ContinueCost, unlike isGameCostEnough.
        /// </summary>
        public bool isContinueCostEnough()
        {
            if (Credit.IsGameCostEnough(_ContinueCost))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stays false after DoContinue until ContinuePlay has succeeded.
        /// </summary>
        public bool isContinue()
        {
            return _continueOK;
        }

        public void DoAdvatise()
        {
            ChangePhase(Phase.IdleAdvertise);
        }

        public void DoPlayEnd()
        {
            ChangePhase(Phase.PlayEnd);
        }

        /// <summary>
        /// One-shot by default: after ChangePhase(PlayBegin) from IdleAdvertise, the first call
        /// returns true and the next false. Pass false to peek without clearing.
        /// </summary>
        public bool isUpdatingPhase(bool z_reset = true)
        {
            bool ret = _updatingPhase;
            if (z_reset)
            {
                resetUpdateFlag();
            }
            return ret;
        }

        public void resetUpdateFlag()
        {
            _updatingPhase = false;
        }

        /// <summary>
        /// Reads the switch state at call time.
        /// </summary>
        public bool isPressStartSwitch()
        {
            if (Input.IsOnNow(Input.InputSwitch.Start))
            {
                UnityEngine.Debug.Log("->( )<- isPressStartSwitch = true");
                return true;
            }
            return false;
        }

        public bool isPressTestSwitch()
        {
            return Input.IsOnNow(Input.InputSwitch.Test);
        }



        /// <summary>
        /// Returns the same flag as isEndCall_Test.
        /// </summary>
        public bool isCallTestMode()
        {
            return _isCallTestmode;
        }

        /// <summary>
        /// ExitGame(false) is the argument CheckEnd uses for a plain exit, and CallSubTestMode
        /// passes true as CheckEnd does when going to test.
        /// </summary>
        public void CallTestModeEnd()
        {
            ApmDllCore.ExitGame(false);
        }

        public void CallSubTestMode()
        {
            ApmDllCore.ExitGame(true);
        }

        /// <summary>
        /// These flags are written by CheckEnd; the error and test flags are rewritten each frame
        /// only in boot test mode.
        /// </summary>
        public bool isEndCall_Error()
        {
            return _isError;
        }
        public bool isEndCall_Test()
        {
            return _isCallTestmode;
        }
        public bool isEndCall_End()
        {
            return _isEndRequest;
        }


        /// <summary>
        /// Last sound and time seen by the hook, recorded even in free play.
        /// </summary>
        private static ApmDll.Credit.CreditSound _coinInSound = ApmDll.Credit.CreditSound.None;
        private static DateTime _coinInTime;

        /// <summary>
        /// Held in a static field so the same delegate object stays reachable while the library
        /// holds it.
        /// </summary>
        private static ApmDll.Credit.HookFunc _Coin_func = new ApmDll.Credit.HookFunc(CoinInHook);

        /// <summary>
        /// In paid play, Coin plays sound 0 and Credit plays sound 1, and the controller is
        /// notified for every sound including None. In free play nothing is played or notified. It
        /// returns true.
        /// </summary>
        private static bool CoinInHook(ApmDll.Credit.CreditSound sound)
        {
           if( false ==  Credit.IsFreePlay() )
            {
                switch (sound)
                {
                    case Credit.CreditSound.Coin:
                        _appControler.InsertCoinSE_Play(0);
                        break;
                    case Credit.CreditSound.Credit:
                        _appControler.InsertCoinSE_Play(1);
                        break;
                    case Credit.CreditSound.None:
                    default:
                        break;
                }
                _appControler.HookCreditsIn();

                UnityEngine.Debug.Log("<color=cyan>!!! Credits IN !!!</color>");
            }

            _coinInTime = DateTime.Now;
            _coinInSound = sound;
            return true;
        }

        /// <summary>
        /// The controller is stored before the hook is registered, so the hook finds it set when
        /// called after this.
        /// </summary>
        public void SetCoinSECall(APMController z_instance)
        {
            
            _appControler = z_instance;
            Credit.SetCoinInHook(_Coin_func);
            UnityEngine.Debug.Log("Coin Sound SetUp");
        }

        /// <summary>
        /// True only in IdleGame, not in the PlayBegin, PlayContinue or PlayEnd phases around it.
        /// </summary>
        public bool isGamePlaying()
        {
            if (phase == Phase.IdleGame)
            {
                return true;
            }
            return false;
        }


    }
}
