/*
 * Runs the coin, credit and login side of the game each frame and exposes it to game code as
 * yes/no queries and Call methods. A single persistent APMController owns an ApmDemoPlayCs.App.
 * Each frame Update refreshes the system telop, plays queued coin sounds and updates the
 * advertising text, credit counter and network icon. It then either steps AimeProc while that is
 * running or hands App.Execute to a background task, and finally settles the EndIdle and End
 * phases. Network state, its retry timer and the failure counter are static, shared by
 * NetIconControl and GetNetStatus, which reach instance fields through the singleton Instance. The
 * begin-wait and ABaaS load-error screens are small step machines that are reset by their Init
 * method and then polled once per frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using AimeCs;
using ApmDll;
using ApmDemoPlayCs;
using ApmSystemSettingCs;

using TMPro;


public class APMController : SingletonMonoBehaviour<APMController>
{
    /// <summary>
    /// Shown whenever title advertising is active or the continue display is enabled; _ADV_TEXT
    /// carries the press-start or coin message inside it.
    /// </summary>
    public GameObject   _ADV_CANVAS;
    public TextMeshProUGUI _ADV_TEXT;

    /// <summary>
    /// Credit counter: hidden in Awake and shown by InfoUpdate only once GameDirector._Activate is
    /// set and the machine is not in free play, in which case _FREE_PLAY is shown instead.
    /// </summary>
    public GameObject _CREDIT_BASE;
    public TextMeshProUGUI _CREDIT_NUM;

    public GameObject _FREE_PLAY;

    /// <summary>
    /// When null, EndIdle is confirmed at once and the Call methods make no uploads.
    /// </summary>
    public ABaasController _abbas;
    public LilinorJsonGate _jsonGate;


    public Image _NetIcon;
    /// <summary>
    /// Counts down in seconds. Starting at zero makes the very first frame request a server check.
    /// After each check it is set to 300 and then shortened by the back-off schedule in
    /// NetIconControl while the network is bad.
    /// </summary>
    static float _NetIconTimer = 0.0f;
    /// <summary>
    /// 0 when every check passes, 1 when the Aime server or the ABaaS server is down, 2 when App is
    /// missing or authentication fails. It also indexes _Icons.
    /// </summary>
    static int _NetState = -1;

    public TextMeshProUGUI _ServerTimer;
    /// <summary>
    /// Number of timed checks in a row that found the network not good; reset to 0 whenever
    /// _NetState is 0, and used to pick the next retry interval.
    /// </summary>
    static int _ABBaasSV_ConectCounter = 0;
    /// <summary>
    /// When true, NetIconControl writes a one-line status summary into _ServerTimer every frame.
    /// </summary>
    static bool _ServerTimerEnable = false;

    public static bool _UserLoadComplated = false;


    /// <summary>
    /// Indexed by _NetState, so it needs at least three sprites, for states 0, 1 and 2.
    /// </summary>
    public Sprite[] _Icons;

    public APMSystemMessage _Telop;

    public AudioSource _InsertCoinSE;
    public AudioSource _InsertCoinSE2;
    /// <summary>
    /// One pending-play flag per coin AudioSource: index 0 for _InsertCoinSE, index 1 for
    /// _InsertCoinSE2.
    /// </summary>
    private bool[] _InsertCoinSEFlag = new bool[2];

    public GameObject _InsertCoinUI;

    public APM_NameEntry _NameEntryUI; // 20201021

    public APM_ABaaS_Load_Error_UI _ABaaSLoadErrorUI; // 20201021_1


    //
    bool _titleADVview = true;
    //
    public static bool _SystemMessageLock = false;
    //
    bool _ExecuteFinish = true;
    //
    float _ActivateTimer = 3.0f;
    //
    private ApmDemoPlayCs.App _app;
    /// <summary>
    /// Last credit count read from App, refreshed each frame while App is running and again
    /// whenever the counter is drawn.
    /// </summary>
    private uint _Credits;
    private uint _BeforeCredits;
    
    // APM更新
    //
    private const string _MESS_insertCoins = "INSERT COIN(S)";  // コイン投入可能
    /// <summary>
    /// Chosen by GetCoinMessage instead of _MESS_insertCoins when App reports isMoreCoins.
    /// </summary>
    private const string _MESS_insertMoreCoins = "INSERT MORE COIN(S)"; // さらにコイン投入可能
    private const string _MESS_pressStartButton = "PRESS START BUTTON"; // プレイ開始可能

    //
    // クレジット数表示時、入力は1度のみに限定する。
    // そのため、クレジット加算フラッグを作成。フラッグは毎フレーム更新される信用できない変数内に作る必要がある
    private bool _isCreditsUpdate;

    // システムメッセージ制御
    //
    private float _SystemTelopTimer;

    // AIME OFF 表示管理
    //
    private float _NoAimeOnTimer;

    // 広告状態の監視
    //
    private bool _inAdvatiseWithAime;

    //タイムアウト
    //
    public bool _isGamePlayIdle;

    // ビギンウエイト
    //
    int _BeginWaitUI_Seq;

    // 20201021_1
    private int _ABaaSLoadErrorUI_Seq;

    //
    private int _ExecIdleCount;

    //
    private bool _ContinueDisplayEnable;

    //
    private string _StartTime = "20211201000000";
    /// <summary>
    /// Both time strings use the 14-digit year, month, day, hour, minute, second form written by
    /// SetStartTime and SetEndTime, and keep these initial values until those are called.
    /// </summary>
    private string _EndTime   = "20211201000001";

    //
    private GameDirector _director;

    //
    // Start is called before the first frame update
    private void Awake()
    {
        // Only the first instance survives. A second copy, for example from a scene that contains
        // one being loaded again, destroys its whole GameObject before any setup, so App is never
        // created twice.
        if (this != SingletonMonoBehaviour<APMController>.Instance) {
            Destroy(this.gameObject);
            return;
        }

        // Keeps the controller, its App and its UI references alive across scene loads.
        DontDestroyOnLoad(this.gameObject);


        if (_app == null) {
            _app = new ApmDemoPlayCs.App();
        }
        // Settings and save data are loaded only after App exists. SetUpCoinSound below also
        // relies on _app having been created here.
        ApmSetting.Proc();

        APMLilinorSaveData.InitSaveData();

        //
        GameDirector._apm = this;

        // 
        SetUpCoinSound();

        // カウンター非表示
        _CREDIT_BASE.SetActive(false);

        //
        _FREE_PLAY.SetActive(false);
    }

    // Update is called once per frame
    private void Update()
    {
        // All per-frame work goes through InUpDate; its return value is always true and is
        // ignored.
        InUpDate();
    }

    /// <summary>
    /// Runs App.Execute synchronously on the main thread in the coroutine's first step and then
    /// yields once; InUpDate starts ASyncUpdateTask instead.
    /// </summary>
    private System.Collections.IEnumerator ASyncUpdate()
    {
        _ExecuteFinish = false;
        _app.Execute();
        _ExecuteFinish = true;
        yield return null;
    }
    /// <summary>
    /// Body of the background task started by InUpDate. _ExecuteFinish turns true again only after
    /// Execute returns, which is what lets a later frame start another run.
    /// </summary>
    private void ASyncUpdateTask()
    {
        _ExecuteFinish = false;
        _app.Execute();
        _ExecuteFinish = true;
    }

    private bool InUpDate()
    {
        SystemMessage();      // APM以前にシステムメッセージ処理すること。
        // _inAdvatiseWithAime, computed by SystemMessage just above, tells the telop whether title
        // advertising is showing without an Aime session.
        _Telop.Proc(_inAdvatiseWithAime);

        InsertCoinSE_PlayUpdate();

        if (_app != null) {
            bool z_inGame = false;

            if (_app.isGamePlaying()) {
                z_inGame = true;
            }

            // Display and network updates run before the Aime or APM step, so the icon and texts
            // reflect the phase left by earlier steps.
            InfoUpdate();
            NetIconControl(z_inGame);

            AdvatiseVolume();

            // While AimeProc runs it takes over the frame: App.Execute is not dispatched, credits
            // are not re-read and the EndIdle and End checks are skipped. An Aime step only starts
            // once any background Execute has finished.
            if (AimeProc.isRunning()) {

                if (_ExecuteFinish) {
                    AimeProc.RegistGameDirector(_director);
                    AimeProc.AimeWaitTimer(Time.deltaTime);
                    AimeProc.Execute();
                }

                return true;
            }

            // Only one Execute is in flight at a time. The flag is cleared on the main thread
            // before Task.Run, so the next frame sees false until the task sets it back. Frames
            // that find it still false are counted in _ExecIdleCount, which resets on the next
            // dispatch.
            if (_app.IsRunning()) {
                if (_ExecuteFinish) {
                    _ExecIdleCount = 0;
                    _ExecuteFinish = false;
                    System.Threading.Tasks.Task.Run(ASyncUpdateTask);
                }
                else {
                    _ExecIdleCount++;
                    Debug.Log("<color=cyan>" + "+++" + "</color>" + " Skip APM Execute " + "<color=cyan>" + "+++" + "</color>" + " :: " + _ExecIdleCount);
                }

                // Read even on frames where Execute is still running, so the value may come from
                // an earlier step.
                _Credits = _app.GetNowCredits();
            }
        }

        if (_app != null) {
            // EndIdle is confirmed with CallEndOK at once when there is no ABaaS controller or its
            // server is down. With the server up, the frame waits while ABaaS isWorking. Once it
            // is idle, a playing session with a nonzero Aime ID gets a final upload and CallEndOK
            // is left for a later frame; otherwise the end is confirmed.
            if (isEndIdle()) {
                if (_abbas == null) {
                    _app.CallEndOK();
                }
                else {

                    if (_abbas.isServerOK()) {
                        if (_abbas.isWorking() == false) {
                            if (_abbas.isPlaying() && GetAimeID() != 0) { // 20210912
                                _abbas.RequestUpload("", true);
                            }
                            else { // 20211001
                                _app.CallEndOK();
                            }
                        }
                    }
                    else {
                        _app.CallEndOK();
                    }
                }
            }

            // Phase End closes the application through Reboot.
            if (isQuitRequest()) {
                Reboot(_app.isCallTestMode());
            }
        }

        return true;
    }

    //////////////////////////////////////////////////
    //
    //
    private void Reboot(bool z_testmode)
    {
        string z_path = Application.dataPath;
        z_path = z_path.Replace("_Data", ".exe");

        // Ends the process through Application.Quit, which has no effect when running inside the
        // Unity editor.
        Application.Quit();
    }

    //////////////////////////////////////////////////
    //
    // 情報更新、表示、管理を行う
    //
    private void InfoUpdate()
    {
        // Works out title-advertising visibility, the start prompt and the credit display, then
        // lets ContinueWork override the text.
        if (_app == null) {
            return;
        }

        // Title advertising is on only in the IdleAdvertise phase, with no system message lock and
        // outside idle game play. The phase is logged only when this flag changes, not every
        // frame.
        if (_app.GetPhase() == ApmDemoPlayCs.App.Phase.IdleAdvertise & !_SystemMessageLock && _isGamePlayIdle == false) {
            if (_titleADVview == false) {
                Debug.Log("APM Phase = <color=cyan>" + _app.GetPhase() + "</color>");
            }

            _titleADVview = true;
        }
        else {
            if (_titleADVview == true) {
                Debug.Log("APM Phase = <color=cyan>" + _app.GetPhase() + "</color>");
            }
            _titleADVview = false;
        }

        // The continue display forces the canvas on even outside advertising, so ContinueWork can
        // put its coin or start message there.
        bool z_temporary = _titleADVview;
        if (_ContinueDisplayEnable == true) {
            z_temporary = true;
        }
        _ADV_CANVAS.SetActive(z_temporary);
        string z_pressStartButtonString = PressStartButtonString();
        // During an Aime session the start prompt is blanked.
        if (AimeProc.isRunning()) { // 20210302
            z_pressStartButtonString = "";
        }

        // Credit UI is only touched once GameDirector._Activate is set; before that both panels
        // keep their last state, which is hidden after Awake.
        if (GameDirector._Activate) {
            if (_app.isFreePlay()) {
                _CREDIT_BASE.SetActive(false);
                _FREE_PLAY.SetActive(true);
            }
            else {
                _CREDIT_BASE.SetActive(true);
                _FREE_PLAY.SetActive(false);

                _Credits = _app.GetNowCredits();

                // The counter text comes from App's own formatted string, not from _Credits.
                _CREDIT_NUM.text = _app.GetNowCreditsString(); // 20210131 APM カスタマイズ表記
            }
        }

        // Cleared outside advertising. ContinueWork runs after this and may overwrite the text
        // while the continue display is on, so it has to stay after this assignment.
        if (_titleADVview) {
            _ADV_TEXT.text = z_pressStartButtonString;
        }
        else {
            _ADV_TEXT.text = "";
        }

        ////////////////////
        ContinueWork();
    }




    //////////////////////////////////////////////////
    //
    // PRESS START BUTTON の文字列を取得
    //
    private string PressStartButtonString()
    {
        string z_mess;
        // The prompt stays empty until GameDirector permits the start button, so the canvas can be
        // visible with no text.
        if (GameDirector.isAPMStartButtonPermit() == true) { // 20210305
            z_mess = _MESS_pressStartButton;
        }
        else {
            z_mess = "";
        }
        return z_mess;
    }


    //////////////////////////////////////////////////
    //
    // コイン投入状況により表示する文字列を取得
    //
    public string GetCoinMessage()
    {
        // Returns _MESS_insertMoreCoins when App reports isMoreCoins, otherwise _MESS_insertCoins.
        // App is used without a null check here.
        string z_mess = _MESS_insertCoins; // コイン投入可能

        if (_app.isMoreCoins()) {
            z_mess = _MESS_insertMoreCoins; // さらにコイン投入可能
        }

        return z_mess;
    }

    //////////////////////////////////////////////////
    //
    // コインが投入済みの状態か?
    //
    public bool isEnoughCoins()
    {
        // Free play always counts as enough. Otherwise the credit must cover the game cost.
        if (_app.isFreePlay()) {
            return true;
        }
        // Unlike isCreditsEnough, free play counts here, and App is used without a null check;
        // Awake creates it on the surviving instance.
        if (_app.isGameCostEnough()) {
            return true;
        }

        return false;
    }

    //////////////////////////////////////////////////
    //
    // スタートボタンが押されたか？
    //
    public bool isPressStartButton()
    {
        // False whenever App is missing; otherwise App's start-switch state.
        if (_app != null) {
            if (_app.isPressStartSwitch()) {
                return true;
            }
        }
        return false;
    }

    public bool isAPMenable()
    {
        if (_app == null) {
            return false;
        }
        return true;
    }

    //////////////////////////////////////////////////
    //
    // ゲームのコストが十分か？ ビギン待ちでも有効ね
    //
    public bool isCreditsEnough()
    {
        // Checks only the game cost through App, so free play is not treated specially here;
        // isEnoughCoins adds the free-play case.
        if (_app != null) {
            if (_app.isGameCostEnough()) {
                return true;
            }
        }
        return false;
    }

    //////////////////////////////////////////////////
    //
    // コンティニューのコストが十分か？
    //
    public bool isContinueCreditsEnough()
    {
        // Same as isCreditsEnough but against the continue cost; false without App.
        if (_app != null) {
            if (_app.isContinueCostEnough()) {
                return true;
            }
        }
        return false;
    }


    //////////////////////////////////////////////////
    //
    // 
    //
    public void CallAimeLogin(GameDirector z_director)
    {
        // Stores the director so InUpDate can hand it to AimeProc.RegistGameDirector on each Aime
        // step, clears any previous ABaaS play state, then asks App to start the Aime login.
        _director = z_director;
        //
        if (_abbas != null) {
            _abbas.PlayReset();
        }
        if (_app != null) {
            _app.DoAimeLogin();
        }
    }

    /// <summary>
    /// Clears ABaaS play state without touching App or the stored Aime ID.
    /// </summary>
    public void ABbasReset()
    {
        if (_abbas != null) {
            _abbas.PlayReset();
        }
    }

    //////////////////////////////////////////////////
    //
    //
    public void CallGetAccessCode()
    {
        // Starts the AimeProc access-code step directly, without going through App.
        AimeProc.RunAccessCode();
    }

    //////////////////////////////////////////////////
    //
    // コンティニューコール
    public void CallContinue()
    {

        // App is told about the continue first. An upload follows only when an ABaaS controller
        // exists, a nonzero Aime ID is held and ABaaS is playing. The continue upload passes false
        // as its second argument, where the play-end calls pass true.
        if (_app != null) {
            _app.DoContinue();

            if (_abbas == null) return;
            if (GetAimeID() == 0) return;
            if (_abbas != null) {
                if (_abbas.isPlaying()) {
                    _abbas.RequestUpload("", false);
                }
            }

        }
    }

    //////////////////////////////////////////////////
    //
    // プレイエンドコール
    //
    public void CallPlayEnd()
    {
        // Same gates as CallContinue, but the upload is sent with true; with App missing nothing
        // is done at all.
        if (_app != null) {
            _app.DoPlayEnd();

            if (_abbas == null) return;
            if (GetAimeID() == 0) return;
            if (_abbas != null) {
                if (_abbas.isPlaying()) {
                    _abbas.RequestUpload("", true);
                }
            }
        }
    }

    //////////////////////////////////////////////////
    //
    // プレイエンドコール
    //
    public void CallErrorPlayEnd()
    {
        // Uploads with true under the same gates as CallPlayEnd, but does not notify App and works
        // even when App is null.
        if (_abbas == null) return;
        if (GetAimeID() == 0) return;
        if (_abbas != null) {
            if (_abbas.isPlaying()) {
                _abbas.RequestUpload("", true);
            }
        }
    }


    //////////////////////////////////////////////////
    //
    // ビギンまでにカード受け付けがないコール
    public void CallNoAimePlayBeginWait()
    {
        if (_app != null) {
            _app.CallNoAimePlayBeginWait();
        }
    }

    //////////////////////////////////////////////////
    //
    // ビギンコール
    //
    public void CallPlayBegin()
    {
        if (_app != null) {
            _app.DoPlayBegin();
        }
    }

    //////////////////////////////////////////////////
    //
    // アイドル広告表示状態のコール
    //
    public void CallIdleAdvatise()
    {
        // Puts App back into idle advertising, which is the phase in which InfoUpdate turns the
        // title text on.
        if (_app != null) {
            _app.DoIdleAdvertise();
        }
    }

    //////////////////////////////////////////////////
    //
    // 現在アイドル広告中か？
    //
    public bool isPhase_Advatise()
    {
        if (_app != null) {
            if (_app.GetPhase() == ApmDemoPlayCs.App.Phase.IdleAdvertise) {
                return true;
            }
        }
        return false;
    }

    //////////////////////////////////////////////////
    //
    // AIME ログインウエイト中か？
    //
    public bool isPhase_AimeWait()
    {
        // Also true while AimeProc is running, even if App has already left AimeLoginWait.
        if (_app != null) {
            if (_app.GetPhase() == ApmDemoPlayCs.App.Phase.AimeLoginWait) {
                return true;
            }
            if (AimeProc.isRunning()) {
                return true;
            }
        }
        return false;
    }

    //////////////////////////////////////////////////
    //
    // ゲームプレイ中か？
    //
    public bool isPhase_GamePlay()
    {
        if (_app != null) {
            // IdleGame phase only; the begin wait is reported separately by
            // isPhase_GamePlayBeginWait.
            if (_app.GetPhase() == ApmDemoPlayCs.App.Phase.IdleGame) {
                return true;
            }
        }
        return false;
    }

    //////////////////////////////////////////////////
    //
    // バギンウエイト中か？
    //
    public bool isPhase_GamePlayBeginWait()
    {
        if (_app != null) {
            if (_app.isPlayBeginWait()) {
                return true;
            }
        }
        return false;
    }

    //////////////////////////////////////////////////
    //
    // クレジットが追加されたコール
    //
    public bool isCreditsUpdate()
    {
        // One-shot read: the first call after HookCreditsIn returns true and clears the flag, so
        // only one consumer sees each credit event. CreditsUpdateClear drops a pending event
        // unread.
        if (_isCreditsUpdate) {
            _isCreditsUpdate = false;
            return true;
        }
        return false;
    }
    public void CreditsUpdateClear()
    {
        _isCreditsUpdate = false;
    }

    //////////////////////////////////////////////////
    //
    // end_quit_request = 1
    //
    public bool isQuitRequest()
    {
        if (_app != null) {
            if (_app.GetPhase() == ApmDemoPlayCs.App.Phase.End) {
                return true;
            }
        }
        return false;
    }

    //////////////////////////////////////////////////
    //
    //
    //
    public bool isEndIdle()
    {
        // EndIdle is the phase InUpDate answers with CallEndOK or a final upload.
        if (_app != null) {
            if (_app.GetPhase() == ApmDemoPlayCs.App.Phase.EndIdle) {
                return true;
            }
        }
        return false;
    }

    //////////////////////////////////////////////////
    //
    // BGM Volume
    //
    public int GetBGMVolume()
    {
        // Reads the saved volume and clamps it to 0..1000; for example 1200 becomes 1000 and -5
        // becomes 0. Without App the default 1000 is returned and save data is not read.
        int z_default = 1000;

        if (_app != null) {
            int z_value = APMLilinorSaveData.GetRecode()._BgmVolume;

            if (z_value > 1000) {
                z_value = 1000;
            }
            if (z_value < 0) {
                z_value = 0;
            }

            return z_value;
        }
        else {
            return (z_default);
        }
    }

    //////////////////////////////////////////////////
    //
    // SE Volume
    //
    public int GetSEVolume()
    {
        // Same clamp and default as GetBGMVolume, for sound effects.
        int z_default = 1000;

        if (_app != null) {
            int z_value = APMLilinorSaveData.GetRecode()._SeVolume;

            if (z_value > 1000) {
                z_value = 1000;
            }
            if (z_value < 0) {
                z_value = 0;
            }

            return z_value;
        }
        else {
            return (z_default);
        }
    }

    //////////////////////////////////////////////////
    //
    // 残機
    //
    public int GetPlayerStock()
    {
        // Clamped to 3..5, so a saved 0 gives 3 and a saved 9 gives 5; 3 when App is missing.
        int z_default = 3;

        if (_app != null) {
            int z_value = APMLilinorSaveData.GetRecode()._PlayerStock;

            if (z_value > 5) {
                z_value = 5;
            }
            if (z_value < 3) {
                z_value = 3;
            }

            return z_value;
        }
        else {
            return (z_default);
        }
    }

    //////////////////////////////////////////////////
    //
    // 難易度
    //
    public int GetGameLevel()
    {
        // Only 0 and 1 come out: any larger saved value becomes 1 and any negative one becomes 0.
        int z_default = 0;

        if(_app != null) {
            int z_value = APMLilinorSaveData.GetRecode()._GameLevel;

            if(z_value > 1) {
                z_value = 1;
            }
            if(z_value < 0) {
                z_value = 0;
            }

            return z_value;
        }
        else {
            return (z_default);
        }
    }

    //////////////////////////////////////////////////
    //
    // プレイ開始失敗時、カード運びなど滞留を解消させる。
    //
    public bool isPlayCancel()
    {
        // True when App exists and AimeProc reports the play as not accepted; false without App.
        if (_app != null) {
            if (AimeProc.isPlayAccept() == false) {
                return true;
            }
        }
        return false;
    }

    //////////////////////////////////////////////////
    //
    // 
    public bool isOnPuttonOne()
    {
        // Reads the Push01 switch directly from ApmDll.Input, and only when App exists.
        if (_app != null) {
            return ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Push01);
        }

        return false;
    }

    //////////////////////////////////////////////////
    //
    // APIサーバー 
    public ABaasController GetABaasController()
    {
        return _abbas;
    }

    //////////////////////////////////////////////////
    //
    // HtoJsonGate 
    public LilinorJsonGate GetJsonGate()
    {
        return _jsonGate;
    }

    //////////////////////////////////////////////////
    //
    // AimeIDを取得する。
    public uint GetAimeID()
    {
        // Delegates to AimeProc. InUpDate and the Call methods treat 0 as no Aime ID and make no
        // upload for it.
        return AimeProc.GetAimeID();
    }

    public void ResetAimeID()
    {
        AimeProc.ResetAimeID();
    }

    //////////////////////////////////////////////////
    //
    // サーバーチェック
    public void CallServerCheck()
    {
        // Requests an ABaaS server check on demand; the timed checks are made through
        // GetNetStatus.
        if (_abbas == null) return;
        _abbas.ServerCheck();
    }

    //////////////////////////////////////////////////
    //
    // サーバーがアクティブか？
    public bool isActiveABaasServer()
    {
        if (_abbas == null) return false;
        return _abbas.isServerOK();
    }

    //////////////////////////////////////////////////
    //
    // APM登録に問題がないか？
    public bool isAuthGood()
    {
        return Auth.IsGood();
    }

    public bool isAbaasEnable()
    {
        if (_abbas == null) return false;
        if (_abbas.isServerOK()) {
            return true;
        }
        return false;
    }

    //
    static void NetIconControl(bool z_inGame)
    {
        // Worked example with the network down outside play. The first bad frame clamps the timer
        // to 20 s. When it expires, the check runs, the timer is set to 300, the counter becomes 1
        // and the timer is clamped to 30 s. After that come 40, 50, 60, 120, 240 and 300 s. During
        // play the interval stays at 60 s from the fifth failure on.
        _NetIconTimer -= Time.deltaTime;
        // The check request only goes out on the frame the timer expires, but _NetState is
        // recomputed every frame from the current status calls.
        GetNetStatus(_NetIconTimer <= 0.0f);
        if (_NetIconTimer <= 0.0f) {
            // 300 s is the interval while the network is good; the clamp below only ever shortens
            // it.
            _NetIconTimer = 300.0f;
            if (_NetState != 0) {
                _ABBaasSV_ConectCounter++;
            }
        }
        if(_NetState == 0) {
            _ABBaasSV_ConectCounter = 0;
        }
        // The schedule caps the remaining time rather than setting it. Entering play with 250 s
        // left and the counter at 7 therefore cuts the wait to 60 s.
        if (_NetState != 0) {
            float z_time = 300.0f;

            if (_ABBaasSV_ConectCounter == 0) {
                z_time = 20.0f;
            }
            if (_ABBaasSV_ConectCounter == 1) {
                z_time = 30.0f;
            }
            if (_ABBaasSV_ConectCounter == 2) {
                z_time = 40.0f;
            }
            if (_ABBaasSV_ConectCounter == 3) {
                z_time = 50.0f;
            }
            if (_ABBaasSV_ConectCounter == 4) {
                z_time = 60.0f;
            }
            if (z_inGame == true) {
                if (_ABBaasSV_ConectCounter >= 5) {
                    z_time = 60.0f;
                }
            }
            else {
                if (_ABBaasSV_ConectCounter == 5) {
                    z_time = 120.0f;
                }
                if (_ABBaasSV_ConectCounter == 6) {
                    z_time = 240.0f;
                }
                if (_ABBaasSV_ConectCounter >= 7) {
                    z_time = 300.0f;
                }
            }

            if (_NetIconTimer > z_time) {
                _NetIconTimer = z_time;
            }

        }

        //
        if (_ServerTimerEnable == true) {
            // Summary of network state, APM phase, failure counter, ABaaS busy flag, skipped
            // Execute frames, Aime server, ABaaS server, APM playing flag and the remaining timer.
            string z_time = "Nt:" + _NetState;

            z_time = z_time + " / APM: " + SingletonMonoBehaviour<APMController>.Instance._app.GetPhase();
            z_time = z_time + " / Ct: " + _ABBaasSV_ConectCounter;
            z_time = z_time + " / Bu: " + SingletonMonoBehaviour<APMController>.Instance._abbas.isBusy();
            z_time = z_time + " / Ex: " + SingletonMonoBehaviour<APMController>.Instance._ExecIdleCount;
            z_time = z_time + " / AM: " + AimeProc.isAimeSarverIsLive();
            z_time = z_time + " / SV: " + SingletonMonoBehaviour<APMController>.Instance._abbas.isServerOK();
            z_time = z_time + " / PL: " + ApmDll.Sequence.IsPlaying();
            z_time = z_time + " / T: " + _NetIconTimer;

            SingletonMonoBehaviour<APMController>.Instance._ServerTimer.text = z_time;
        }


        // Each state shows the sprite at the same index in _Icons.
        if (_NetState == 0) {
            SingletonMonoBehaviour<APMController>.Instance._NetIcon.sprite = SingletonMonoBehaviour<APMController>.Instance._Icons[0];
        }
        if (_NetState == 1) {
            SingletonMonoBehaviour<APMController>.Instance._NetIcon.sprite = SingletonMonoBehaviour<APMController>.Instance._Icons[1];
        }
        if (_NetState == 2) {
            SingletonMonoBehaviour<APMController>.Instance._NetIcon.sprite = SingletonMonoBehaviour<APMController>.Instance._Icons[2];
        }

    }
    //
    static void GetNetStatus(bool z_true)
    {

        //
        if (z_true) {
            // A server check is requested only when z_true is set, that is, when the retry timer
            // expired. The status read below uses whatever the status methods report right now.
            UnityEngine.Debug.Log("<color=cyan>***</color>" + " ServerCheck Start");
            SingletonMonoBehaviour<APMController>.Instance._abbas.ServerCheck();;
        }

        // Checks run from most to least severe. A missing App, a disabled APM or failed
        // authentication give 2 and stop. Then a dead Aime server or a failed ABaaS server give 1.
        // Only passing all of them leaves 0.
        _NetState = 0;

        if (SingletonMonoBehaviour<APMController>.Instance._app == null) {
            _NetState = 2;
            return;
        }

        if (SingletonMonoBehaviour<APMController>.Instance.isAPMenable() == false) {
            _NetState = 2;
            return;
        }

        if (Auth.IsGood() == false) {
            _NetState = 2;
            return;
        }

        if (AimeProc.isAimeSarverIsLive() == false) {
            _NetState = 1;
            return;
        }
        if (SingletonMonoBehaviour<APMController>.Instance._abbas.isServerOK() == false) {
            _NetState = 1;
            return;
        }

        _NetState = 0;

    }


    /// <summary>
    /// Reads the time to closing from the system settings through a ref uint and returns it cast to
    /// int.
    /// </summary>
    static int GetClosingTime()
    {
        uint z_tem = 0;

        ApmDll.ApmSystemSetting.GetTimeToClosingTime(ref z_tem);

        return (int)z_tem;
    }



    //
    // Overwrite At SystemMessage
    //
    private void SystemMessage()
    {
        // With the lock set nothing here runs, so telop modes, timers and message flags keep their
        // last state.
        if (_app != null) {
            if(_SystemMessageLock) {
                return;
            }

            // Phases other than IdleGame and IdleAdvertise leave the advertise mode as it was.
            if(_app.GetPhase() == ApmDemoPlayCs.App.Phase.IdleGame || _isGamePlayIdle == true) {
                _Telop.SetAdvatiseMode(false);  // ゲーム中
            }
            else if(_app.GetPhase() == ApmDemoPlayCs.App.Phase.IdleAdvertise)
             {
                _Telop.SetAdvatiseMode(true);   //　デモ中
            }


            // Message 4 is raised every frame while ABaaS reports a save fault; nothing here
            // clears it.
            if (_abbas.isSaveFault() == true) { // 20211013_1　サーバーのAPMサーバーデーター
                _Telop.SetMessageStart(4);
            }


            //
            if (AimeProc.isRunning() == false) {
                // Outside an Aime session, a bad network raises message 1 each time 2 s of bad
                // time add up. With a good network the flag is cleared, but the partial time is
                // kept.
                if (_NetState != 0) {
                    _NoAimeOnTimer += Time.deltaTime;
                    if (_NoAimeOnTimer > (2.0f)) {
                        _NoAimeOnTimer = 0.0f;
                        _Telop.SetMessageStart(1);
                    }
                }
                else {
                    _Telop.ClearMessageFlag(1);
                }
            }


            if (_titleADVview == true && AimeProc.isRunning() == false && _isGamePlayIdle == false) {
                _inAdvatiseWithAime = true;
                _SystemTelopTimer += Time.deltaTime;
                if (_SystemTelopTimer >= (5.0f)) {
                    // Message 0 needs the Aime server live, authentication good and network state
                    // 0. If any of these fails, the timer still rewinds, so the next try is again
                    // 40 s away.
                    if (AimeProc.isAimeSarverIsLive() == true && Auth.IsGood() == true && _NetState == 0) {
                        _Telop.SetMessageStart(0);
                    }

                    // Rewinding by 40 instead of resetting gives a first message after 5 s and
                    // then one every 40 s: at 5.0 the timer drops to -35.0 and needs 40 s more to
                    // reach 5.0 again.
                    _SystemTelopTimer -= (40.0f);
                }
            }
            else {
                // Leaving advertising, or an Aime session starting, resets the timer so the next
                // advertising period again waits 5 s, and clears message 0.
                _inAdvatiseWithAime = false;
                _SystemTelopTimer = 0.0f;
                _Telop.ClearMessageFlag(0);
            }
        }
    }

    /// <summary>
    /// Lets callers restart the 5 s wait before the next message 0.
    /// </summary>
    public void SystemTelopTimerReset()
    {
        _SystemTelopTimer = 0.0f;
    }

    //
    private void AdvatiseVolume()
    {
        if (_app != null) {

            if(_SystemMessageLock) {
                return;
            }




            // Defaults to true before the settings read.
            bool z_temporary = true;
            ApmDll.ApmSystemSetting.GetAdvertizeSound(ref z_temporary);
            if (z_temporary == false) {
                // With advertise sound switched off, BGM is muted in each phase listed here and
                // unmuted in all others. With it on, this method never mutes BGM.
                if (_app.GetPhase() == ApmDemoPlayCs.App.Phase.AimeLoginWait ||
                    _app.GetPhase() == ApmDemoPlayCs.App.Phase.AimeSystemCheck ||
                    _app.GetPhase() == ApmDemoPlayCs.App.Phase.End ||
                    _app.GetPhase() == ApmDemoPlayCs.App.Phase.EndIdle ||
                    _app.GetPhase() == ApmDemoPlayCs.App.Phase.IdleAdvertise ||
                    _app.GetPhase() == ApmDemoPlayCs.App.Phase.PlayBeginWait ||
                    _app.GetPhase() == ApmDemoPlayCs.App.Phase.PlayBegin

                    ) {
                    SoundManager.Instance.BGM_Mute(true);
                }
                else {
                    SoundManager.Instance.BGM_Mute(false);
                }
            }
            else {
                SoundManager.Instance.BGM_Mute(false);
            }
        }
    }

    //
    public void InsertCoinSE_Play(int z_id)
    {
        // z_id must be 0 or 1. The sound is only queued here and played by InsertCoinSE_PlayUpdate
        // on the next Update, so several calls within one frame play it once.
        _InsertCoinSEFlag[z_id] = true;
    }
    public void InsertCoinSE_PlayUpdate()
    {
        // Before GameDirector._Activate, queued coin sounds are dropped rather than kept for
        // later.
        if (GameDirector._Activate == false) {
            _InsertCoinSEFlag[0] = false;
            _InsertCoinSEFlag[1] = false;
            return;
        }

        if (_InsertCoinSEFlag[0]) {
            _InsertCoinSE.Play();
            _InsertCoinSEFlag[0] = false;
        }
        if (_InsertCoinSEFlag[1]) {
            _InsertCoinSE2.Play();
            _InsertCoinSEFlag[1] = false;
        }
    }

    /// <summary>
    /// Raises the one-shot flag read by isCreditsUpdate.
    /// </summary>
    public void HookCreditsIn()
    {
        _isCreditsUpdate = true;
    }

    //
    private void SetUpCoinSound()
    {
        // Needs App to exist, which Awake ensures; hands this controller to App through
        // SetCoinSECall.
        _app.SetCoinSECall(SingletonMonoBehaviour<APMController>.Instance);
    }

    ////////////////////////////////////////

    //
    public void BeginWaitUI_Init()
    {
        // Must be called before each new begin-wait screen; otherwise BeginWaitUI stays at its
        // final 1000 or 2000 value and does nothing.
        _BeginWaitUI_Seq = 0;
    }

    //
    public void AimeID_Reset()
    {
        // Clears the Aime ID and ABaaS play state together, where ResetAimeID and ABbasReset each
        // clear only one of them.
        AimeProc.ResetAimeID();
        _abbas.PlayReset();
    }

    //
    public bool BeginWaitUI()
    {
        // Step machine polled once per frame: 0 opens the panel, 10 waits for coins, 20 waits for
        // OK, and 100 and 200 close it, landing on 1000 for cancel or 2000 for OK. It always
        // returns false; callers read the outcome with isBeginWaitOK and isBeginWaitCansel.
        int z_await = _BeginWaitUI_Seq;
        switch (z_await) {
            case 0:
                _InsertCoinUI.SetActive(true);

                APMInsertCoinUI z_ReadycsUI = _InsertCoinUI.GetComponent<APMInsertCoinUI>();
                // The countdown starts only here and is not restarted when coins arrive, so step
                // 20 continues the same timer that step 10 used.
                z_ReadycsUI.ResetTimer();

                if (isEnoughCoins()) {
                    z_ReadycsUI.OK_Active(true);
                    z_ReadycsUI.CANCEL_Active(true);
                    z_ReadycsUI.PlayOK_Active(true);
                    z_ReadycsUI._text.enabled = false;

                    // Enough coins, or free play, skips straight to waiting for OK.
                    _BeginWaitUI_Seq = 20;
                }
                else {
                    z_ReadycsUI.OK_Active(false);
                    z_ReadycsUI.CANCEL_Active(true);
                    z_ReadycsUI.PlayOK_Active(false);
                    z_ReadycsUI._text.enabled = true;
                    z_ReadycsUI._text.text = GetCoinMessage();

                    _BeginWaitUI_Seq = 10;
                }

                break;
            case 10:
                APMInsertCoinUI z_ReadycsUI2 = _InsertCoinUI.GetComponent<APMInsertCoinUI>();
                if (isEnoughCoins()) {
                    z_ReadycsUI2.OK_Active(true);
                    z_ReadycsUI2.CANCEL_Active(true);
                    z_ReadycsUI2.PlayOK_Active(true);
                    z_ReadycsUI2._text.enabled = false;

                    _BeginWaitUI_Seq = 20;
                }
                else {
                    // Refreshed every frame so the text follows App's more-coins state as coins
                    // are inserted.
                    z_ReadycsUI2._text.text = GetCoinMessage();

                    // Timeout and cancel lead to the same cancel path.
                    if (z_ReadycsUI2.isTimerEnd() || z_ReadycsUI2.isCancel()) {
                        UIsound.SE_Cancel();
                        _BeginWaitUI_Seq = 100;
                    }
                }
                break;

            case 20:
                APMInsertCoinUI z_ReadycsUI3 = _InsertCoinUI.GetComponent<APMInsertCoinUI>();

                // OK takes priority over a timeout or cancel reported in the same frame.
                if (z_ReadycsUI3.isOK()) {
                    UIsound.SE_Exact();
                    _BeginWaitUI_Seq = 200;
                }
                else if(z_ReadycsUI3.isTimerEnd() || z_ReadycsUI3.isCancel()) {
                    UIsound.SE_Cancel();
                    _BeginWaitUI_Seq = 100;
                }
                break;

            case 100:
                APMInsertCoinUI z_ReadycsUI4 = _InsertCoinUI.GetComponent<APMInsertCoinUI>();
                z_ReadycsUI4.OK_Active(false);
                z_ReadycsUI4.CANCEL_Active(false);
                z_ReadycsUI4.PlayOK_Active(false);
                z_ReadycsUI4._text.enabled = false;
                _InsertCoinUI.SetActive(false);
                // 1000 and 2000 have no case, so further calls do nothing until BeginWaitUI_Init.
                _BeginWaitUI_Seq = 1000;
                break;


            case 200:
                APMInsertCoinUI z_ReadycsUI5 = _InsertCoinUI.GetComponent<APMInsertCoinUI>();
                z_ReadycsUI5.OK_Active(false);
                z_ReadycsUI5.CANCEL_Active(false);
                z_ReadycsUI5.PlayOK_Active(false);
                z_ReadycsUI5._text.enabled = false;
                _InsertCoinUI.SetActive(false);
                _BeginWaitUI_Seq = 2000;
                break;

        }

        return false;
    }

    //
    public bool isBeginWaitOK()
    {
        if(_BeginWaitUI_Seq == 2000) {
            return true;
        }
        return false;
    }

    //
    public bool isBeginWaitCansel()
    {
        if(_BeginWaitUI_Seq == 1000) {
            return true;
        }

        return false;
    }


    /////////////////////////////////
    //

    public void ABaaS_Load_Error_UI_Init()
    {
        _ABaaSLoadErrorUI_Seq = 0;
    }

    /// <summary>
    /// Returns true while the error screen is still in progress and false once the step reaches
    /// 100, so a caller can poll it every frame until it turns false. Step 0 shows the screen and
    /// starts its timer, step 1 waits for the start switch or a timeout, and step 2 finishes.
    /// </summary>
    public bool ABaaS_Load_Error_UI()
    {
        bool z_next = false;

        switch (_ABaaSLoadErrorUI_Seq) {
            case 0:
                _ABaaSLoadErrorUI.gameObject.SetActive(true);

                _ABaaSLoadErrorUI.ResetTimer();

                _ABaaSLoadErrorUI_Seq++;
                z_next = true;
                break;
            case 1:

                if(_app.isPressStartSwitch() || _ABaaSLoadErrorUI.isTimerEnd()) {
                    _ABaaSLoadErrorUI.gameObject.SetActive(false);


                    _ABaaSLoadErrorUI_Seq++;
                }

                z_next = true;
                break;

            case 2:
                _ABaaSLoadErrorUI_Seq = 100;
                z_next = true;
                break;
        }


        return (z_next);
    }

    /////////////////////////////////
    //
    public void APMParmMessageArea(bool z_center)
    {
        _Telop.SetAdvatiseModeFULL(z_center);
    }





    /////////////////////////////////
    //
    private void ContinueWork()
    {
        // Free play or enough credits shows the start prompt, otherwise the coin message. The text
        // is worked out every frame but only written while the continue display is on.
        string z_mess = "";

        if (isEnoughCoins()) {
            z_mess = _MESS_pressStartButton;
        }
        else {
            z_mess = GetCoinMessage();
        }

        if (_ContinueDisplayEnable == true) {
            _ADV_TEXT.text = z_mess;
        }
    }

    /////////////////////////////////
    //
    public void SetContinueDisplay(bool z_on)
    {
        // While on, InfoUpdate keeps the advertising canvas visible and ContinueWork owns its
        // text.
        _ContinueDisplayEnable = z_on;
    }

    /////////////////////////////////
    //
    public void RegistGameDirector(GameDirector z_director)
    {
        _director = z_director;
    }

    /////////////////////////////////
    //
    public void SetStartTime()
    {
        // Builds a 14-character local-time stamp: a four-digit year, then two-digit month, day,
        // hour, minute and second, zero-padded so the strings sort in time order.
        System.DateTime dt = System.DateTime.Now;
        _StartTime = dt.Year.ToString("0000");
        _StartTime += dt.Month.ToString("00");
        _StartTime += dt.Day.ToString("00");
        _StartTime += dt.Hour.ToString("00");
        _StartTime += dt.Minute.ToString("00");
        _StartTime += dt.Second.ToString("00");
    }
    public void SetEndTime()
    {
        System.DateTime dt = System.DateTime.Now;
        // Same format as SetStartTime, taken at the moment of the call.
        _EndTime = dt.Year.ToString("0000");
        _EndTime += dt.Month.ToString("00");
        _EndTime += dt.Day.ToString("00");
        _EndTime += dt.Hour.ToString("00");
        _EndTime += dt.Minute.ToString("00");
        _EndTime += dt.Second.ToString("00");
    }

    public string GetStartTimeString()
    {
        return _StartTime;
    }

    public string GetEndTimeString()
    {
        return _EndTime;
    }

    /// <summary>
    /// Delegates to the ABaaS controller without a null check, so _abbas must be assigned.
    /// </summary>
    public void ABaasBuffUpdate()
    {
        _abbas.CopyBuffJson();
    }
    /// <summary>
    /// Reports the ABaaS controller's own comparison of its JSON buffer data; it pairs with
    /// ABaasBuffUpdate, which copies that buffer.
    /// </summary>
    public bool isMatchABaasData()
    {
        return _abbas.isMatchJsonBuffData();
    }

}
