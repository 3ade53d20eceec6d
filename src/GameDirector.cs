/*
 * Runs the title screen and the in-game stage loop as two frame-by-frame state machines, picked
 * each frame by _GSceneState (0 for the title, anything else for the main game). Awake restores
 * the process-wide static save manager, death log, options and reach-stage bitfields, then
 * prepares either the title or the current stage. Update then calls titleProc or mainGameProc;
 * each switch reads the static _gameState, usually stores a target in _nextState and parks in a
 * fade-wait state until the fade finishes, then moves on or loads another scene through
 * AssetBundleMN. Static fields carry score, stocks, stage IDs, difficulty and reached stages
 * across scene loads. When an APMController is found, title play instead goes through server
 * login, the APM_AbaasProc sequence (remote save download, name entry, custom menu, continue
 * choice), and uploads on continue or game over.
 */
using AimeCs;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering.PostProcessing;
using QP2;

/// <summary>
/// Most run state is static so it survives scene loads, while the public instance fields are scene
/// references set in the Inspector and are only valid while their scene is loaded.
/// </summary>
public class GameDirector : MonoBehaviour {
	/// <summary>
	/// States before TITLE_BOOT are handled by mainGameProc and the rest by titleProc. The order
	/// matters: isAPMStartButtonPermit treats every value from TITLE_APM_PROC to the end as an APM
	/// title state, and Start compares _gameState with 0 (BOOT), so a new state must be added in
	/// the right block.
	/// </summary>
	public enum GAME_ST : int {
		BOOT = 0,					//	起動中
		GAME_INIT,					//	ゲーム進行前の初期化
		GAME_FADEIN_WAIT,
		GAME_READY,					//	ゲーム始める前
		GAME_READY_WAIT,
		GAME_READY_WAIT2,
		GAME_READY_BOSS_EV,
		GAME_PROC,					//	ゲーム中
		GAME_DEAD_IN_WAIT,
		GAME_DEAD,					//	主人公死亡時
		GAME_DEAD_RETURN,
		GAME_RESULT,
		GAME_RESULT_WAIT,
		GAME_CLARE_PROC,			//	玉座クリア演出終了待ち
		GAME_CLARE_PROC_WAIT,
		GAME_CLARE_NEXT,
		GAME_FADEOUT_WAIT,
		GAME_PAUSE,					//	ポーズ状態
		GAME_PAUSE_RETURN,          //	ゲームリターン
		GAME_PAUSE_MULTI_CHECK,              //	マルチチェック
		GAME_PAUSE_MULTI_CHECK_WAIT,
		GAME_PAUSE_MULTI_CHECK_WAIT_SINGLE,
		GAME_OPTION,
		GAME_TO_TITLE,
		GAME_CONTINUE_PROC,			//	コンティニュー確認
		GAME_CONTINUE_RETURN,
		GAME_NAME_ENTRY_PROC,
		GAME_GAMEOVER_PROC,
		GAME_GAME_REBOOT,
		GAME_LAST_NAME_ENTRY_PROC,
		GAME_TUTL_RESTART,			//	チュートリアルでのリスタート
		GAME_TUTL_RESTART_WAIT,		//	チュートリアルでのリスタート待ち
		GAME_EVENT_START,
		GAME_EVENT_PROC,
		GAME_EVENT_END,
		GAME_EVENT_OP,
		GAME_EVENT_ED,

		TITLE_BOOT,
		TITLE_INIT,
		TITLE_FADEIN_WAIT,
		TITLE_PROC_IN,
		TITLE_PROC,
		TITLE_PROC_GAME_LEVEL_WAIT,
		TITLE_PROC_CONTINUE_LEVEL_WAIT,
		TITLE_PROC_CONTINUE_WAIT,
		TITLE_FADEOUT_WAIT,
		TITLE_TO_START,
		TITLE_TO_CONTINUE_START,
		TITLE_OPTION,
		TITLE_OPTION_RETURN,
		TITLE_SUB_MENU,
		TITLE_ACHIVEMENT,
		TITLE_CUSTAM,
		TITLE_SUB_MENU_RETURN,
		TITLE_HISCORE,
		TITLE_HELP,
		TITLE_HELP_RETURN,
		TITLE_EXIT,
		TITLE_MULTI_CHECK,
		TITLE_MULTI_CHECK_WAIT,
		TITLE_MULTI_CHECK_LEVEL_WAIT,
		TITLE_APM_PROC,
		TITLE_APM_AIME_WAIT,
		TITLE_APM_SERVER_WAIT,
		TITLE_APM_ACCESS_CODE_WAIT,
		TITLE_APM_RANKING_WAIT,
		TITLE_APM_ABAAS_WAIT,
		TITLE_APM_PLAY_BEGIN_WAIT,
		TITLE_APM_PLAY_BEGIN_WAIT_END,
	}

	/// <summary>
	/// Explicit values keep the stored numbers stable; TEST sits outside the 0..5 range.
	/// </summary>
	public enum PLATFORM : int {
		STEAM_PC = 0,
		SWITCH = 1,
		ARCADE = 2,
		PLAYSTATION = 3,
		MOBILE_IOS = 4,
		MOBILE_ANDROID = 5,
		TEST = -1,
	}

	//	難易度設定
	public enum DIFF_ST : int {
		/// <summary>
		/// Difficulty picks which reach-stage bitfield is written and how long a run lasts: NORMAL
		/// runs to _stageMax, EASY to order 24 outside APM, VERY_EASY to order 16 (see
		/// isFinalStageOrder).
		/// </summary>
		VERY_EASY = 0,
		EASY,
		NORMAL,
	}

	/// <summary>
	/// MULTI makes PlayModeChangeUpdate activate the second player object; SINGLE disables it.
	/// </summary>
	public enum GAME_MODE : int {
		SINGLE = 0,
		MULTI,
	}
	// GameEventData.DATA_ST._trigerType as GameEventManager handles it (TRIGER.TYPE names the rows).
	public enum trigerID : int { NONE = 0, ITEM, INOUT, CAMERASHAKE, }
	// GameEventData00's events are 0..18; GameEventManager sizes its seen flags by MAX.
	public enum eventID : int { MAX = 19, }
	// One player on every pad merged (InputREW), Lilinor alone with Zasha off (PlayerZasha).
	public static class PlayMode { public const GAME_MODE MANUAL = GAME_MODE.SINGLE; }
	public static class GameMode { public const GAME_MODE PLAY_L = GAME_MODE.SINGLE; }
	public static class PLATFORM_ST { public const PLATFORM STEAM = PLATFORM.STEAM_PC; }
	// _language values: the text tables' order (5-7 hold the Spanish, German and French texts).
	public static class GameSkin { public const int USA = 0, JPN = 1, CHS = 2, CHT = 3, KOR = 4, POR = 5, IND = 6, IND_BAL = 7; }
	// _resolutions values as Resolution() reads them; 3 is the always-full-screen mode.
	public static class Resolutions { public const int WINDOW43p = 0, WINDOW11p = 1, FULLp = 3; }

	/// <summary>
	/// _platform is only given this default here.
	/// </summary>
	public static PLATFORM	_platform = PLATFORM.SWITCH;
	/// <summary>
	/// Copied from _thisSceneID in Awake; 0 runs the title machine, 1 runs the main-scene setup in
	/// Awake, and any non-zero value runs mainGameProc in Update.
	/// </summary>
	public static int _GSceneState = 0;
	/// <summary>
	/// Position in the play sequence. For stage IDs 32 and above it is the ID minus 16, so the
	/// alternate route 32..39 is numbered as orders 16..23.
	/// </summary>
	public static int _stageOrder = 0;
	/// <summary>
	/// Area and room come from this ID: area = ID / 8, room = ID % 8 + 1. For example 18 is area 2,
	/// room 3, loaded as file Stage03_03.
	/// </summary>
	public	static int _stageID = 0;     
	public	static int _rootType = 0;	//	0:Normal	1:Root
	public static int _orbState = 0;
	/// <summary>
	/// Static so the static isAPMStartButtonPermit and GameDirectorRebootState can read and reset
	/// it, and so it carries over when a scene is reloaded.
	/// </summary>
	private static GAME_ST _gameState = GAME_ST.BOOT;
	/// <summary>
	/// Target state a fade-wait state switches to once the fade has finished.
	/// </summary>
	private GAME_ST _nextState;
	/// <summary>
	/// State at the end of the previous frame; GAME_CLARE_PROC compares with it to start the clear
	/// music only on its first frame.
	/// </summary>
	private GAME_ST _beforeState;
	/// <summary>
	/// 1 while play must be held (setup, fades, events, pause, death); read through
	/// isProggressBlock and set by ProgressBlocON/OFF.
	/// </summary>
	public static int _progressBrock = 0;
	/// <summary>
	/// Stage picked before a run starts; StartGameInTitleMenu and the continue paths copy it into
	/// _stageID.
	/// </summary>
	public static int _stageNoResv = 0;
	/// <summary>
	/// Set in Awake to 32, or 40 in order play mode, and used to find the last and final stage
	/// orders on NORMAL.
	/// </summary>
	private int _stageMax = 32;
	public static int _gameCount = 0;
	public static int _gameScore = 0;
	public static int _myScore = 0;
	/// <summary>
	/// Spare lives; GAME_DEAD retries the stage while it is above 0 and otherwise goes to name
	/// entry or continue.
	/// </summary>
	public static int _playerStock = 2;
	/// <summary>
	/// Blood carried from stage to stage; given to the player in Awake and read back when a stage
	/// is cleared.
	/// </summary>
	public static int _bloodStock = 4;
	/// <summary>
	/// Twenty entries kept in descending order; loaded from the save in Awake and updated by
	/// SetHiScore.
	/// </summary>
	public static int[] _hiScores = new int[20];
	public static SaveManager _saveData = null;
	public static DeathLogData _DeathLogData = null;
	/// <summary>
	/// Seconds the access button has been held, reset on release; see APMAccessButtonTimer.
	/// </summary>
	private float _APM_accessTimer = 0f;
	public int _thisSceneID = 0;
	public GameObject _MainCamera        = null;
	public GameObject _player			= null;    //	主人公機体
	public GameObject _player2			= null;    //	主人公機体	対戦用
	public TextMeshProUGUI	_GameTimerUI   = null;		//	ゲームタイマー
	public TextMeshProUGUI	_GameScoreUI = null;
	public TextMeshProUGUI _GameStockUI = null;
	public GameObject _SpecialAbirityUI = null;
	public GameObject _BloodGage = null;
	public GameObject _UI_set = null;
	public GameObject _UI_battle   = null;		//	通常プレイで使うUI
	public GameObject _IceEffect   = null;
	public GameObject _continue   = null;
	public GameObject _nameEntry   = null;
	public GameObject _postVolume = null;
	/// <summary>
	/// Counts down during play; once it reaches 0 it is held at 0 and the APA enemies start to
	/// appear.
	/// </summary>
	private float _GameTimer = 0.0f;
	public float _GameTimerDefault = 120f;
	public GameObject _APAenemy		= null;	//	APAの敵ヘッドマウスを点灯
	private int _bgmID = 1;
	public List<GameObject> _enemys = null;
	public FadeScreen _fade = null;
	public FadeScreenOver _fadeOver = null;
	/// <summary>
	/// Number of APA enemies spawned after time-up this stage, at most 4; reset in GAME_INIT.
	/// </summary>
	private int _APAcount = 0;
	/// <summary>
	/// Countdown between APA spawns; it keeps falling during play, so it is already negative at
	/// time-up and the first spawn happens at once.
	/// </summary>
	private float _APAtime = 0;
	//----------EditMode
	public bool _editMode = false;//!< 置きっぱなしエディットモード
	public bool _stageLoadUpdate = false;//!< タイルロード機能
	public bool _allStageOn = false;//!< 道中すべて解放
	public bool _allColorOn = false;//!< 全ての色を解放
	//----------EditMode
	public Scene _currentScene;
	public GameObject _GapScreen;
	private TitleButtonControl _titleButtons = null;
	private UItitleSubMenu _titleSubMenu = null;
	public static ShaderVariantCollection _Shader = null;
	private SoundManager _sound;
	private string[] _stageNameJP = { "外壁", "遺跡", "地下水路", "錬金施設", "埋没神殿" };
	private OrbControl _orb;
	/// <summary>
	/// Set when the pause menu closes so the same Menu press cannot pause again on the next frame;
	/// cleared on any frame without a fresh Menu press.
	/// </summary>
	bool _menuLock = false;//	ポーズメニューボタン押しっぱなし防止ロック
	bool _bossMode = false;
	bool _IceBurn = false;
	private bool _pause = false;
	/// <summary>
	/// Count of reached stages as kept by the save; Awake raises it by one when the entered order
	/// equals it.
	/// </summary>
	public static int _ReachStageMax = 0;			//	一番奥のステージ
	/// <summary>
	/// Each list is 8 bytes, one bit per stage ID: stage n is bit n % 8 of byte n / 8, giving room
	/// for IDs 0..63 of which 0..39 are used.
	/// </summary>
	public static byte[] _ReachStageListN = new byte[8];			//	Normal一番奥
	public static byte[] _ReachStageListE = new byte[8];			//	Easy一番奥
	public static byte[] _ReachStageListVE = new byte[8];			//	Very Easy一番奥
	/// <summary>
	/// Five areas of 8 rooms, so GetAllStageMax gives 40.
	/// </summary>
	public static int _AreaMax = 5;						//	エリアの数
	/// <summary>
	/// Frame countdown used by the pad-switch waits.
	/// </summary>
	private int _multiSyncWait = 0;
	public static int _language = 1;
	public static int _fullScreen = 1;
	public static int _resolutions = 0;
	public static float _playScoreTime = 0f;
	public static string _varsion = "1.0.2";
	public static bool _playerInvincible = false;
	public static int _playerBodyType = 0;
	public static int _playerUmbleraType = 0;
	//--------------
	public static int[] _playerBodys = new int[16];	//!< 使用可能体
	public static int[] _playerUmbleras = new int[16];//!< 使用可能傘
	public static bool _bossEventPlay = true;
	private GameObject _StageSelect = null;
	private GameObject _ContinueStageSelect = null;
	private GameObject _GameLevelSelect = null;		//	プレイ難易度オブジェクト
	private ExObjectManager _ExObject;
	private GameEventManager _event;
	public bool _shotActive = false;
	public bool _tutrialTriger00 = false;
	public bool _tutrialEvent00 = false;
	public bool _pauseLock = false;//!<	ポーズ抑制

	public static float _FlashValue = 2.5f;
	public static GameObject _steam = null;      // Stimer

	//---------
	//	手探り探索中のフラグ
	public static int _deathLogEnable = 1;                  // デス記録モード 
	public static APMController _apm = null;
	private static GameObject _staticCamera = null;
	public static bool _APM_Tutrial_run = false;
	public static GAME_MODE _gameMode = GAME_MODE.SINGLE;

	//---------
	public static string[] _stageName = 
		{"Outer Coat","Ruin","Underground\nWaterway","Alchemy Facility","Forgotten\nShrine"
	};
	private bool _StageSelectOn = true;
	//---------

	private static bool _tutrialOn = false;
	/// <summary>
	/// Order play: 40 stages, and SetNextStage jumps from ID 24 to 32 instead of running 24..31 as
	/// the last stretch.
	/// </summary>
	public static bool _OrderPlayMode = false;
	/// <summary>
	/// Set by a door in the level; 1 makes SetNextStage send ID 16 to the alternate route at 32.
	/// </summary>
	public static int _exitDoorID = 0;		//!< ドアの場所
	public UINumberSet _starUI;
	/// <summary>
	/// Stars collected this stage; StarUI_update compares it with _StarCountOld to play the zoom
	/// only when it grows.
	/// </summary>
	public static int _StarCount = 0;
	public static int _StarCountOld = 0;
	/// <summary>
	/// Set from outside to open the pause menu on the next play frame, even under the pause lock.
	/// </summary>
	public static bool _forcePause = false;
	/// <summary>
	/// Attract-mode demo run on APM; _DemoPlayStartButton and _DemoPlayAccessCode record that a
	/// start or access-code request came in during the demo.
	/// </summary>
	public static bool _DemoPlay = false;
	public static bool _DemoPlayStartButton = false;
	public static bool _DemoPlayAccessCode = false;
	/// <summary>
	/// Attract-loop step 0..7: even steps show the ranking, odd steps run a demo.
	/// </summary>
	public static int _DemoPlayPhase = 0;
	public static bool _Activate = false;
	public static int _continueCount = 0;
	/// <summary>
	/// Stage ID the current run started from.
	/// </summary>
	private static int _startingStageID = 0;
	/// <summary>
	/// Seek position for the stage BGM; only the boss of stage 31 uses a non-zero value.
	/// </summary>
	private float _bgmStartTime = 0f;
	/// <summary>
	/// Short guard, in seconds, after an event starts and ends before Attack can advance it or play
	/// resumes.
	/// </summary>
	private float _eventWait = 0f;

	//	開始シーケンス確認用ステート
	private enum APM_ABAAS_PAROC : int
	{
		/// <summary>
		/// Steps of APM_AbaasProc, run while the title is in TITLE_APM_ABAAS_WAIT. The four
		/// CUSTAM_END_WAIT steps each last one frame so the gap screen stays up while local data is
		/// rewritten.
		/// </summary>
		ABAAS_START = 0 ,		//	起動初期値　＆　ゲームスタート専用
		ABAAS_WAIT,		//	アバースプレイ時データローディング中待機
		ABAAS_LOAD_ERROR_WAIT ,	//	アバースエラー発生時ウインドウ処理待ち
		APM_BEGIN_WAIT ,		//	決済開始待ち
		NAME_ENTRY_START ,		//	ネームエントリー開始
		NAME_ENTRY_WAIT,		//	ネームエントリー完了待ち
		CUSTAM_START ,			//	リモートカスタム開始
		CUSTAM_WAIT ,			//	リモートカスタム終了待ち
		CUSTAM_END_WAIT_00 ,	//	リモートカスタム終了完了待ち（ローカルデータ書き換え）
		CUSTAM_END_WAIT_01 ,	//	リモートカスタム終了完了待ち（ローカルデータ書き換え）
		CUSTAM_END_WAIT_02 ,	//	リモートカスタム終了完了待ち（ローカルデータ書き換え）
		CUSTAM_END_WAIT_03 ,	//	リモートカスタム終了完了待ち（ローカルデータ書き換え）
		CUSTAM_END_WAIT_04 ,	//	リモートカスタム終了完了待ち（ローカルデータ書き換え）
		CUSTAM_FINISH ,			//	リモートカスタム終了待ち
		CONTINUE_WAIT,			//	コンティニュー　待ち
		GAME_START ,			
		ABAAS_END_WAIT,			//	アバース完了待ち
	}
	/// <summary>
	/// When set, ABAAS_START skips the download and ABAAS_WAIT takes the load-error path; the
	/// data-error flag instead forces the guest path after a good load.
	/// </summary>
	public bool _FORCE_ABAAS_ERROR = false;
	public bool _FORCE_ABAAS_DATA_ERROR = false;
	private APM_ABAAS_PAROC _AbaassSeq = APM_ABAAS_PAROC.ABAAS_START;
	/// <summary>
	/// Seconds left to wait for the server before giving up in TITLE_APM_SERVER_WAIT; set to 10
	/// each time a server check is called.
	/// </summary>
	private float _AbaassServerWait = 0f;	//	サーバーエントリー待ち
	private float _AimeEndWait = 0f;		//	Aime結果受け取り
	private float _APMAdvTimer = 0f;		//	制作社ロゴ遷移時間
	private static float _APMRankingUpdateTimeRange = 600f;//	ランキングアップデートは10分間隔
	/// <summary>
	/// Starts at the full 600 s interval, so the first ranking refresh comes ten minutes into the
	/// attract loop unless CallRankingUpdate zeroes it.
	/// </summary>
	private static float _APMRankingUpdateTimer = _APMRankingUpdateTimeRange;//	ランキングアップデートは10分間隔
	private int _RankingUpdatePhase = 0;
	public static DIFF_ST[] _DiffList = { DIFF_ST.VERY_EASY, DIFF_ST.EASY, DIFF_ST.NORMAL};
	public static DIFF_ST _DifficultyLevel = DIFF_ST.NORMAL;
	public static int _GameLevelViewCallType = 0;          //!<  ゲームレベル画面をモードに合わせて作成
	/// <summary>
	/// _ExColorIDTbl, _ExColorName, _ExColorBatColor and _ExColorFileID are parallel 12-entry
	/// tables read with the same index.
	/// </summary>
	public static int[] _ExColorIDTbl =
		{ 0,2,5,6,3,4,7,1,8,0,0,0};
	public static string[] _ExColorName =
		{ "Akatsuki UNI","Santa Dress","Prototype","Twintail","Maid Dress", "Mochizuki HIMARI","Harpy Armor","Ultimate Armor","Snow Dress","unKnown","unKnown","unKnown"};
	public static int[] _ExColorBatColor =
		{ 1,0,0,0,3,0,1,1,0,0,0,0};
	public static int[] _ExColorFileID =
		{ 6,7,8,10,11,12,13,14,16,0,0,0};
	/// <summary>
	/// Single-bit masks by bit position, used by IsBit, BitOn and BitClear.
	/// </summary>
	private static byte[] _BitTbl = {1,2,4,8,16,32,64,128 };
	public static int _APMStageCount = 0;
	/// <summary>
	/// Extra delay after the fade before TITLE_TO_START loads the next scene; StartGameInTitleMenu
	/// sets it to 0.5 s.
	/// </summary>
	private float _SceneWait = 0f;			//	シーン遷移用ブランク
	/// <summary>
	/// Last event trigger reported by SetEventTrigerID; the tutorial starts it at -1.
	/// </summary>
	private int _LastEventTrigerID = 0;
	/// <summary>
	/// Auto-advance countdown for events on APM; set to 8 s at event start and whenever the event
	/// manager asks for a reset.
	/// </summary>
	float _APMTimer = 0f;

	// Use this for initialization
	void Awake() {
		// カレントシーンを取得
		_currentScene = SceneManager.GetActiveScene();
		// Kept in a static so MainCameraPos can serve the camera position without an instance.
		_staticCamera	= _MainCamera;
		InputEX.CallEventSystemUpdate();
		// The scene ID from the Inspector decides which setup below runs and which machine Update
		// drives.
		_GSceneState = _thisSceneID;
		// The GetAPM lookup that follows must run before LoadDataUpdate, which reads _apm for the
		// volume overrides.
		APMController._SystemMessageLock = false;

		//	互換性を取る為
		GetAPM();
		//--------------------------

		// カレントstaticルーチン初期化
		if (_saveData == null){
			// Only while _saveData is null; because it is static, later scene loads reuse the same
			// manager and skip these defaults.
			InputEX.BindInit();
			// デフォルト値	状態保存
			_language = GetHardwareLanguage();
			_saveData = new SaveManager();
			_saveData.SetDefaultOptions(_language , _resolutions , _fullScreen, 200, 200);
			_saveData.SetUp();
		}

		// Death Log Save Manager
		if (_DeathLogData == null){
			// The death log is created once in the same way and shared by every later scene.
			_DeathLogData = new DeathLogData();
			_DeathLogData.Init();
		}

		//	起動毎に実行
		LoadDataUpdate();

		// Re-applies the restored screen mode; FullScreen also sets _fullScreen again.
		if (_fullScreen != 0){ FullScreen(true); } else { FullScreen(false); }
		_ReachStageMax = _saveData.GetSaveBlock().GetMaxStage();
        // Copies each difficulty's saved bitfield into the static lists; Array.Copy throws if a
        // saved array is longer than the 8-byte destination.
        byte [] N = _saveData.GetSaveBlock().GetReachStage(DIFF_ST.NORMAL);
        int iSize = N.Length;
        System.Array.Copy(N, _ReachStageListN, iSize);
        byte [] E = _saveData.GetSaveBlock().GetReachStage(DIFF_ST.EASY);
        iSize = E.Length;
        System.Array.Copy(E, _ReachStageListE, iSize);
        byte[] VE = _saveData.GetSaveBlock().GetReachStage(DIFF_ST.VERY_EASY);
        iSize = VE.Length;
        System.Array.Copy(VE, _ReachStageListVE, iSize);
		//----------　StageSelect立ち上がらなかったらブチギレる
		if (_allStageOn)
		{
			// Debug unlock: marks every bit in all three lists as reached and sets the count to
			// 40.
			_ReachStageMax = 40;
			if (_ReachStageMax == 40)
			{
				ReachStageListAllOn();
			}
		}
		//---------

		if (_GSceneState == 0) {
			// Title scene: resets run values before a new game. Stock comes from the APM setting
			// minus one, or 2 without APM.
			setState(GAME_ST.TITLE_BOOT);
			_bloodStock = 0;
			_playerStock = GetAPMPlayerStock(2);
			_myScore = 0;
			_gameScore = 0;
			_continueCount = 0;
			_playScoreTime = 0;
			_tutrialOn = true;
			_bossEventPlay = true;
			if (_StageSelect == null)
			{
				// The stage-select UI is found by name and hidden until TITLE_PROC_IN shows it; if
				// it is missing, StartGameInTitleMenu forces stage 0.
				_StageSelect = GameObject.Find("UI_ex");
				if (_StageSelect)
				{
					_StageSelect.SetActive(false);
				}
			}
			APMParmMessageCenter(true);
		}
		//------------Main Scene
		else if (_GSceneState == 1) {
			// Main scene starts in BOOT; Start then moves BOOT to GAME_INIT, so the first Update
			// runs the stage setup.
			setState(GAME_ST.BOOT);
			_progressBrock = 1;
			_UI_set.SetActive(true);
            //	最大値更新処理	
            if (_ReachStageMax == _stageOrder)
			{
				// Entering the stage whose order equals the reached count extends it by one and
				// saves it; for example count 5 and order 5 store 6.
				++_ReachStageMax;
				_saveData.GetSaveBlock().SetMaxStage(_ReachStageMax);
			}
			DG.Tweening.DOTween.Init();
            _enemys = new List<GameObject>();
			//	検査
			if (_tutrialOn)
			{
				// The tutorial only applies to order 0; any later order clears the flag for the
				// rest of the run.
				if (_stageOrder > 0)
				{
					_tutrialOn = false;
				}
			}
			if (_tutrialOn == false)
			{
				// Marks the entered stage reached for the current difficulty and writes only that
				// difficulty's list into the save block.
				SetReachStageFlag(_stageID);
                if( _DifficultyLevel == DIFF_ST.NORMAL)
                {
                    _saveData.GetSaveBlock().SetReachStage(_ReachStageListN, _DifficultyLevel);
                }
                if (_DifficultyLevel == DIFF_ST.EASY)
                {
                    _saveData.GetSaveBlock().SetReachStage(_ReachStageListE, _DifficultyLevel);
                }
                if (_DifficultyLevel == DIFF_ST.VERY_EASY)
                {
                    _saveData.GetSaveBlock().SetReachStage(_ReachStageListVE, _DifficultyLevel);
                }
			}
			//-------------
			//	リスタート対策RULE
			int stage = _stageID / 8 + 1;
			// Example: _stageID 18 gives stage 3, room 3 and file Stage03_03. IDs 32..39 give
			// stage 5 and load the alternate files, so 35 loads Stage03_04_ex.
			int room = _stageID % 8 + 1;
			string LoadFile = "Stage" + stage.ToString("00") + "_" + room.ToString("00");//!< マップデータファイルのロード
			if (stage == 5)
			{
                LoadFile = "Stage03_" + room.ToString("00") + "_ex";
            }
			// With tile loading off the name is cleared and LoadFile is empty, so the assignment
			// below also writes an empty name; in edit mode with loading on, the current name is
			// left as set.
			if (_stageLoadUpdate == false)
			{
                LoadFile = "";
			    gameObject.GetComponent<TileRebuilder>()._loadFileName = "";
			}
            if (_editMode == false)//!< EdirMode起動ならfalse
			{
				gameObject.GetComponent<TileRebuilder>()._loadFileName = LoadFile;
			}
			if (_DemoPlay)
			{
				_tutrialOn = false;
			}
			// The tutorial replaces the map with tutorial00, locks most player actions and starts
			// with 5 blood; demo runs cleared the flag just above.
			if (_tutrialOn)
			{
				PlayerActionLock();
				_bloodStock = 5;
				gameObject.GetComponent<TileRebuilder>()._loadFileName = "tutorial00";
				_LastEventTrigerID = -1;
			}

            _player.GetComponent<Player>().setBloodCount(_bloodStock);
			_IceEffect.SetActive(false);
			_ExObject = gameObject.GetComponent<ExObjectManager>();
			_event = gameObject.GetComponent<GameEventManager>();
			_event.dataInit();
			GetStageObjManager()._orbSep.SetActive(false);

			SaveDataBlock saveData = _saveData.GetSaveBlock();
			// Twenty save entries feed the in-memory table used by GetHiScoreIndex and SetHiScore.
			for (int i = 0; i < 20; i++)
			{
				_hiScores[i] = saveData.GetHiScore(i)._score;
			}
			if (_OrderPlayMode)
			{
				_stageMax = 40;
			}
			else
			{
				_stageMax = 32;
			}
			AbilityUI(_bloodStock);
            StarReset();        //	★初期化
		}
		_Activate = true;
	}
	void Start() {
		// Only the main scene counts games. Scene-loading paths set _gameState to BOOT first, so
		// this normally starts the stage; any other leftover state is kept.
		if (_GSceneState == 1) {
			UnityEngine.Debug.Log("gameCount = " + _gameCount);
			++_gameCount;
			if (_gameState == 0) {
				_gameState = GAME_ST.GAME_INIT;
			}
		}
	}

	// Update is called once per frame
	void Update() {
		// Both machines run every frame; SoundManagerPosition then keeps the sound object near the
		// camera.
		if (_GSceneState == 0) {
			titleProc();
		}
		else {
			mainGameProc();
		}
		SoundManagerPosition();
	}

	/// <summary>
	/// Compares against the static state, so any GameDirector instance gives the same answer.
	/// </summary>
	public bool isState(GameDirector.GAME_ST z_st) {
		if (_gameState == z_st) { return (true); }
		return (false);
	}
	/// <summary>
	/// Returns true when the state was already z_st and nothing changed, and false when it
	/// switched.
	/// </summary>
	public bool setState(GameDirector.GAME_ST z_st) {
		if (_gameState == z_st) { return (true); }
		_gameState = z_st;
		return (false);
	}
	public bool isProggressBlock() {
		if (_progressBrock != 0) {
			return (true);
		}
		return (false);
	}
	/// <summary>
	/// Maps the reserved stage to an order; IDs of 32 and above take 16 off, so 35 becomes order
	/// 19.
	/// </summary>
	public void initGameParam () {
		_stageID = _stageNoResv;
		if (_stageID < 32)
		{
			_stageOrder = _stageID;
		}
		else
		{
			_stageOrder = _stageID - 16;
		}
		_progressBrock = 0;
		initStageParam();
	}
	public void initStageParam() {
		_orbState = 0;
		_progressBrock = 0;
	}
	/// <summary>
	/// Refreshes the HUD each frame. The gauge value is blood times 2, clamped to 0..10, so 3 blood
	/// shows 6 and 7 blood shows 10.
	/// </summary>
	void UItextProc() {
		_GameTimerUI.text = _GameTimer.ToString("0.00");
		_GameStockUI.text = _playerStock.ToString("0");
		_GameScoreUI.text = _gameScore.ToString("0");
        StarUI_update();
        //-------------------
        //  ゲージの微調整
        int BloodCount = _player.GetComponent<Player>().getBloodCount();
        int SuckCount = _player.GetComponent<Player>()._suckCount;
        float Gage = Mathf.Clamp(BloodCount * 2f, 0f, 10f);
        _BloodGage.GetComponent<BloodGage>().SetBlood(Gage, SuckCount);
        AbilityUI(BloodCount);
        //------
	}
	void mainGameProc() {
		UItextProc();
		//---------
		//	APMがボタンを押したら
		APMParmMessageCenter(false);
		APMDemoplayStartButtonWatch();
		//---------

		GAME_ST beforeState = _gameState;
		switch (_gameState) {
			case GAME_ST.GAME_INIT:	//	アサルトオペレーション開始
				// The sound manager is fetched here because the ready, boss and clear states use
				// _sound.
				_sound = SingletonMonoBehaviour<SoundManager>.Instance;
				_gameState = GAME_ST.GAME_READY;
				_nextState = _gameState;
				// In the tutorial the timer is only set on the first APM entry; a tutorial restart
				// keeps the time left so GAME_TUTL_RESTART can see it has run out.
				if (_tutrialOn)
                {
                    if (_APM_Tutrial_run)
                    {
                        // APM版は最初のステージは有限
						//	仕様：APMはチュートリアルを表示後にタイマーを戻す
                        _GameTimer = 300f;
						_APM_Tutrial_run = false;
                    }
                }
                else
                {
					// 標準
                    _GameTimer = _GameTimerDefault;
                }
                _APAcount = 0;
                // Play stays blocked until GAME_READY_WAIT2 sees the ready display finish.
                ProgressBlocON();
				GetComponent<BG_Manager>().BG_Update(_stageID);
                // BossModeCheck must run here: it sets _bossMode for the branch below and _bgmID
                // and _bgmStartTime used by GAME_READY.
                BossModeCheck();
				AnotherDoorCheck();
                // A boss stage with its event pending waits in GAME_READY_BOSS_EV after the fade;
                // a boss stage without it shows the battle UI now and takes the normal ready path.
                if ( _bossMode && _bossEventPlay)
				{
					_nextState = GameDirector.GAME_ST.GAME_READY_BOSS_EV;
				}
				else if (_bossMode)
				{
					_UI_battle.SetActive(true);
				}
				_player.GetComponent<Player>().SetPlayerForm(_playerBodyType, _playerUmbleraType);
				_player.GetComponent<Player>().SetAlpha(1.0f);
				_player.GetComponent<Player>().StartSetUp();
				_fade.FedeIn(1f);
				// The fade-in wait then switches to _nextState, which is GAME_READY or
				// GAME_READY_BOSS_EV.
				_gameState = GAME_ST.GAME_FADEIN_WAIT;
				break;
			case GAME_ST.GAME_FADEIN_WAIT:
				if (_fade.isFadeWork() == false) {
					_gameState = _nextState;
				}
				break;
			case GAME_ST.GAME_FADEOUT_WAIT:
				if (_fade.isFadeWork() == false) {
					_gameState = _nextState;
				}
				break;
			case GAME_ST.GAME_DEAD_IN_WAIT:
				ProgressBlocON();
				break;
			// A demo run simply returns to the title. Otherwise the death is logged and a spare
			// life means a retry; with none left a ranking score goes to name entry (outside APM)
			// and anything else to the continue screen.
			case GAME_ST.GAME_DEAD:
				ProgressBlocON();
				if (_DemoPlay)
				{
					_gameState = GAME_ST.GAME_TO_TITLE;
					_nextState = _gameState;
					_fade.FedeOut(0.5f);
					_gameState = GAME_ST.GAME_FADEOUT_WAIT;
				}
				else
				{
					AddDeathLog();
	                if (_playerStock > 0)
	                {
	                    _gameState = GAME_ST.GAME_DEAD_RETURN;
						_nextState = _gameState;
						_fade.FedeOut(0.5f);
						_gameState = GAME_ST.GAME_FADEOUT_WAIT;
	                }
	                else
	                {
	                    // -1 means the score does not enter the table.
	                    int top = GetHiScoreIndex(_gameScore);
						bool HiScore = false;
						if (top >= 0)
						{
							HiScore = true;
						}
						if (HiScore && isAPM_enabled() == false)
						{
							_nameEntry.SetActive(true);
	                        _nameEntry.GetComponent<InputNameView>().SetUpNameEntry();
	                        _gameState = GAME_ST.GAME_NAME_ENTRY_PROC;
							//	ハイスコアの場合の処理・名前入力へ
						}
						else
						{
	                        _continue.SetActive(true);
	                        _continue.GetComponent<ContinueView>().SetUpContinue();
							_gameState = GAME_ST.GAME_CONTINUE_PROC;
						}
	                    //	ゲームオーバー
	                }
				}
				break;
			// Fades out and restarts the tutorial in place. On APM with the timer at 0 the second
			// block overwrites the target so the tutorial ends through the clear path instead.
			case GAME_ST.GAME_TUTL_RESTART:
				_gameState = GAME_ST.GAME_TUTL_RESTART_WAIT;
				_nextState = _gameState;
				_fade.FedeOut(0.5f);
				_gameState = GAME_ST.GAME_FADEOUT_WAIT;
				if (isAPM_enabled() == true)
				{
					if (_GameTimer <= 0f)
					{
						_gameState = GAME_ST.GAME_CLARE_PROC_WAIT;
						_nextState = _gameState;
						_fade.FedeOut(0.5f);
						_gameState = GAME_ST.GAME_FADEOUT_WAIT;
					}
				}
				break;
			// Rebuilds the tutorial map, re-locks actions and restarts events, then goes back to
			// GAME_INIT without loading a scene.
			case GAME_ST.GAME_TUTL_RESTART_WAIT:
				ProgressBlocON();
				_enemys.Clear();
				gameObject.GetComponent<TileRebuilder>().StageBuiled(0,false);
				_UI_set.SetActive(true);
				PlayerActionLock();
				_event.Restart();
				_gameState = GAME_ST.GAME_INIT;
				break;
			// Waits until the boss event clears _bossEventPlay, then starts the ready display;
			// stage 31 leaves the BGM to its event.
			case GAME_ST.GAME_READY_BOSS_EV:
				if (!_bossEventPlay)
				{
					_UI_set.GetComponent<UIreadyControl>().WorkStart(GetStageName(_stageID), _stageID / 8 + 1, _stageID % 8 + 1);
					_UI_battle.SetActive(true);
					if (_stageID != 31)
					{
						_sound.PlayBgm(_bgmID,true);
					}
					_gameState = GAME_ST.GAME_READY_WAIT2;
				}
				APM_DemoplayReturn(false);
				break;
			// Starts the stage BGM from its seek point and the ready display; the tutorial shows
			// ENTRANCE with 0 and 0 instead of area and room.
			case GAME_ST.GAME_READY:
				_sound.PlayBgm(_bgmID,true,_bgmStartTime);
				_gameState = GAME_ST.GAME_READY_WAIT;
                UIreadyControl UI = _UI_set.GetComponent<UIreadyControl>();
				if (_tutrialOn)
                {
					UI.WorkStart("ENTRANCE", 0, 0);
				}
				else
                {
					UI.WorkStart(GetStageName(_stageID), _stageID / 8 + 1, _stageID % 8 + 1);
				}
				// Only non-boss stages run the automatic camera move that GAME_READY_WAIT waits
				// for.
				if (!_bossMode)
				{
					_MainCamera.GetComponent<GameCamera>().ReadyAutoCameraTriger();
				}
				APM_DemoplayReturn(false);
				break;
			case GAME_ST.GAME_READY_WAIT:
				if (_MainCamera.GetComponent<GameCamera>().isAutoCamera() == false)
				{
					_player.GetComponent<Player>().StartEffect();
					_gameState = GAME_ST.GAME_READY_WAIT2;
				}
				APM_DemoplayReturn(false);
				break;
			// Play begins once the ready display ends: the block is lifted and the blood gauge
			// shows the bite count.
			case GAME_ST.GAME_READY_WAIT2:
				if (_UI_set.GetComponent<UIreadyControl>().isWorking() == false) {
					ProgressBlocOFF();
                    _BloodGage.GetComponent<BloodGage>().BiterON(_player.GetComponent<Player>()._suckCount);
					_gameState = GAME_ST.GAME_PROC;
				}
				APM_DemoplayReturn(false);
				break;
			// Event zones are checked first each frame; entering one blocks play and skips the
			// timer and pause handling for that frame.
			case GAME_ST.GAME_PROC:	//	アタック中
				if (EventCheck())
				{
					_gameState = GAME_ST.GAME_EVENT_START;
					ProgressBlocON();
				}
				else
				{
					// 2018/6 invincibleCheck
					if (_playerInvincible)
					{
						_player.GetComponent<Player>()._invinsible = true;
					}
					// In a demo this leaves for the title on a start press or once the timer drops
					// to 100.009, about 20 s of play with a 120 s timer.
					if (APM_DemoplayReturn(_GameTimer <= 100.009f) == false)
					{
						_shotActive = false;
						// The tutorial timer only runs on APM; normal play also adds to the play
						// time sent with high scores and uploads.
						if (_tutrialOn)
						{
							if (isAPM_enabled())
							{
								_GameTimer -= Time.deltaTime;
							}
						}
						else
						{
							_GameTimer -= Time.deltaTime;
							_playScoreTime += Time.deltaTime;
						}
						
						_APAtime -= Time.deltaTime;
						// At time-up APA enemies spawn every 10 s, at most 4; for example at t,
						// t+10, t+20 and t+30 if the stage is not cleared.
						if (_GameTimer < 0.0f) {
							_GameTimer = 0.0f;
							if (_APAcount < 4) {
								if (_APAtime < 0f) {
									_APAtime = 10f;
									_APAcount += 1;
									popAPA();
								}
							}
							//----------------------------------------------------------
							//	タイムアップリプレイ
							if (_tutrialOn)
							{
								if (isAPM_enabled())
								{
									SingletonMonoBehaviour<SoundManager>.Instance.StopBgm();
									_fade.FedeOut(1f);
									_gameState = GAME_ST.GAME_RESULT_WAIT;
								}
							}
							//----------------------------------------------------------
						}
						if (InputEX.GetButtonDown("Menu") == false)
						{
							_menuLock = false;
						}
						if (isAPM_enabled() == false)
						{
							//	通常時
							if ((InputEX.GetButtonDown("Menu") && _menuLock == false && _pauseLock == false) || _forcePause == true)
							{
								_forcePause = false;
								_gameState = GAME_ST.GAME_PAUSE;
								_UI_set.GetComponent<UIselecter>().PauseUION(_language);
								_UI_set.GetComponent<UIselecter>().GetPauseUI(_language).OpneMenu();
								ProgressBlocON();
								pauseOn();
							}
						}
					}
				}
				break;
			case GAME_ST.GAME_PAUSE:	//	停止
                // Player input keeps being read while paused. Button 0 resumes, 1 and 2 open the
                // option scene as types 2 and 0, 3 quits to the title, 4 toggles two-player; Menu
                // or Cancel closes the menu.
                _player.GetComponent<Player>().fixeInputUpdate();
				switch( _UI_set.GetComponent<UIselecter>().GetPauseUI(_language).GetPushButtonID())
                {
					case 0:
						// Both fade layers are cleared because the option paths darken the
						// overlay.
						_gameState = GAME_ST.GAME_PROC;
						//------------
						//	フェードリセット
						_fade.SetFadeScreenAlpha(0);
						_fadeOver.SetFadeScreenAlpha(0, false);
						//------------
						ProgressBlocOFF();
						pauseOff();
						break;
					case 1:
						//-------------
						//	外部モード
						_gameState = GAME_ST.GAME_OPTION;
						_fadeOver.SetFadeScreenAlpha(0.878f, true);
						OptionDirector.SetLanguage(_language);
						OptionDirector.SetOptionType(2);
						SingletonMonoBehaviour<AssetBundleMN>.Instance.LoadSceneOption();
						//------------------
						break;
					case 2:
						//-------------
						//	外部モード
						_gameState = GAME_ST.GAME_OPTION;
						_fadeOver.SetFadeScreenAlpha(0.878f, true);
						OptionDirector.SetLanguage(_language);
						OptionDirector.SetOptionType(0);       //!< コンフィグ指定
						SingletonMonoBehaviour<AssetBundleMN>.Instance.LoadSceneOption();
						//------------------
						break;

					// The death log is saved before leaving; GAME_TO_TITLE waits for the fade and
					// then loads the title.
					case 3:
						SaveDeathLog();
						_gameState = GAME_ST.GAME_TO_TITLE;
						_sound.StopBgm();
						pauseOff();
						_fade.FedeOut(1f);
						_fadeOver.TraceFadeOut();
						break;
					case 4:
						_UI_set.GetComponent<UIselecter>().GetPauseUI(_language).ForceCloseMenu();
						_gameState = GAME_ST.GAME_PAUSE_MULTI_CHECK;
						break;
					default:
						if (InputEX.GetButtonDown("Menu") || InputEX.GetButtonDown("Cancel"))
						{
							_UI_set.GetComponent<UIselecter>().GetPauseUI(_language).ForceCloseMenu();
							_gameState = GAME_ST.GAME_PAUSE_RETURN;
						}
						break;
				}
				break;
			case GAME_ST.GAME_PAUSE_RETURN:
					// Resuming sets _menuLock so the Menu press that closed the menu cannot pause
					// again next frame.
					_gameState = GAME_ST.GAME_PROC;
				//------------
				//	フェードリセット
				_fade.SetFadeScreenAlpha(0);
				_fadeOver.SetFadeScreenAlpha(0, false);
				//------------
				ProgressBlocOFF();
				pauseOff();
				_menuLock = true;
				break;
			case GAME_ST.GAME_PAUSE_MULTI_CHECK:
				GameModeMultiCheck();
				break;
			case GAME_ST.GAME_PAUSE_MULTI_CHECK_WAIT:
				GameModeMultiCheckWait();
				break;
			case GAME_ST.GAME_PAUSE_MULTI_CHECK_WAIT_SINGLE:
				GameModeMultiCheckWaitSingle();
				break;
			// The APM auto-advance starts at 8 s and Attack is ignored for 0.3 s so a held attack
			// does not skip the first line.
			case GAME_ST.GAME_EVENT_START:	//	アサルトオペレーション開始
				ProgressBlocON();
				_player.GetComponent<Player>().inartialReset();
				_gameState = GAME_ST.GAME_EVENT_PROC;
				_APMTimer = 8f;
				_eventWait = 0.3f;
				GameTimerInTutrial();
				break;
			// The event manager returns false when the event is over. Submit advances at once,
			// Attack only after the guard, and on APM the event advances by itself after 8 s, or
			// after 1 s once the tutorial time is up.
			case GAME_ST.GAME_EVENT_PROC:	//	アタック中
			{
				//	待ち時間
				if (_APMTimer > 0f)
				{
					_APMTimer -= Time.deltaTime;
				}

				if (GameTimerInTutrial())
				{
					if (_APMTimer > 1f) { _APMTimer = 1f; }
				}

				if (_eventWait >= 0f)	
				{
					_eventWait -= Time.deltaTime;
				}

				bool AGG = false;
				if (isAPM_enabled() == true)
				{
					if (_APMTimer <= 0f)	{AGG = true;}
				}
				
				if (!_event.proc((InputEX.GetButtonDown("Submit") || (InputEX.GetButtonDown("Attack") && _eventWait <= 0f)) || AGG))
				{
					_eventWait = 0.3f;
					_gameState = GAME_ST.GAME_EVENT_END;
				}
				if (_event.WaitTimeReset())
				{
					_APMTimer = 8f;
				}
			}
				break;
				
			// After the guard time play resumes; the block stays on while the player is still
			// inside a trigger.
			case GAME_ST.GAME_EVENT_END:
				GameTimerInTutrial();
				if (_eventWait >= 0f)	
				{
					_eventWait -= Time.deltaTime;
				}
				else
				{
					if (_event.isInTriger() == false)
					{
						ProgressBlocOFF();
					}
					_gameState = GAME_ST.GAME_PROC;
				}
				break;

			// Polls the option scene until it closes, then takes its language, reopens the pause
			// menu in that language and stores the changed options.
			case GAME_ST.GAME_OPTION:	//	外部モード
				_fadeOver.SetFadeScreenAlpha(0f, false);
				_fade.SetFadeScreenAlpha(0);
				if (OptionDirector.isOptionClose())
				{
					OptionDirector.OptionStateReset();
					_language = OptionDirector.GetLanguage();
					_gameState = GAME_ST.GAME_PAUSE;
					_UI_set.GetComponent<UIselecter>().PauseUION(_language);
					_UI_set.GetComponent<UIselecter>().GetPauseUI(_language).OpneMenu();
					_saveData.DataUpdate();
					UIsound.NextSelectSoundMute( 1);
				}
				break;
			// Plays the clear music once on entry, then waits for the player's bat effect to end.
			case GAME_ST.GAME_CLARE_PROC:
				if (_beforeState != _gameState)
				{
					_sound.PlayBgm(8,false);
				}
				ProgressBlocON();
				if ( _player.GetComponent<Player>().isBatEffects() == false) {
					_gameState = GAME_ST.GAME_CLARE_PROC_WAIT;
				}
				break;
			// The tutorial waits for the clear music to end. Otherwise blood is kept for the next
			// stage, achievements are checked on NORMAL and the result display starts.
			case GAME_ST.GAME_CLARE_PROC_WAIT:
				ProgressBlocON();
				if (_tutrialOn)
                {
					if (_sound.isBGMplaying() == false)
					{
						SingletonMonoBehaviour<SoundManager>.Instance.StopBgm();
						_fade.FedeOut(1f);
						_gameState = GAME_ST.GAME_RESULT_WAIT;
					}
				}
				else
                {
					//---------
					//	上げた血をリザーブ
					_bloodStock = _player.GetComponent<Player>().getBloodCount();
					//---------
					if (_OrderPlayMode == false && _DifficultyLevel == DIFF_ST.NORMAL)
					{
						SingletonMonoBehaviour<AchievementManager>.Instance.SpecialUseCheck(_stageOrder);
					}
					if (isLastStage() && _DifficultyLevel == DIFF_ST.NORMAL)
					{
						SingletonMonoBehaviour<AchievementManager>.Instance.GammeClearCheck(_stageMax);
					}

					// The result shows the larger of the best table score and this run's score;
					// for example 5000 against a top score of 4000 shows 5000.
					int hiScore = _hiScores[0];
					//	新記録ならばこのゲームのスコアが負表示
					if (_gameScore > hiScore)
					{
						hiScore = _gameScore;
					}
					//-------------
					//	リザルト終了状態へ
					int treasureID = GetStageObjManager()._TreasureBox.GetComponent<TreasureBoxControl>().GetTresureID();
					_UI_set.GetComponent<UIselecter>().ResultUION(_language);
					_UI_set.GetComponent<UIselecter>().GetResultUI(_language).WorkStart( _GameTimer, _gameScore, _playerStock, hiScore, _stageID, treasureID);
					_APMStageCount = _stageID;
					_gameState = GAME_ST.GAME_RESULT;
				}
				break;
			case GAME_ST.GAME_RESULT:
				// The result display can change score and lives, so both are read back every frame
				// while it runs.
				_gameScore = _UI_set.GetComponent<UIselecter>().GetResultUI(_language).returnScore();
				_playerStock = _UI_set.GetComponent<UIselecter>().GetResultUI(_language).returnLife();
				//------------------------
				//	最終ステージ専用
				if (_UI_set.GetComponent<UIselecter>().GetResultUI(_language).isWorking() == false)
				{
					SaveDeathLog();
					if (isLastStage())
					{
						int top = GetHiScoreIndex(_gameScore);
						bool HiScore = false;
						if (top >= 0)
						{
							HiScore = true;
						}
						if (HiScore && isAPM_enabled() == false)
						{
							_UI_set.GetComponent<UIselecter>().ResultUIOFF(_language);
							_nameEntry.SetActive(true);
							_nameEntry.GetComponent<InputNameView>().SetUpNameEntry();
							_gameState = GAME_ST.GAME_LAST_NAME_ENTRY_PROC;
						}
						//------------------------
					}
					// Still being in GAME_RESULT means no name entry started, so the fade-out
					// begins here; the last stage uses a longer fade.
					if (_gameState == GAME_ST.GAME_RESULT)
					{
						if (isLastStage())
						{
							SingletonMonoBehaviour<SoundManager>.Instance.StopBgm(1.8f);
							_fade.FedeOut(2f);
						}
						else
						{
							SingletonMonoBehaviour<SoundManager>.Instance.StopBgm(0.8f);
							_fade.FedeOut(1f);
						}
						_gameState = GAME_ST.GAME_RESULT_WAIT;
					}
				}
				break;
			case GAME_ST.GAME_RESULT_WAIT:
				if(_fade.isFadeWork() == false) {
					_gameState = GAME_ST.GAME_CLARE_NEXT;
				}
				break;
			case GAME_ST.GAME_CLARE_NEXT:
				// BOOT is set before the scene load so the next scene's Start runs GAME_INIT.
				// After the tutorial the stage is not advanced, so order 0 is played next.
				_gameState = GAME_ST.BOOT;
				SaveDataSetUp();
				_bossEventPlay = true;
                if (_tutrialOn)
				{
					_bloodStock = 0;
					_tutrialOn = false;
				}
				else
				{
					SetNextStage();
				}
				// Checked after the advance: on NORMAL with 32 stages, clearing order 31 makes the
				// order 32 and ends the run with the ending scenes.
				if (isFinalStageOrder())
				{
                    GrovalSave();
					_stageOrder = 0;
					_stageID = 0;
					if (_DifficultyLevel == DIFF_ST.NORMAL || isAPM_enabled() == true)
					{
						SingletonMonoBehaviour<AssetBundleMN>.Instance.LoadSceneEndStory();
					}
					else
					{
						SingletonMonoBehaviour<AssetBundleMN>.Instance.LoadSceneEndCredit();
					}
				}
				else
				{
					//---------
					//	上げた血をリザーブ
					BloodPointStrage();
					// A stage reached for the first time on this difficulty is flagged and saved
					// at once.
					if (isNewStage())
                    {
						UnityEngine.Debug.Log("== is New Stage = " + _stageID);
						SetReachStageFlag(_stageID);
						if (_DifficultyLevel == DIFF_ST.NORMAL)
						{
							_saveData.GetSaveBlock().SetReachStage(_ReachStageListN, _DifficultyLevel);
						}
						if (_DifficultyLevel == DIFF_ST.EASY)
						{
							_saveData.GetSaveBlock().SetReachStage(_ReachStageListE, _DifficultyLevel);
						}
						if (_DifficultyLevel == DIFF_ST.VERY_EASY)
						{
							_saveData.GetSaveBlock().SetReachStage(_ReachStageListVE, _DifficultyLevel);
						}
						GrovalSave();
					}
					else
					{
						UnityEngine.Debug.Log("== is Already Stage");
					}
					//-----------
					//	8ごとにショー画面
					if ((_stageOrder % 8 == 0) && _stageOrder > 0)
					{
						//	ショースタート
						SingletonMonoBehaviour<AssetBundleMN>.Instance.LoadSceneShow();
					}
					else
					{
						//	メインへ
						SingletonMonoBehaviour<AssetBundleMN>.Instance.LoadSceneMain();
					}
				}
				break;
			// A spare life is spent and the main scene reloads with the same stage values, so the
			// same stage restarts with the blood it has.
			case GAME_ST.GAME_DEAD_RETURN:
				//	Stockを消費
				if (_playerStock > 0)
				{
					--_playerStock;
				}
				//	リスタートできると判っているので、ブラッド数は引き継がれる
				//	ここではブラッド数を上げる為のセーブ処理は行わない
				_gameState = GAME_ST.GAME_GAME_REBOOT;
				break;
			// Continue keeps the stage but resets score and lives.
			case GAME_ST.GAME_CONTINUE_RETURN:
				//	リスタートできると判っているので、ブラッド数は引き継がれる
				//	コンティニューをしているので、スコアと
				//	初期化・ステージを最初に戻す
				_gameScore = 0;
				_playerStock = GetAPMPlayerStock(2);
				_gameState = GAME_ST.GAME_GAME_REBOOT;
				break;
			// After the name is stored the continue screen follows.
			case GAME_ST.GAME_NAME_ENTRY_PROC:	//	ネームエントリー
				if (NameEntryProc() == false)
				{
					_continue.SetActive(true);
					_continue.GetComponent<ContinueView>().SetUpContinue();
					_gameState = GAME_ST.GAME_CONTINUE_PROC;
				}
				break;
			// On the last stage a name entry leads to the result fade and then GAME_CLARE_NEXT.
			case GAME_ST.GAME_LAST_NAME_ENTRY_PROC:	//	最終ステージネームエントリー
				if(NameEntryProc() == false)
				{
					SingletonMonoBehaviour<SoundManager>.Instance.StopBgm();
					_fade.FedeOut(2f);
					_gameState = GAME_ST.GAME_RESULT_WAIT;
				}
				break;
			// On APM the continue display is shown while this screen runs. Continue uploads and
			// restarts through GAME_CONTINUE_RETURN; refusing shows game over and, on APM, uploads
			// and ends play.
			case GAME_ST.GAME_CONTINUE_PROC:	//	コンティニュー確認
				if (isAPM_enabled() == true)
				{
					_apm.SetContinueDisplay(true);
				}
				if (_continue.GetComponent<ContinueView>().isWorkEnd()){
					if (isAPM_enabled() == true)
					{
						_apm.SetContinueDisplay(false);
					}
					if (_continue.GetComponent<ContinueView>().isContinue()){
						SingletonMonoBehaviour<AchievementManager>.Instance.ContinueCountUp();
						GrovalSave();
						_continue.SetActive(false);
						_gameState = GAME_ST.GAME_CONTINUE_RETURN;
						_nextState = _gameState;
						_fade.FedeOut(0.5f);
						_gameState = GAME_ST.GAME_FADEOUT_WAIT;
						APMCallContinue();
					}
					else{
						_continue.GetComponent<ContinueView>().SetUpGameOver();
						_gameState = GAME_ST.GAME_GAMEOVER_PROC;
						if (isAPM_enabled() == true)
						{
							GrovalSave();
							APMCallGameOver();
							_apm._isGamePlayIdle = true;
						}
					}
				}
				break;
			// Waits for the game-over display, then saves the death log and fades to the title.
			case GAME_ST.GAME_GAMEOVER_PROC:	//	ゲームオーバー
				if (_continue.GetComponent<ContinueView>().isWorkEnd()){
					SaveDeathLog();
					_gameState = GAME_ST.GAME_TO_TITLE;
					_sound.StopBgm();
					_fade.FedeOut(1f);
				}
				break;
			case GAME_ST.GAME_TO_TITLE:
				// Waits for the fade; outside APM the save is written, on APM the message timer
				// and idle flag are reset before the title loads.
				if (_fade.isFadeWork()) { return;}
				if (isAPM_enabled() == false)
				{
					GrovalSave();
				}
				else
				{
					_apm.SystemTelopTimerReset();
					_apm._isGamePlayIdle = false;
				}
				_DemoPlay = false;
				_gameState = GAME_ST.BOOT;
				SingletonMonoBehaviour<AssetBundleMN>.Instance.LoadSceneTitle();
				break;
			case GAME_ST.GAME_GAME_REBOOT:
				_gameState = GAME_ST.BOOT;
				SingletonMonoBehaviour<AssetBundleMN>.Instance.LoadSceneMain();
				break;
			default:
				break;
		}
		// Read by GAME_CLARE_PROC on the next frame to tell its first frame apart.
		_beforeState = _gameState;
	}
	//----------
	//	APM REAL-デモデータ読込み中であっても返す
	bool APM_DemoplayReturn(bool z_end)
	{
		// Ends a demo on a start press or when the caller's end test holds; returns true so the
		// caller skips normal play this frame.
		if (_DemoPlay && (_DemoPlayStartButton || z_end))
		{
			ProgressBlocON();
			_gameState = GAME_ST.GAME_TO_TITLE;
			_nextState = _gameState;
			_fade.FedeOut(0.5f);
			_gameState = GAME_ST.GAME_FADEOUT_WAIT;
			return true;
		}
		return false;
	}
	//----------
	void GameModeMultiCheck()
	{
		// From single play the switch is immediate; from two-player the pads are asked to return
		// to single and the mode changes after 5 frames.
		if (_gameMode == GAME_MODE.SINGLE)
		{
			_gameMode = GAME_MODE.MULTI;
			PlayModeChangeUpdate();
			_gameState = GAME_ST.GAME_PAUSE_RETURN;
		}
		else
		{
			_multiSyncWait = 5;//	コントローラーが解除されるまでの待ち時間
			InputEX.CallPadApretSingle();
			_gameState = GAME_ST.GAME_PAUSE_MULTI_CHECK_WAIT_SINGLE;
		}
	}
	bool GameTimerInTutrial()
	{
		// Runs the tutorial timer on APM during events too; returns true once it has reached 0,
		// which shortens the event auto-advance.
		if (_tutrialOn == true)
		{
			if (isAPM_enabled() == true)
			{
				_GameTimer -= Time.deltaTime;
			}
			if (_GameTimer <= 0f)
			{
				_GameTimer = 0f;
				return true;
			}
		}
		return false;
	}
	void GameModeMultiCheckWait()
	{
		// Counts down frames, then turns on two-player only if at least two pads are present, and
		// resumes play either way.
		if (_multiSyncWait > 0)
		{
			--_multiSyncWait;
		}
		if (_multiSyncWait == 0)
		{
			if (InputEX._padMax >= 2)
			{
				_gameMode = GAME_MODE.MULTI;
				PlayModeChangeUpdate();
			}
			_gameState = GAME_ST.GAME_PAUSE_RETURN;
		}
	}
	void GameModeMultiCheckWaitSingle()
	{
		// After the countdown the second player is turned off and play resumes.
		if (_multiSyncWait > 0)
		{
			--_multiSyncWait;
		}
		if (_multiSyncWait == 0)
		{
				_gameMode = GAME_MODE.SINGLE;
				PlayModeChangeUpdate();
			_gameState = GAME_ST.GAME_PAUSE_RETURN;
		}
	}

	void PlayModeChangeUpdate()
	{
		// SINGLE disables the second player's component; MULTI activates its object and then the
		// component.
		if ( _gameMode == GAME_MODE.SINGLE)
		{
			_player2.GetComponent<PlayerZasha>().Disenable(false);
		}
		else
		{
			_player2.SetActive(true);
			_player2.GetComponent<PlayerZasha>().Activate();
		}
	}

	private bool NameEntryProc()
	{
		// Returns true while the name view runs; on finish it stores the score with the name and
		// hides the view.
		if (_nameEntry.GetComponent<InputNameView>().isWorkEnd())
		{
			string Name = _nameEntry.GetComponent<InputNameView>().GetName();
			SetHiScore(Name, _gameScore, _playScoreTime);
			_nameEntry.SetActive(false);
			return false;
		}
		return true;
	}

	void titleProc() {
		// On APM the plain title state is swapped for the attract loop before the switch, so APM
		// never handles TITLE_PROC itself.
		TitleAPMshift();
		GAME_ST before = _gameState;
		switch (_gameState) {
			case GAME_ST.TITLE_BOOT:
				_gameState = GAME_ST.TITLE_INIT;
				break;
			case GAME_ST.TITLE_INIT:
				// Waits for the title intro; a start press from a demo skips the intro with a 0.1
				// s fade.
				if (TitleInControl._isFinish)
				{
					_APMAdvTimer = 0f;
					_APMStageCount = 0;
					_sound = SingletonMonoBehaviour<SoundManager>.Instance;
					gameObject.GetComponent<UIselecter>().MainMenuUION(_language);
					_titleButtons = gameObject.GetComponent<UIselecter>().GetMainMenuUI(_language);
					_titleButtons.LinkReset();
					if (_DemoPlayStartButton)
					{
						gameObject.GetComponent<TitleInControl>().FinishWork();
						_gameState = GAME_ST.TITLE_PROC_IN;	//	ショートカットのため0.1秒の黒塗り
						_fade.FedeIn(0.1f);
						_nextState = _gameState;
						_gameState = GAME_ST.TITLE_FADEIN_WAIT;
						break;
					}
					_gameState = GAME_ST.TITLE_PROC_IN;
					_fade.FedeIn(2.0f);
					_nextState = _gameState;
					_gameState = GAME_ST.TITLE_FADEIN_WAIT;
				}
				break;
			case GAME_ST.TITLE_FADEIN_WAIT:
				if (_fade.isFadeWork() == false) {
					_gameState = _nextState;
				}
				break;
			// Shows stage select if present, enables the menu buttons and starts the title BGM.
			case GAME_ST.TITLE_PROC_IN:
				if (_StageSelectOn)
				{
					if (_StageSelect)
					{
						_StageSelect.SetActive(true);
					}
				}
				_titleButtons.ButtonSelectable();
				_sound.PlayBgm(2,true);
				_gameState = GAME_ST.TITLE_PROC;
				break;
			case GAME_ST.TITLE_PROC:
				// -1 means no button pressed; 0 level select, 1 continue, 2 sub menu, 3 options, 4
				// quit, 5 two-player.
				int selectID = _titleButtons.pushButtonID();
				if (selectID >= 0)
				{
					gameObject.GetComponent<TitleInControl>().FinishWork();
					_titleButtons.ButtonInSelectable();
					switch (selectID)
					{
						case 0://gameLevel
							CallGameLevelProc();
							break;
						case 1://Continue
							CallContinueLevelProc();
							break;
						case 2://!< サブメニュー
							_gameState = GAME_ST.TITLE_SUB_MENU;
							_titleSubMenu = gameObject.GetComponent<UIselecter>().GetSubMenuUI(_language);
							_titleSubMenu.OpenMenu();
							break;
						case 3://option
							_gameState = GAME_ST.TITLE_OPTION;
							OptionDirector.SetLanguage(_language);
							OptionDirector.SetOptionType(0);       //!< コンフィグ指定
							SingletonMonoBehaviour<AssetBundleMN>.Instance.LoadSceneOption();
							break;
						case 4://exit
							_gameState = GAME_ST.TITLE_EXIT;
							_nextState = _gameState;
							_gameState = GAME_ST.TITLE_FADEOUT_WAIT;
							_sound.StopBgm();
							_fade.FedeOut(1f);
							break;
						case 5://multi
							_gameState = GAME_ST.TITLE_MULTI_CHECK;
							break;
					}
				}
				break;
			case GAME_ST.TITLE_PROC_GAME_LEVEL_WAIT:
				GameLevelProcWait();
				break;
			case GAME_ST.TITLE_PROC_CONTINUE_LEVEL_WAIT:
				ContinueLevelProcWait();
				break;
			case GAME_ST.TITLE_PROC_CONTINUE_WAIT:
				ContinueProcWait();
				break;
			case GAME_ST.TITLE_FADEOUT_WAIT:
				if (_fade.isFadeWork() == false) {
					_gameState = _nextState;
				}
				break;
			// The fade wait comes first, then the 0.5 s scene delay. Stage 0 outside demos plays
			// the story scene before the main scene.
			case GAME_ST.TITLE_TO_START:
				if (_SceneWait > 0f)
				{
					_SceneWait -= Time.deltaTime;
				}
				else
				{
					_SceneWait = 0;
					APMParmMessageCenter(false);
					if ( _stageID == 0 && _DemoPlay == false)
					{
						SingletonMonoBehaviour<AssetBundleMN>.Instance.LoadSceneStory();
					}
					else
					{
						SingletonMonoBehaviour<AssetBundleMN>.Instance.LoadSceneMain();
					}
				}
				break;
			case GAME_ST.TITLE_TO_CONTINUE_START:
				APMParmMessageCenter(false);
				SingletonMonoBehaviour<AssetBundleMN>.Instance.LoadSceneMain();
				break;

			// Quits the application after the exit fade.
			case GAME_ST.TITLE_EXIT:
				Application.Quit();
				break;

			// The main menu is rebuilt in the possibly new language while keeping the selected
			// button, then options are saved.
			case GAME_ST.TITLE_OPTION:
				if (OptionDirector.isOptionClose() == true)
				{
					OptionDirector.OptionStateReset();
					_language = OptionDirector.GetLanguage();
					int keyID = _titleButtons.GetSelectableButton();
					gameObject.GetComponent<UIselecter>().MainMenuUION(_language);
					_titleButtons = gameObject.GetComponent<UIselecter>().GetMainMenuUI(_language);
					_titleButtons.LinkReset();
					_titleButtons.SetSelectableButton(keyID);
					//  iリセット後に実行
					GrovalSave();
					_gameState = GAME_ST.TITLE_OPTION_RETURN;
				}
				break;
			// Waits until Submit, Cancel and Menu are all released so the press that closed the
			// options cannot pick a title button.
			case GAME_ST.TITLE_OPTION_RETURN:
				if (InputEX.GetButton("Submit") == false
				  && InputEX.GetButton("Cancel") == false
				  && InputEX.GetButton("Menu") == false) {
					_gameState = GAME_ST.TITLE_PROC;
					_titleButtons.ButtonSelectable();
				}
				break;
			case GAME_ST.TITLE_SUB_MENU:
				// -1 means nothing pressed; 0 high scores, 1 help, 2 achievements, 3 custom, 4
				// close.
				int bt = _titleSubMenu.GetPushButtonID();
				if (bt >= 0)
				{
					UnityEngine.Debug.Log("push Button ID = " + bt);
				}
				switch (bt)
				{
					case 0://!<	ハイスコア開始
						_gameState = GAME_ST.TITLE_HISCORE;
						_titleSubMenu.OpenHiScore();
						break;
					case 1://!<	ヘルプ開始
						_gameState = GAME_ST.TITLE_HELP;
						//----
						OptionDirector.SetLanguage(_language);
						OptionDirector.SetOptionType(2);       //!< ヘルプ指定
						SingletonMonoBehaviour<AssetBundleMN>.Instance.LoadSceneOption();
						break;
					case 2://アチーブ
						_gameState = GAME_ST.TITLE_ACHIVEMENT;
						_titleSubMenu.OpenAchv();
						break;
					case 3://カスタム
						_gameState = GAME_ST.TITLE_CUSTAM;
						_titleSubMenu.OpenCustam();
						break;
					case 4://!<	状況終了指示
						_titleSubMenu.CloseMenu();
						_gameState = GAME_ST.TITLE_PROC;
						_titleButtons.ButtonSelectable();
						break;

					default://メニューを閉じる処理
						if (InputEX.GetButtonDown("Menu") || InputEX.GetButtonDown("Cancel"))
						{
							_titleSubMenu.CloseMenu();
							_gameState = GAME_ST.TITLE_PROC;
							_titleButtons.ButtonSelectable();
							UIsound.SE_Cancel();
						}
						break;
				}
				break;
			case GAME_ST.TITLE_HISCORE:
				//ハイスコア終了
				_titleSubMenu.ButtonSelectableProc();
				if (InputEX.GetButtonDown("Menu") || InputEX.GetButtonDown("Submit") || InputEX.GetButtonDown("Cancel"))
				{
					_titleSubMenu.CloseHiScore();
					_gameState = GAME_ST.TITLE_SUB_MENU_RETURN;
					UIsound.SE_Cancel();
				}
				break;
			case GAME_ST.TITLE_HELP:
				if (OptionDirector.isOptionClose())
				{
					OptionDirector.OptionStateReset();
					//ヘルプ終了
					_gameState = GAME_ST.TITLE_HELP_RETURN;
				}
				break;
			case GAME_ST.TITLE_HELP_RETURN:
				_gameState = GAME_ST.TITLE_SUB_MENU_RETURN;
				break;

			case GAME_ST.TITLE_ACHIVEMENT:
				_titleSubMenu.ButtonSelectableProc();
				if (InputEX.GetButtonDown("Menu") || InputEX.GetButtonDown("Submit") || InputEX.GetButtonDown("Cancel"))
				{
					_titleSubMenu.CloseAchv();
					_gameState = GAME_ST.TITLE_SUB_MENU_RETURN;
					UIsound.SE_Cancel();
				}
				break;

				// Finishing the custom menu saves the choice; Menu or Cancel closes it without
				// saving.
				case GAME_ST.TITLE_CUSTAM:
				_titleSubMenu.ButtonSelectableProc();
				if (_titleSubMenu.isEndCustom())
				{
					_titleSubMenu.CloseCustam();
					_gameState = GAME_ST.TITLE_SUB_MENU_RETURN;
					UIsound.SE_Exact();
					GrovalSave();
				}
				else
				{
					//	標準
					if (InputEX.GetButtonDown("Menu") || InputEX.GetButtonDown("Cancel"))
					{
						_titleSubMenu.CloseCustam();
						_gameState = GAME_ST.TITLE_SUB_MENU_RETURN;
						UIsound.SE_Cancel();
					}
				}
				break;

			case GAME_ST.TITLE_SUB_MENU_RETURN:
				_gameState = GAME_ST.TITLE_SUB_MENU;
				_titleSubMenu.ButtonSelectable();
				break;
			case GAME_ST.TITLE_MULTI_CHECK:
				CallMultiLevelProc();
				break;
			case GAME_ST.TITLE_MULTI_CHECK_WAIT:
				// With fewer than two pads after the wait the title returns to its menu; otherwise
				// level select opens in two-player.
				_multiSyncWait -= 1;
				if (_multiSyncWait <= 0)
				{
					if (InputEX._padMax < 2)
					{
						_titleButtons.ButtonSelectable();
						_gameState = GAME_ST.TITLE_PROC;
					}
					else
					{
						CallMultiLevelProc();
					}
				}
				break;
			case GAME_ST.TITLE_MULTI_CHECK_LEVEL_WAIT:
				GameLevelProcWait(GAME_MODE.MULTI);
				break;
			// Attract loop. Every 36.5 s without input it alternates: even phases show the ranking
			// for 22 s, odd phases start a demo. Phases 1, 3, 5 and 7 pick stages 18, 35, 13 and
			// 7.
			case GAME_ST.TITLE_APM_PROC:
				if ( _apm.isPhase_AimeWait() == true)
				{
					_APMAdvTimer = 0f;
					_gameState = GAME_ST.TITLE_APM_AIME_WAIT;
				}
				else if (APMAccessButtonTimer() || _DemoPlayAccessCode == true)
				{
					_DemoPlayAccessCode = false;
					_DemoPlayStartButton = false;
					_apm.CallGetAccessCode();
					_APMAdvTimer = 0f;
					_gameState = GAME_ST.TITLE_APM_ACCESS_CODE_WAIT;
				}
				else
				{

					_APMAdvTimer += Time.deltaTime;

					if ( _APMAdvTimer >= 36.5f)
					{
						if (_DemoPlayPhase % 2 == 0)
						{
							++_DemoPlayPhase;
							_DemoPlayPhase %= 8;
							_APMAdvTimer = 0f;
							//MESSAGE AREA 転送用のタイマーのリセット2
							_apm.SystemTelopTimerReset();
							_gameState = GAME_ST.TITLE_APM_RANKING_WAIT;
							gameObject.GetComponent<UIselecter>().ViewAPMRanking();
						}
						else
						{
							//---------------------
							//	デモプレイ
							//---------------------
							APMDemoplaySetUp();
							++_DemoPlayPhase;
							_DemoPlayPhase %= 8;
							_APMAdvTimer = 0f;	//!< APM間隔0秒
						}
					}
					else if ( RankingUpdate() == false)
					{
						//----------------
						//	スタートボタンプレスを、ボタン抑制期間中は受け付けない
						if (_apm.isPressStartButton() || _DemoPlayStartButton)
						{
							if (_DemoPlayStartButton == false)
							{
								UIsound.SE_Exact();
							}
							_DemoPlayStartButton = false;
							UnityEngine.Debug.Log("GameDirector Phase : " + _gameState + " to GAME_ST.TITLE_APM_SERVER_WAIT");
							_APMAdvTimer = 0f;
							_apm.CallServerCheck();
							_gameState = GAME_ST.TITLE_APM_SERVER_WAIT;
							_continueCount = 0;
							_AbaassServerWait = 10f;
						}
					}
				}
				break;
			case GAME_ST.TITLE_APM_SERVER_WAIT:
				_AbaassServerWait -= Time.deltaTime;
				// On timeout, inactive server or failed auth, play can still begin as a guest if
				// the APM is already in its begin wait; otherwise the no-Aime begin wait is
				// requested and this state keeps waiting.
				if (_AbaassServerWait <= 0f || _apm.isActiveABaasServer() == false
					|| _apm.isAuthGood() == false )
				{
					if ( _apm.isPhase_GamePlayBeginWait())
					{
						UnityEngine.Debug.Log("GameDirector Phase : " + _gameState + " to GAME_ST.TITLE_APM_PLAY_BEGIN_WAIT");
						APM_UserDataReset();
						GrovalSave();
						_apm.BeginWaitUI_Init();
						_apm.AimeID_Reset();
						_gameState = GAME_ST.TITLE_APM_PLAY_BEGIN_WAIT;
					}
					else
					{
						UnityEngine.Debug.Log("GameDirector Phase : " + _gameState + " to GAME_ST.TITLE_APM_SERVER_WAIT");
						//	サーバーエントリー完了できない場合は再待ちへ
						_apm.CallNoAimePlayBeginWait();
					}
				}
				else if (_apm.isActiveABaasServer() == true)
				{
					UnityEngine.Debug.Log("GameDirector Phase : " + _gameState + " to GAME_ST.TITLE_APM_AIME_WAIT");
					//----
					//	Callの中でIdle
					_apm.CallAimeLogin(this);
					_AimeEndWait = 0.2f;
					_gameState = GAME_ST.TITLE_APM_AIME_WAIT;
				}
				break;
			case GAME_ST.TITLE_APM_AIME_WAIT:
				// After the Aime phase ends there is a 0.2 s grace. A return to advertising or a
				// cancel goes back to the attract loop; a begin wait without ID, server or ABaaS
				// falls back to guest data.
				if (_apm.isPhase_AimeWait() == false)
				{
					if (_AimeEndWait >= 0)
					{
						_AimeEndWait -= Time.deltaTime;
					}
					else if ( _apm.isPhase_Advatise() == true || _apm.isPlayCancel() == true)
					{
						if (_apm.isPhase_Advatise() == true)
						{
							UnityEngine.Debug.Log("*** Call Return Advtise");
						}
						if (_apm.isPlayCancel() == true)
						{
							UnityEngine.Debug.Log("*** Call Play Cancel");
						}
						UnityEngine.Debug.Log("*** Call Return Title");
						_apm.SystemTelopTimerReset();
						//----
						//	時間切れorプレイキャンセルでタイトルへ帰還
						_apm.AimeID_Reset();
						//----
						_gameState = GAME_ST.TITLE_APM_PROC;
					}
					else if (_apm.isPhase_GamePlayBeginWait())
					{
						if ((_apm.GetAimeID() == 0) || (_apm.isActiveABaasServer() == false) ||
						   (_apm.isAbaasEnable() == false))
						{
							//	Aime IDが取れてない・ABaaSが機能してない・APMデータのダウンロードが不可な状態
							//  進行不能・オフラインプレイへ
							_apm.AimeID_Reset();
							APM_UserDataReset();
							GrovalSave();
						}
						else
						{
							UnityEngine.Debug.Log("*** Call Abaas");
							_apm.ABaasBuffUpdate();
							_AbaassSeq = APM_ABAAS_PAROC.ABAAS_START;
						}
						_apm.BeginWaitUI_Init();
						_gameState = GAME_ST.TITLE_APM_PLAY_BEGIN_WAIT;
					}
				}
				break;
			// Returns to the attract loop once the access-code display ends.
			case GAME_ST.TITLE_APM_ACCESS_CODE_WAIT:
				if (_apm.isPhase_AimeWait() == false)
				{
					_apm.SystemTelopTimerReset();
					_gameState = GAME_ST.TITLE_APM_PROC;
				}
				break;
			case GAME_ST.TITLE_APM_PLAY_BEGIN_WAIT:
				//	ABaaSデータ更新までのブランク
				APMParmMessageCenter(false);
				// Neither OK nor cancel leaves both flags true, so the state keeps waiting. OK
				// starts the ABaaS sequence and the play timer; cancel returns to advertising.
				bool PlayerPush = true;
				bool finish = true;
				_apm.BeginWaitUI();
				if (_apm.isBeginWaitOK()==true)
				{
					PlayerPush = true;
					finish = false;
				}
				else if (_apm.isBeginWaitCansel() == true)
				{
					PlayerPush = false;
					finish = false;
				}
				if (finish == false)
				{
					if (PlayerPush == true)
					{
						_AbaassSeq = APM_ABAAS_PAROC.ABAAS_START;
						_gameState = GAME_ST.TITLE_APM_ABAAS_WAIT;
						_continueCount = 0;
						_apm.SetStartTime();
					}
					else
					{
						APMParmMessageCenter(true);
						_apm.CallIdleAdvatise();
						_gameState = GAME_ST.TITLE_APM_PROC;
					}
				}
				
				break;
			case GAME_ST.TITLE_APM_ABAAS_WAIT:
				APM_AbaasProc();
				break;
			case GAME_ST.TITLE_APM_RANKING_WAIT:
				// The ranking shows for 22 s; a start press or a held access button leaves it
				// early.
				_APMAdvTimer += Time.deltaTime;
				if (_APMAdvTimer >= 22f)
				{
					_APMAdvTimer = 0f;
					//MESSAGE AREA 転送用のタイマーのリセット4
					_apm.SystemTelopTimerReset();
					gameObject.GetComponent<UIselecter>().HideAPMRanking();
					_gameState = GAME_ST.TITLE_APM_PROC;
				}
				else if (_apm.isPressStartButton())
				{
					_APMAdvTimer = 0f;
					gameObject.GetComponent<UIselecter>().HideAPMRanking();
					_APMAdvTimer = 0f;
					_apm.CallServerCheck();
					_gameState = GAME_ST.TITLE_APM_SERVER_WAIT;
					_AbaassServerWait = 10f;
				}
				else if (APMAccessButtonTimer())
				{
					_apm.CallGetAccessCode();
					_APMAdvTimer = 0f;
					gameObject.GetComponent<UIselecter>().HideAPMRanking();
					_gameState = GAME_ST.TITLE_APM_ACCESS_CODE_WAIT;
				}
				break;
			default:
				break;
		}
		if (before != _gameState)
		{
			UnityEngine.Debug.Log("Change Title State : [ " + before + " ] to [ " + _gameState + " ]");
		}
  	}
	//------------------------------------------------
	//	試合開始〜インカメラ完了までのすべてのスタートボタン押し込みを無効
	public static bool isAPMStartButtonPermit()
	{
		//	ブートコントローラーの不正防止
		//	これ以前はデモプレイ対策
		if (_DemoPlayStartButton) { return false; }
		//　ステージ初期化
		if (_gameState == GAME_ST.GAME_INIT) { return false; }
		// Start is refused while a demo start is pending and during stage setup and fades; it is
		// allowed in every APM title state (the last values of GAME_ST) and in demos, and refused
		// otherwise.
		if (_gameState == GAME_ST.GAME_FADEIN_WAIT) { return false; }
		if (_gameState == GAME_ST.GAME_FADEOUT_WAIT) { return false; }
		//	APMタイトル以降はスタート有効
		if (_gameState >= GAME_ST.TITLE_APM_PROC) { return true; }
		if ( _DemoPlay)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// APM runs are single-player; APM game level 0 means NORMAL and any other value EASY.
	/// </summary>
	private void APMGameStart()
	{
		//	モードによって初期値を入れる
		_gameMode = GAME_MODE.SINGLE;	//	常にシングルモード
		if (GetAPMGameLevel() == 0)
		{
			_DifficultyLevel = DIFF_ST.NORMAL;
		}
		else
		{
			_DifficultyLevel = DIFF_ST.EASY;
		}
		StartGameInTitleMenu();
	}

	//------------------------------------------------
	//	サーバー接続や決済開始後のシーケンス
	private void APM_AbaasProc()
	{
		// Advances one step per frame. The normal path is: download, wait, overwrite local data,
		// begin play, wait, optional name entry, custom menu, gap frames, then continue select or
		// game start. Load errors show the error display and go back to the server check.
		bool ERROR_FORCE = false;
		ERROR_FORCE = _FORCE_ABAAS_ERROR;
		switch(_AbaassSeq)
		{
			case APM_ABAAS_PAROC.ABAAS_START:
			{
				if (ERROR_FORCE == true)
				{
					//	Beginを返した状態でここに戻らない限りデータ読込みは行わない
					_AbaassSeq = APM_ABAAS_PAROC.ABAAS_WAIT;
					break;
				}
				// Aime ID 0 means guest play: nothing is downloaded and play begins directly.
				if (_apm.GetAimeID() == 0)
				{
					//	オフラインプレイ前提状態
					//	オフラインプレイのCALLはBeginWaitの中で準備している
					_apm.CallPlayBegin();
					_AbaassSeq = APM_ABAAS_PAROC.APM_BEGIN_WAIT;
					break;
				}
				//	ABaaSデータの読込み
				APM_AbaasDataDownLoad(true);
				_AbaassSeq = APM_ABAAS_PAROC.ABAAS_WAIT;
				break;
			}

			case APM_ABAAS_PAROC.ABAAS_WAIT:
			{
				// Once the download stops, a failure shows the error display; a completed load
				// that matches the cabinet data is accepted, anything else is treated as a guest.
				if (APM_AbaasWorking() == false || ERROR_FORCE == true)
				{
					if (isAPM_PlayerDataLoadFailed() || ERROR_FORCE)
					{
						//	エラーの場合はAAを呼び出して再ログインを即して待機
						//	エラー処理は次のステート
						_apm.ABaaS_Load_Error_UI_Init();
						_AbaassSeq = APM_ABAAS_PAROC.ABAAS_LOAD_ERROR_WAIT;
						break;
					}
					else
					{
						if (isAPM_PlayerDataComlete() == true && 
						   _apm.isMatchABaasData() &&
						   !_FORCE_ABAAS_DATA_ERROR
						   )
						{
							APMController._UserLoadComplated = true;
						}
						else
						{
							//	接続できなくなったら仕様に従い、強制的にゲスト扱い
							APMController._UserLoadComplated = false;
						}
					}
					// Local data is overwritten from the received text on both paths; a rejected
					// load also sends play end and shows the error display.
					if (APMController._UserLoadComplated == false)
					{
						APM_UserDataOverride();
						_apm.CallPlayEnd();         //「プレイオフ」を送信
						_apm.ABaaS_Load_Error_UI_Init();
						_AbaassSeq = APM_ABAAS_PAROC.ABAAS_LOAD_ERROR_WAIT;
					}
					else
					{
						APM_UserDataOverride();
						GrovalSave();
						APMParmMessageCenter(false);
						_apm.CallPlayBegin();
						_AbaassSeq = APM_ABAAS_PAROC.APM_BEGIN_WAIT;
					}
				}
				break;
			}
			//	サーバーからのレスポンスを待つ
			case APM_ABAAS_PAROC.APM_BEGIN_WAIT:
				// Guests skip name entry and custom; a logged-in user with an empty name gets name
				// entry first.
				if (_apm.isPhase_GamePlay())
				{
					//	正常データ読込み（匿名プレイを許可も含む）
					if (_apm.GetAimeID() == 0)
					{
						//	匿名プレイへ
						APMParmMessageCenter(false);
						_AbaassSeq = APM_ABAAS_PAROC.GAME_START;
						break;
					}
					//	Success Login
					_AbaassSeq = APM_ABAAS_PAROC.CUSTAM_START;
					string Name = LilinorJsonGate.GetUserName();
					UnityEngine.Debug.Log("User Name is \"" + Name + "\"");
					if (APMController._UserLoadComplated == true && Name.Length == 0)
					{
							_AbaassSeq = APM_ABAAS_PAROC.NAME_ENTRY_START;
							break;
					}
				}
				break;
			//	ネームエントリーが未入力のケース
			case APM_ABAAS_PAROC.NAME_ENTRY_START:
				_apm._NameEntryUI.NameEntryStart();
				_AbaassSeq = APM_ABAAS_PAROC.NAME_ENTRY_WAIT;
				break;
			case APM_ABAAS_PAROC.NAME_ENTRY_WAIT:
				if (_apm._NameEntryUI.isNameEntryEnd())
				{
					LilinorJsonGate.SetUserName( _apm._NameEntryUI.GetPlayerName() );
					_AbaassSeq = APM_ABAAS_PAROC.CUSTAM_START;
				}
				break;
			case APM_ABAAS_PAROC.CUSTAM_START:
				_titleSubMenu = gameObject.GetComponent<UIselecter>().GetSubMenuUI(_language);
				_titleSubMenu.OpenCustam();
				_AbaassSeq = APM_ABAAS_PAROC.CUSTAM_WAIT;
				break;
			case APM_ABAAS_PAROC.CUSTAM_WAIT:
				_titleSubMenu.ButtonSelectableProc();
				if (_titleSubMenu.isEndCustom() || InputEX.GetButtonDown("Menu") || isPressStartButton())
				{
					_titleSubMenu.CloseCustam();
					_GapScreen.SetActive(true);	//	処理負荷の間の空白を埋める
					UIsound.SE_Exact();
					_AbaassSeq = APM_ABAAS_PAROC.CUSTAM_END_WAIT_00;
				}
				break;
			//----------------			セーブデータ転送のブラックアウト
			case APM_ABAAS_PAROC.CUSTAM_END_WAIT_00:
				_AbaassSeq = APM_ABAAS_PAROC.CUSTAM_END_WAIT_01;
				break;
			case APM_ABAAS_PAROC.CUSTAM_END_WAIT_01:
				_AbaassSeq = APM_ABAAS_PAROC.CUSTAM_END_WAIT_02;
				break;
			case APM_ABAAS_PAROC.CUSTAM_END_WAIT_02:
				_AbaassSeq = APM_ABAAS_PAROC.CUSTAM_END_WAIT_03;
				break;
			case APM_ABAAS_PAROC.CUSTAM_END_WAIT_03:
				_AbaassSeq = APM_ABAAS_PAROC.CUSTAM_FINISH;
				break;
			//----------------			STOP
			case APM_ABAAS_PAROC.CUSTAM_FINISH:
				// Any reached stage in any difficulty offers the continue select; otherwise a new
				// game starts.
				_GapScreen.SetActive(false);

				//	コンティニュー判別
				if (isPlayStageData())
				{
					APM_ContinueCall();
					_AbaassSeq = APM_ABAAS_PAROC.CONTINUE_WAIT;
				}
				else
				{
					_AbaassSeq = APM_ABAAS_PAROC.GAME_START;
				}
				break;
			case APM_ABAAS_PAROC.CONTINUE_WAIT:
				//	Continue・New　Challenge　
				if (APM_ContinueProcWait())
				{
					_AbaassSeq = APM_ABAAS_PAROC.ABAAS_END_WAIT;
				}
				break;
			//	ゲームスタート宣言
			case APM_ABAAS_PAROC.GAME_START:
				//	タイトル画面にステート確認を戻す
				_AbaassSeq = APM_ABAAS_PAROC.ABAAS_START;
				APMGameStart();
				break;
			//	アバースデータ受信済	次回ゲームスタートへ
			case APM_ABAAS_PAROC.ABAAS_END_WAIT:
				_AbaassSeq = APM_ABAAS_PAROC.ABAAS_START;
				break;

			//	アバース読込み失敗
			case APM_ABAAS_PAROC.ABAAS_LOAD_ERROR_WAIT:
				// Once the error display closes, advertising resumes and a new server check starts
				// with a 10 s limit.
				if(_apm.ABaaS_Load_Error_UI() == false)
				{
					APMParmMessageCenter(true);
					//	エラー終了でデータ送信をやめ
					//（次サイクルでデータを書き込みかねないので）
					//	スタートから再度行う
					_APMAdvTimer = 0f;
					_apm.CallIdleAdvatise();
					_apm.CallServerCheck();
					_gameState = GAME_ST.TITLE_APM_SERVER_WAIT;
					_continueCount = 0;
					_AbaassServerWait = 10f;
				}
				break;
			default:
				_AbaassSeq = APM_ABAAS_PAROC.ABAAS_START;
				break;
		}
	}
	//----------
	//	初期起動
	/*********************************
	*	ユーザーデータのローカル上書き前準備
	*/
	public void APM_AbaasDataDownLoad(bool z_start)
	{
		// Registers the Aime ID, builds the request text and sends it; nothing is sent when there
		// is no ABaaS controller.
		LilinorJsonGate.RegistPlayerID((int)_apm.GetAimeID());
		LilinorJsonGate.makeCallString();

        string request = LilinorJsonGate.GetRequestJson();
		//	コントローラーを探して命令を下す処理
		ABaasController ABaaSbuff = _apm.GetABaasController();
		if (ABaaSbuff != null)
		{
			UnityEngine.Debug.Log("Call Request : " + request);
			ABaaSbuff.RequestSaveData(request, z_start);
		}
	}
	//----------
	public void APM_AbbasStartFlagReserReset()
	{
		// Resets the controller's play state.
		_apm.GetABaasController().PlayReset();
	}
	/********************************
	*	ユーザーデータのローカル上書き
	*	クラウドStringを展開してローカルデータを上書きする
	*/
	public void APM_UserDataOverride()
	{
		// A blank template is registered first so the parse fills a clean record. The 8 colour
		// bytes hold 64 bits: 0..15 bodies, 16..31 umbrellas, 32..47 extra colours.
		if (_apm.GetABaasController() == null)
		{
			return;
		}
		string reciveString = _apm.GetABaasController().GetReciveJson();
		UnityEngine.Debug.Log("Receve Data : " + reciveString);
		LilinorJsonGate.SaveData data = default(LilinorJsonGate.SaveData);
		data._useBody = 0;
		data._useUmblella = 0;
		data._Colors = new byte[8];
		data._Stages = new byte[8];
		data._Blood = new byte[32];

		UnityEngine.Debug.Log("::LilinorJsonGate.RegistSaveData");
		LilinorJsonGate.RegistSaveData(data);
		UnityEngine.Debug.Log("::LilinorJsonGate.SerializData");
        LilinorJsonGate.SerializData(reciveString);              //	リモートデータから変換
		LilinorJsonGate.SaveData c = LilinorJsonGate.GetSaveData();
		//--------------------------------------------
		//	使用できる体・傘・ステージセレクト・血液ゲットデータ
		//--------------------------------------------
		for ( int i = 0 ; i < 16 ; ++i)			//	使用可能色	体
		{
			if (IsBit(c._Colors, i))
			{
				_playerBodys[i] = 1;
			}
			else
			{
				_playerBodys[i] = 0;
			}
		}
		for (int i = 0; i < 16; ++i)			//	使用可能色		傘
		{
			if (IsBit(c._Colors, i + 16))
			{
				_playerUmbleras[i] = 1;
			}
			else
			{
				_playerUmbleras[i] = 0;
			}
		}
		//--------体・傘のゲストを強制的に開放
		_playerBodys[0] = 1;
		_playerUmbleras[0] = 1;
		//------
		ClearAllExColorClear();
		for (int i = 0; i < 16; ++i)			//		Ex-Colorの開放
		{
			if (IsBit(c._Colors, i + 32))
			{
				SetExColorEnable(i);
			}
		}
		// Extra colours 0, 1 and 8 are enabled after the remote bits.
		SetExColorEnable(0);
		SetExColorEnable(1);
		SetExColorEnable(8);

		// Remote stage bits go to all three difficulties; StageDataRepair then fills gaps in the
		// NORMAL list only.
		for (int i = 0; i < 8; ++i)		//	ReachedStageStatus
		{
			_ReachStageListN[i] = c._Stages[i];
			_ReachStageListE[i] = c._Stages[i];
			_ReachStageListVE[i] = c._Stages[i];
		}
        StageDataRepair();
        for (int i = 0; i < 8; ++i)		//	ReachedStageStatus
		{
			_ReachStageListE[i] = c._Stages[i];
			_ReachStageListVE[i] = c._Stages[i];
		}
        //	ローカル情報を上書き
        _saveData.GetSaveBlock().SetReachStage(_ReachStageListN, DIFF_ST.NORMAL);
        _saveData.GetSaveBlock().SetReachStage(_ReachStageListE, DIFF_ST.EASY);
        _saveData.GetSaveBlock().SetReachStage(_ReachStageListVE, DIFF_ST.VERY_EASY);
		//	ローカル情報を上書き
		for (int i = 0; i < 16; ++i)
		{
			_saveData.GetSaveBlock().SetItem(i, _playerBodys[i]);
			_saveData.GetSaveBlock().SetItem(i + 16, _playerUmbleras[i]);
		}
		for (int i = 0; i < 32; ++i)		//	血液セーブデータ
		{
			_saveData.GetSaveBlock().SetBloodPointPair(i, c._Blood[i]);
		}
		//--------------------------------------------
		//	キャラクターデータ
		//--------------------------------------------
		_playerBodyType = c._useBody;
		_playerUmbleraType = c._useUmblella;
		//--------------------------------------------
		//	暫定宣言	言語を英語に設定
		//--------------------------------------------
		_language = 1;
		_saveData.GetSaveBlock().SetOptions(0, _language);

		// An upload request with zero score and time is stored at once, so the controller holds
		// one even before any play result.
		LilinorJsonGate.SetMakeModifyData(0, 0, 0, 0, 0, _playerBodyType, _playerUmbleraType, _continueCount);
		LilinorJsonGate.SetStartAndEndTime(_apm.GetStartTimeString(), _apm.GetEndTimeString());
		LilinorJsonGate.SetPlayLogOption("1-1");
		UnityEngine.Debug.Log("::LilinorJsonGate.MakeUploadRequest");
		string ab = LilinorJsonGate.MakeUploadRequest(APMController._UserLoadComplated);
		int pID = LilinorJsonGate.GetPlayerID();
		_apm.GetABaasController().SetUploadRequestJson(ab, pID);
		UnityEngine.Debug.Log("::APM_UserDataOverride END");
	}

	//************************************
	//*********	設定系	*****************

	//----------
	//	Emulate
	public bool isAPM_OnlineCheck()
	{
		// False without a controller; otherwise the received text decides.
		if (_apm.GetABaasController() == null)
		{
			return false;
		}
		string remote = _apm.GetABaasController().GetReciveJson();
		return LilinorJsonGate.OnlineCheck(remote);
	}
	//----------
	public string GetNowUserName()
	{
		return LilinorJsonGate.GetUserName();
	}
	//----------
	public int GetNowUserReachStage()
	{
		// Takes the highest reached ID in 0..31. Below 24, a reached alternate-route ID in 32..39
		// replaces it when at least 16 higher; for example 17 and 34 give 34.
		int ret = -1;
		for (int i = 0 ; i < 32 ; ++i)
		{
			if (IsBit(_ReachStageListN, i))
			{
				ret = i;
			}
		}
		if (ret < 24)
		{
			int hold = 0;
			for (int i = 32; i < 40; ++i)
			{
				if (IsBit(_ReachStageListN , i))
				{
					hold = i;
				}
			}
			if (hold != 0)
			{
				if (hold >= (ret + 16))
				{
					ret = hold;
				}
			}
		}
		return ret;
	}

	public void StageDataRepair()
	{
		// In each range every bit below the highest set bit is set; for example with only bits 0
		// and 5 set in 0..15, bits 0..5 all end up set.
		int top = -1;
		//	管理エリア０
		for (int i = 0; i < 16; ++i)
		{
			if (IsBit(_ReachStageListN, i))
			{
				top = i;
			}
		}
        for (int i = 0; i < top; ++i)
        {
			BitOn(ref _ReachStageListN, i);
        }

		top = -1;
        //	管理エリア１ 
        for (int i = 16; i < 24; ++i)
		{
			if (IsBit(_ReachStageListN, i))
			{
				top = i;
			}
		}
        for (int i = 16; i < top; ++i)
        {
			BitOn(ref _ReachStageListN, i);
        }

		top = -1;
        //	管理エリア２
        for (int i = 24; i < 32; ++i)
		{
			if (IsBit(_ReachStageListN, i))
			{
				top = i;
			}
		}
        for (int i = 24; i < top; ++i)
        {
			BitOn(ref _ReachStageListN, i);
        }

		top = -1;
		//	管理エリア３
		for (int i = 32; i < 40; ++i)
		{
			if (IsBit(_ReachStageListN, i))
			{
				top = i;
			}
		}
        for (int i = 32; i < top; ++i)
        {
			BitOn(ref _ReachStageListN, i);
        }
	}
	public string GetNowUserReachStageString()
	{
		// Empty when nothing is reached; for example 17 gives 3A-2 and 34 gives 3B-3.
		string rst = "";
		int num = GetNowUserReachStage();
		if (num == -1)
		{
			return rst;
		}
		if (num < 8)
		{
			rst = rst + "1-";
		}
		else if (num < 16)
		{
			rst = rst + "2-";
		}
		else if (num < 24)
		{
			rst = rst + "3A-";
		}
		else if (num < 32)
		{
			rst = rst + "4-";
		}
		else
		{
			rst = rst + "3B-";
		}
		num = (num % 8) + 1;// 1～8
		rst = rst + num.ToString();
		return rst;
	}
	//************************************
	public void APM_UserDataReset()
	{
		//	名前のリセット
		LilinorJsonGate.SetUserName("");
		//	管理を体／傘の初期状態へ
		for (int i = 0; i < 16; ++i)
		{
			// Puts the guest state in place: no name, only the first body and umbrella, extra
			// colours 0, 1 and 8, no stages, no blood, language 1, written to the save block.
			_playerBodys[i] = 0;
		}
		for (int i = 0; i < 16; ++i)
		{
			_playerUmbleras[i] = 0;
		}
		_playerBodys[0] = 1;
		_playerUmbleras[0] = 1;
		//--------------------------------------------
		ClearAllExColorClear();
		SetExColorEnable(0);
		SetExColorEnable(1);
		SetExColorEnable(8);
		for (int i = 0; i < 8; ++i)		//	ReachedStageStatus
		{
			_ReachStageListN[i] = 0;
			_ReachStageListE[i] = 0;
			_ReachStageListVE[i] = 0;
		}


		//	ローカル情報を上書き
		_saveData.GetSaveBlock().SetReachStage(_ReachStageListN, DIFF_ST.NORMAL);
		_saveData.GetSaveBlock().SetReachStage(_ReachStageListE, DIFF_ST.EASY);
		_saveData.GetSaveBlock().SetReachStage(_ReachStageListVE, DIFF_ST.VERY_EASY);
		//	ローカル情報を上書き
		for (int i = 0; i < 16; ++i)
		{
			_saveData.GetSaveBlock().SetItem(i, _playerBodys[i]);
			_saveData.GetSaveBlock().SetItem(i + 16, _playerUmbleras[i]);
		}
		for (int i = 0; i < 32; ++i)		//	血液セーブデータ
		{
			_saveData.GetSaveBlock().SetBloodPointPair(i, 0);
		}
		_playerBodyType = 0;
		_playerUmbleraType = 0;
		_language = 1;
		_saveData.GetSaveBlock().SetOptions(0, _language);
		if (isAPM_enabled())
		{
			_apm.ABbasReset();
		}
	}

	/// <summary>
	/// Builds the upload record from local data; it does nothing offline, for guests or without
	/// ABaaS.
	/// </summary>
	private static void APM_MakeUploadRequest()
	{
		if (isAPM_enabled())
		{
			if (_apm.GetAimeID() == 0)
			{
				return;
			}
			if (_apm.isAbaasEnable() == false)
			{
				return;
			}
			//--------------------------------------------
			//	使用できる体・傘・ステージセレクト・血液ゲットデータ
			//--------------------------------------------
			UnityEngine.Debug.Log("** Make Upload Save Data **");
			LilinorJsonGate.SaveData data = default(LilinorJsonGate.SaveData);
			data._useBody = 0;
			data._useUmblella = 0;
			data._Colors = new byte[8];
			data._Stages = new byte[8];
			data._Blood = new byte[32];
			for (int i = 0; i < 16; ++i)			//	使用可能色	体
			{
				if (_playerBodys[i] != 0)
				{
					BitOn(ref data._Colors , i);
				}
				else
				{
					BitClear(ref data._Colors , i);
				}
			}
			for (int i = 0; i < 16; ++i)			//	使用可能色		傘
			{
				if (_playerUmbleras[i] != 0)
				{
					BitOn(ref data._Colors, i + 16);
				}
				else
				{
					BitClear(ref data._Colors, i + 16);
				}
			}
			for (int i = 0; i < 16; ++i)			//		Ex-Colorの開放
			{
				if (isExColorEnable(i))
				{
					BitOn(ref data._Colors , i + 32);
				}
				else
				{
					BitClear(ref data._Colors , i + 32);
				}
			}
			for (int i = 0; i < 8; ++i)		//	ReachedStageStatus
			{
				//送信は、Normal・Easy・ExtreamEasyのOR条件で出しておく
				data._Stages[i] = (byte)(_ReachStageListN[i] | _ReachStageListE[i] | _ReachStageListVE[i]);
			}
			byte[] blud = _saveData.GetSaveBlock().GetBloodPointList();
			for (int i = 0; i < 32; ++i)		//	血液セーブデータ
			{
				data._Blood[i] = blud[i];
			}
			//--------------------------------------------
			//	キャラクターデータ
			//--------------------------------------------
			data._useBody = (byte)_playerBodyType;
			data._useUmblella = (byte)_playerUmbleraType;
			//--------------------------------------------
			LilinorJsonGate.RegistSaveData(data);

					// Play time in seconds is split into hours, minutes and seconds; for example
					// 3725 gives 1, 2 and 5, with hours capped at 99.
					int ms = (int)(_playScoreTime % 60);
					int m = ((int)(_playScoreTime / 60) % 60);
					int h = (int)(_playScoreTime / 60 / 60);

					if (h >= 99)
					{
 						h = 99;
					}

					LilinorJsonGate.SetMakeModifyData(_gameScore, h, m, ms, _APMStageCount, _playerBodyType, _playerUmbleraType, _continueCount);
					LilinorJsonGate.SetStartAndEndTime(_apm.GetStartTimeString(), _apm.GetEndTimeString());
					LilinorJsonGate.SetPlayLogOption(GetPlayEndStage());

			//----
			string ab = LilinorJsonGate.MakeUploadRequest(APMController._UserLoadComplated);
			//----
			if (_apm.GetABaasController() == null)
			{
				// The request text is built before this check, so only the hand-off is skipped
				// without a controller.
				return;
			}
			int pID = LilinorJsonGate.GetPlayerID();
			_apm.GetABaasController().SetUploadRequestJson(ab, pID);
		}
	}
	/// <summary>
	/// False when there is no controller.
	/// </summary>
	public bool APM_AbaasWorking()
	{
		if (_apm.GetABaasController() == null)
		{
			return false;
		}
		if (_apm.GetABaasController().isWorking() == true)
		{
			return true;
		}
		return false;
	}
	public bool isAPM_PlayerDataLoadFailed()
	{
		// A missing controller counts as a failed load.
		if (_apm.GetABaasController() == null)
		{
			return true;
		}
		if ( _apm.GetABaasController().isLoadError() == true)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// False when there is no controller.
	/// </summary>
	public bool isAPM_PlayerDataComlete()
	{
		if (_apm.GetABaasController() == null)
		{
			return false;
		}
		if ( _apm.GetABaasController().isRequestCompleate() == true)
		{
			return true;
		}
		return false;
	}
	//----------
	private void APM_ContinueCall()
	{
		// Opens the continue stage select with every reached stage selectable.
		_ContinueStageSelect = gameObject.GetComponent<UIselecter>().GetContinueUI(_language);
		_ContinueStageSelect.SetActive(true);
		_ContinueStageSelect.GetComponent<StageSelectView>().SetSelectableMax();
		UIsound.SE_Exact();
	}
	private bool APM_ContinueProcWait()
	{
		// Submit, start or the select's own timer confirms. Stage 0 starts a new game; any other
		// stage skips the tutorial, takes its saved blood and loads the main scene.
		if ( InputEX.GetButtonDown("Submit") || isPressStartButton() || _ContinueStageSelect.GetComponent<StageSelectView>().isAPMTimerExit())
		{
			_ContinueStageSelect.SetActive(false);
				_gameMode = GAME_MODE.SINGLE;
				Player._abilityID = 0;
				_stageID = _stageNoResv;
				_stageOrder = _stageID;
				if (_stageID >= 32)
				{
					_stageOrder -= 16;
				}
				_startingStageID = _stageID;
				if (GetAPMGameLevel() == 0)
				{
					_DifficultyLevel = DIFF_ST.NORMAL;
				}
				else
				{
					_DifficultyLevel = DIFF_ST.EASY;
				}
				if (_startingStageID == 0)
				{
					APMGameStart();
				}
				else
				{
					if (_DifficultyLevel == DIFF_ST.NORMAL || isAPM_enabled() == true)
					{
						_bloodStock = _saveData.GetSaveBlock().GetBloodPoint(_stageID);
					}
					_tutrialOn = false;
					_gameState = GAME_ST.TITLE_TO_CONTINUE_START;
					_nextState = _gameState;
					_gameState = GAME_ST.TITLE_FADEOUT_WAIT;
					_sound.StopBgm(0.8f);
					_fade.FedeOut(1f);
					UIsound.SE_Exact();
				}
			return true;
		}
		return false;
	}
	//	通常ゲームスタート時のゲームスケジュール
	private void CallGameLevelProc() {
		// 0 means the level view was opened for a new game, 1 for a continue.
		_GameLevelViewCallType = 0;
		_gameState = GAME_ST.TITLE_PROC_GAME_LEVEL_WAIT;
		_GameLevelSelect = gameObject.GetComponent<UIselecter>().GetDifficultyUI(_language);
		_GameLevelSelect.SetActive(true);		//	難易度セレクト画面を描画
	}

	private void CallContinueLevelProc() {
		_GameLevelViewCallType = 1;
		_gameState = GAME_ST.TITLE_PROC_CONTINUE_LEVEL_WAIT;
		_GameLevelSelect = gameObject.GetComponent<UIselecter>().GetDifficultyUI(_language);
		_GameLevelSelect.SetActive(true);		//	難易度セレクト画面を描画
	}

	private void CallMultiLevelProc()
	{
		_GameLevelViewCallType = 0;
		_gameState = GAME_ST.TITLE_MULTI_CHECK_LEVEL_WAIT;
		_GameLevelSelect = gameObject.GetComponent<UIselecter>().GetDifficultyUI(_language);
		_GameLevelSelect.SetActive(true);		//	難易度セレクト画面を描画
	}

	//	難易度画面待ち
	private void GameLevelProcWait(GAME_MODE z_mode = GAME_MODE.SINGLE) {
		// On APM Cancel is ignored and the level view stays open.
		if (InputEX.GetButtonDown("Submit")) {
			_GameLevelSelect.SetActive(false);	//レベルセレクト消す
			_gameMode = z_mode;
			StartGameInTitleMenu();
		}
		else if (InputEX.GetButtonDown("Cancel")) {
			if (isAPM_enabled() == true)
			{
				//	なにもしない
			}
			else
			{
                _GameLevelSelect.SetActive(false);	//レベルセレクト消す
				_titleButtons.ButtonSelectable();//ボタンセレクター復帰
				_gameState = GAME_ST.TITLE_PROC;
                UIsound.SE_Cancel();
			}
		}
	}
	//	難易度画面待ち
	private void ContinueLevelProcWait() {
		// Submit moves on to the continue stage select; Cancel returns to the title menu.
		if (InputEX.GetButtonDown("Submit")) {
			_GameLevelSelect.SetActive(false);	//レベルセレクト消す
			_gameState = GAME_ST.TITLE_PROC_CONTINUE_WAIT;
			_ContinueStageSelect = gameObject.GetComponent<UIselecter>().GetContinueUI(_language);
			_ContinueStageSelect.SetActive(true);
			_ContinueStageSelect.GetComponent<StageSelectView>().SetSelectableMax();
			_gameState = GAME_ST.TITLE_PROC_CONTINUE_WAIT;
			UIsound.SE_Exact();
			return;
		}
		else if (InputEX.GetButtonDown("Cancel"))
		{
			_GameLevelSelect.SetActive(false);  //レベルセレクト消す
			_titleButtons.ButtonSelectable();   //ボタンセレクター復帰
			_gameState = GAME_ST.TITLE_PROC;
			UIsound.SE_Cancel();
		}
	}

	//	コンティニュー画面待ち
	private void ContinueProcWait() {
		// Submit starts from the chosen stage, skipping the tutorial; on NORMAL or APM it takes
		// the saved blood for that stage. Cancel goes back to the level view.
		if (InputEX.GetButtonDown("Submit")) {
			_ContinueStageSelect.SetActive(false);
			SingletonMonoBehaviour<AchievementManager>.Instance.ContinueCountUp();
			//ステージセレクトボタンの撤去によりCONTINUE時はリプレイのみへ
			_gameMode = GAME_MODE.SINGLE;
			_stageID = _stageNoResv;
			_stageOrder = _stageID;
			if (_stageID >= 32)
			{
				_stageOrder -= 16;
			}
			_startingStageID = _stageID;
			if (_DifficultyLevel == DIFF_ST.NORMAL || isAPM_enabled() == true)
			{
				_bloodStock = _saveData.GetSaveBlock().GetBloodPoint(_stageID);
			}
			_tutrialOn = false;
			_gameState = GAME_ST.TITLE_TO_CONTINUE_START;
			_nextState = _gameState;
			_gameState = GAME_ST.TITLE_FADEOUT_WAIT;
			_sound.StopBgm(0.8f);
			_fade.FedeOut(1f);
			UIsound.SE_Exact();
			return;
		}
		else if (InputEX.GetButtonDown("Cancel"))
		{
			_ContinueStageSelect.SetActive(false);
			_GameLevelSelect.SetActive(true);
			_gameState = GAME_ST.TITLE_PROC_CONTINUE_LEVEL_WAIT;
			UIsound.SE_Cancel();
		}
	}

	//	ゲームスタートからシーン遷移までのストーリーステートチェック
	private void StartGameInTitleMenu() {
		// Without a stage-select UI play starts from stage 0. IDs of 32 and above use the
		// alternate route with order ID - 16; any non-zero start skips the tutorial with 5 blood.
		if (_StageSelect == null)
		{
			_stageNoResv = 0;
		}
		_stageID = _stageNoResv;
		_stageOrder = _stageID;
		_startingStageID = _stageID;
		//----------	SCENE ROOT	root aria
		_rootType = 0;
		//----------　APM TUTRIAL
		_APM_Tutrial_run = true;
		_APMStageCount = _stageID;
		//--------------------
		Player._abilityID = 0;			//	ダッシュ能力の初期化
		if (_stageID >= 32)
		{
			_rootType = 1;
			_stageOrder -= 16;
		}
		//----------
		if (_stageNoResv != 0) {
			_bloodStock = 5;        //	チュートリアルを起動したら必ずMAXになるように
			_tutrialOn = false;
		}
		//----------	Moving Start 
		//	ゲームリスタート時に実行したい処理を置く
		SingletonMonoBehaviour<AchievementManager>.Instance.ContinueFlagReset();
		_gameState = GAME_ST.TITLE_TO_START;
		_nextState = _gameState;
		_gameState = GAME_ST.TITLE_FADEOUT_WAIT;
		//ストーリー再生時をまたぐ
		if (_stageID != 0)
		{
			_sound.StopBgm(0.8f);
		}
		_SceneWait = 0.5f;
		_fade.FedeOut(1f);
	}
	//------------
	//	リスタート時に呼ばれる事を予想しているが、最終的な仕様で確定する
	public static void GameDirectorRebootState() {
		// Resets to BOOT so the next main scene runs its setup.
		_gameState = GAME_ST.BOOT;
	}
	//------------
	//	メインカメラの場所をプレイヤーに貸す為の関数
	public static Vector3 MainCameraPos(){
		// Without a camera a fixed position is returned.
		if (_staticCamera == null)
		{
			//	保険ですが、カメラがないとバグが出る為、カメラ情報がない場合は定位置を提供します
			return new Vector3(0f, 0f, -18f);
		}
		return _staticCamera.transform.position;
	}
	//--------------
	bool isBossStage()
	{
		// A stage is a boss stage when any enemy has type 16 or above; each enemy in the list must
		// have EnemyActionE01.
		foreach (GameObject eo in _enemys)
		{
			int typeID = eo.GetComponent<EnemyActionE01>().GetTypeId();
			if (typeID >= 16)	//	ボスキャラである（の予定）
			{
				return true;
			}
		}
		return false;
	}
	//	エネミーオブジェクトの取得
	public GameObject GetEnemyObject(int z_id)
	{
		// Index into the enemy object manager's list.
		return gameObject.GetComponent<EnemyObjectManager>()._objects[z_id];
	}
	//	ゲームタイマーの情報を引き渡す
	public float GetGameTimer()
	{
		return _GameTimer;
	}
	//----------------
	//	ステージオブジェクトマネージャーを借りる
	public StageObjManager GetStageObjManager()
	{
		return gameObject.GetComponent<StageObjManager>();
	}

	void BossModeCheck() {
		// Boss stages use BGM 0, and stage 31 uses BGM 11 started 17.775 s in. Other stages pick
		// by area ID / 8; for example 18 gives area 2 and BGM 4, and IDs 32..39 give area 4 and
		// BGM 10.
		_bgmStartTime = 0f;
		//----------------	
		//　ボス・予告フラグ
		if (isBossStage())
		{
			_bossMode = true;
			//----------------	
			//　ＢＧＭ最終検査
			_bgmID = 0;
			if (_stageID == 31)
			{
				_bgmID = 11;
				_bgmStartTime = 17.775f;
			}
		}
		else
		{
			_bossMode = false;
			int order = _stageID / 8;
			//----------------	
			//　ステージ順　ＢＧＭ検査
			//	1：外壁B
			if ( order == 0)
			{
				_bgmID = 1;
			}
			//	2：遺跡J
			if (order == 1)
			{
				_bgmID = 3;
			}
			//	3：地下D
			if (order == 2)
			{
				_bgmID = 4;
			}
			//	4：A遺跡C
			if (order == 3)
			{
				_bgmID = 5;
			}
			//	5：最終ステージH
			if (order == 4)
			{
				_bgmID = 10;
			}
		}
	}
	public GameObject GetBattleUI()
	{
		return _UI_battle;
	}
	public void popAPA(){
		// Spawns at the player's x, at y -5 when the player is above 8.5 and at y 22 otherwise.
		Vector3 pos = _player.gameObject.transform.position;
		float movePoint = 0f;
		float endPoint = 0f;
		movePoint = pos.x;
		if (pos.y > 8.5f)
        {
			endPoint = -5f;
        }
		if (pos.y <= 8.5f)
        {
			endPoint = 22f;
        }
		GameObject apa = Instantiate(_APAenemy);

		Vector3 _pos = apa.gameObject.transform.position;
		_pos.x = movePoint ;
		_pos.y = endPoint ;
		apa.gameObject.transform.position = _pos;
	}
	//---------------------
	//	プログレス
	public void ProgressBlocON(){
		_progressBrock = 1;
	}
	public void ProgressBlocOFF(){
		_progressBrock = 0;
	}
	//------------
	//	ポーズ処理
	void pauseOn() {
		_pause = true;
	}
	void pauseOff() {
		_pause = false;
	}
	public bool isPause() {
		return (_pause);
	}
	//--------------
	//	カメラ揺らす
	public void ShakeCameraV(int z_count, float z_range) {
		_MainCamera.GetComponent<GameCamera>().ShakeOn(z_count, z_range);
	}
	//--------------
	//	アイス波動エフェクト
	public void IceEffectOn() {
		// Guarded by _IceBurn so repeated calls do not restart the effect.
		if (!_IceBurn) {
			_IceBurn = true;
			_IceEffect.SetActive(true);
			_IceEffect.GetComponent<SmokeScroll>().On(1.0f);
		}
	}
	public void IceEffectOff() {
		if (_IceBurn) {
			_IceBurn = false;
			_IceEffect.GetComponent<SmokeScroll>().Off(1.0f);
		}
	}
	public bool isIceBurn() {
		return (_IceBurn);
	}
	//--------------
	//	特殊能力の起動ＵＩ
	void AbilityUI(int z_blood) {
		// All three specials are shown available unless locked by name; a lock on special hides
		// all three.
		Player player = _player.GetComponent<Player>();
		int abID = player.GetAbilityID();
		bool mist = true;
		bool bat = true;
		bool Zasha = true;
		if (player.GetGameDirector())
		{
			if (player.isActionLock("sp_mist"))
			{
				mist = false;
			}
			if (player.isActionLock("sp_bat"))
			{
				bat = false;
			}
			if (player.isActionLock("sp_zasha"))
			{
				Zasha = false;
			}
			if (player.isActionLock("special"))
			{
				mist = false;
				bat = false;
				Zasha = false;
			}
		}
		AbiltyUI uie = _SpecialAbirityUI.GetComponent<AbiltyUI>();
		if (uie)
		{
			uie.SetParam(abID , z_blood , mist , bat , Zasha);
		}
	}
	//---------
	public int GetStageNo() {
		// Returns the reserved stage, not the one being played.
		return (_stageNoResv);
	}
	public void SetStageNoResv(int z_st) {
		_stageNoResv = z_st;
	}
	//---------
	//	スケジュールのステージ最大数
	public int GetStageMax()
	{
		return (_stageMax);
	}
	//----
	//リプレイで使用
	public void BiterOff()
	{
		_BloodGage.GetComponent<BloodGage>().BiterOFF();
	}
	//-----------------------
	//	保存
	public int GetReachingStageMax()
	{
		// Counts reached stages over all 40 IDs for the current difficulty.
		return GetEnableReachStageMax(5 , _DifficultyLevel);
	}
	public bool isPlayStageData()
	{
		// True when any stage is reached on any difficulty.
		int maxlise = GetEnableReachStageMax(5, DIFF_ST.NORMAL);
		maxlise += GetEnableReachStageMax(5, DIFF_ST.EASY);
		maxlise += GetEnableReachStageMax(5, DIFF_ST.VERY_EASY);
		if (maxlise > 0) { return true; }
		return false;
	}
	int GetHiScoreIndex(int z_score)
	{
		// First index whose entry the score meets or beats, so ties rank above; scores of 0 or
		// less give -1. With entries 500, 300, 100 a score of 300 gives 1.
		int ret = -1;
		if(z_score > 0)
		{
			for (int i = 0; i < 20; i++)
			{
				if (z_score >= _hiScores[i])
				{
					if (ret == -1)
					{
						ret = i;
					}
				}
			}
		}
		return ret;
	}
	void SetHiScore(string z_name , int z_score , float z_time) {
		// Entries below the slot move down one and the last entry drops off; the save manager
		// stores the named entry with play time and stage.
		int ID = -1;
		for (int i = 0; i < 20; i++)
		{
			if (z_score >= _hiScores[i])
			{
				if (ID == -1)
				{
					ID = i;
				}
			}
		}
		if (ID == -1) {return;}
		for (int i = 19; i > ID ; i--)
		{
			_hiScores[i] = _hiScores[i - 1];
		}
		_hiScores[ID] = z_score;
		//--------------------------------
		//	マネージャーを継承して連絡用に呼出しに変更
		_saveData.UpdateHiScore(z_name, z_score, z_time, _stageID);
	}
	//--------
	//	コール頻度が低そうなので、配列ではなく、パブリックポインタ指定に変更
	public GameObject GetExObject(int z_index) {
		// Index 0 is swapped for an area-specific object for areas 1 to 3.
		if (z_index == 0) {
			int order = _stageID / 8;
			if (order == 1) z_index = 10;
			if (order == 2) z_index = 11;
			if (order == 3) z_index = 12;
			if (order == 4) z_index = 0;
        }
		return (_ExObject._ExObject[z_index]);
	}
	public GameObject GetOrg() {
		return (GetStageObjManager()._orb);
	}
	//--------
	public void SetGameTimer(float z_time) {
		_GameTimer = z_time;
	}
	//--------
	//		オプション設定
	public void SaveDelete() {
		// Resets key bindings and the save, then rebuilds the main menu so it reflects the cleared
		// data.
		if (_saveData != null)
		{
			//	キー配置を初期化----------
			InputEX.DefaultButtons(0);
			InputEX.DefaultKeys(0);
			InputEX.InDataBackUP(0);
            //----------
            //	データを消去してリセット
            _saveData.SaveDataReset();
			_ReachStageMax = _saveData.GetSaveBlock().GetMaxStage();

            //	メニューの再取得
            gameObject.GetComponent<UIselecter>().MainMenuUION(_language);
            _titleButtons = gameObject.GetComponent<UIselecter>().GetMainMenuUI(_language);
            _titleButtons.LinkReset();
            _titleButtons.ButtonSelectable();
        }
	}
	public static void FullScreen(bool z_on) {
		// Full screen is set to 1280x720; windowed mode applies the stored resolution mode.
		if (z_on) {
			_fullScreen = 1;
			Screen.SetResolution(1280, 720, true);
			SetCameraFOV(58);
		} else {
			_fullScreen = 0;
			Resolution(_resolutions);
		}
	}
	public static void Resolution(int z_mode) {
		// The mode is stored even in full screen but only applied when windowed; mode 3 changes
		// nothing here.
		_resolutions = z_mode;
		if (_fullScreen == 0)
		{
			switch (_resolutions)
			{
				case 0:
					Screen.SetResolution(1280, 720, false);
					SetCameraFOV(58);
					break;
				case 1:
					Screen.SetResolution(1136, 640, false);
					SetCameraFOV(58);
					break;
				case 2:
					Screen.SetResolution(854, 480, false);
					SetCameraFOV(53);
					break;
				case 3:
					//	1920,1080	このモードは常にフルスクリーンに移行する
					break;
			}
		}
	}
	// セーブロード系---------------------------------------------------------------------------------------------
	public static void DethLogEnable(bool z_on) {
		// Stored as 1 or 0 so it fits the integer option slot.
		if (z_on) {
			_deathLogEnable = 1;
		} else {
			_deathLogEnable = 0;
		}
	}
	public static bool isDeathLogOn() {
		if (_deathLogEnable > 0) {
			return (true);
		}
		return (false);
	}
	//------------------
	//	単品では機能しない
	private static void SetCameraFOV(int z_val) {
	}
	/// <summary>
	/// Any non-zero value counts as full screen.
	/// </summary>
	public static bool isFullScreen() {
		if (_fullScreen == 0) { return false; }
		return true;
	}
	public static int GetResolutionMode() {
		return (_resolutions);
	}

	/****************************************
	*	データロードタイミング←→データロードは起動中に１回
	*/
	public void LoadDataUpdate()
	{
		//****************************************
		//	デバイス側のアチーブメントを読み込む	呼びだし位置変更
		SingletonMonoBehaviour<AchievementManager>.Instance.SaveCloudSync();
		//****************************************
		
		_language = _saveData.GetSaveBlock().GetOptions(0);// 言語
		// Option slots: 0 language, 1 resolution, 2 full screen, 3 and 4 volumes times 1000, 7
		// death log, 10 body, 11 umbrella. A stored 800 gives volume 0.8.
		_resolutions = _saveData.GetSaveBlock().GetOptions(1);//解像度
		_fullScreen = _saveData.GetSaveBlock().GetOptions(2);//スクリーン
		float soundB = (float)_saveData.GetSaveBlock().GetOptions(3) / 1000.0f;
		SoundManager.volume.bgm = soundB;
		float soundE = (float)_saveData.GetSaveBlock().GetOptions(4) / 1000.0f;
		SoundManager.volume.se = soundE;
		_deathLogEnable = _saveData.GetSaveBlock().GetOptions(7);// デス記録モード
		_playerBodyType = _saveData.GetSaveBlock().GetOptions(10);
		_playerUmbleraType = _saveData.GetSaveBlock().GetOptions(11);
		for (int i = 0; i < 16; ++i)
		{
			_playerBodys[i] = _saveData.GetSaveBlock().GetItem(i);
			_playerUmbleras[i] = _saveData.GetSaveBlock().GetItem(i + 16);
		}
		_playerBodys[0] = 1;
		_playerUmbleras[0] = 1;
		UnityEngine.Debug.Log("Load Data UpDate / body = " + _playerBodyType + " / umb = " + _playerUmbleraType);
		//	リモートカスタム以外はAPM上書きを行わない
		if (isAPM_enabled() == true)
		{
			float soundBBuff = (float)(_apm.GetBGMVolume()) / 1000.0f;
			SoundManager.volume.bgm = soundBBuff;
			float soundEBuff = (float)(_apm.GetSEVolume()) / 1000.0f;
			SoundManager.volume.se = soundEBuff;
			UnityEngine.Debug.Log("APM Setting SoundBGM = " + _apm.GetBGMVolume());
			UnityEngine.Debug.Log("APM Setting SoundSE = " + _apm.GetSEVolume());
			UnityEngine.Debug.Log("APM Setting PlayerStok = " + _apm.GetPlayerStock());
			UnityEngine.Debug.Log("APM Setting GameLevel = " + _apm.GetGameLevel());
		}
	}

	/****************************************
	*	セーブデータ反映・独自
	*/
	public static void SaveDataSetUp()
	{
		//	独自ロード
		_saveData.GetSaveBlock().SetOptions(0, _language);
		// Inverse of LoadDataUpdate; volumes are multiplied by 1000 and truncated, so 0.8 stores
		// 800.
		_saveData.GetSaveBlock().SetOptions(1, _resolutions);
		_saveData.GetSaveBlock().SetOptions(2, _fullScreen);
		_saveData.GetSaveBlock().SetOptions(3, (int)(SoundManager.volume.bgm * 1000.0f));
		_saveData.GetSaveBlock().SetOptions(4, (int)(SoundManager.volume.se * 1000.0f));
		_saveData.GetSaveBlock().SetOptions(7, _deathLogEnable);//デス記録モード

		//---------------
		_saveData.GetSaveBlock().SetOptions(10, _playerBodyType);
		_saveData.GetSaveBlock().SetOptions(11, _playerUmbleraType);
		//	管理を体／傘の初期状態へ
		_playerBodys[0] = 1;
		_playerUmbleras[0] = 1;
		for (int i = 0; i < 16; ++i)
		{
			_saveData.GetSaveBlock().SetItem(i, _playerBodys[i]);
			_saveData.GetSaveBlock().SetItem(i + 16, _playerUmbleras[i]);
		}
        //    日時セット
        _saveData.SetDRMtimeNow(1);
    }
	
	//-------------------
	//	イベント用判定
	bool EventCheck(){
		// Any event ID of 0 or more at the player's position counts as entering an event.
		Vector3 pos = _player.gameObject.transform.position;
		int eventID = _event.isEventCheck(new Vector2(pos.x , pos.y));
		if (eventID >= 0)
		{
			UnityEngine.Debug.Log("Activate EventID = " + eventID );
			return true;
		}
		return false;
	}
	//-------------------
	//	イベントマネージャー取得
	public GameEventManager GetEventManager()
	{
		return _event;
	}
	//--------------------------------------------
	//	Tutrial確認
	public bool isTutorial()
	{
		return _tutrialOn;
	}
	public static bool isTutorialST()
	{
		return _tutrialOn;
	}

	public void SetEventTrigerID(int z_num)
	{
		_LastEventTrigerID = z_num;
	}

	public int GetEvenTrigerID()
	{
		return _LastEventTrigerID;
	}

	public static void TutorialOn(bool z_on)
	{
		_tutrialOn = z_on;
	}

	//--------------	
	//	チュートリアル用
	private void PlayerActionLock() {
		// Locks actions 0 to 9 except 3 for the tutorial.
		_player.GetComponent<Player>().PlayerActionLock(_player.GetComponent<Player>().GetActionName(0), true);
		_player.GetComponent<Player>().PlayerActionLock(_player.GetComponent<Player>().GetActionName(1), true);
		_player.GetComponent<Player>().PlayerActionLock(_player.GetComponent<Player>().GetActionName(2), true);
		_player.GetComponent<Player>().PlayerActionLock(_player.GetComponent<Player>().GetActionName(4), true);
		_player.GetComponent<Player>().PlayerActionLock(_player.GetComponent<Player>().GetActionName(5), true);
		_player.GetComponent<Player>().PlayerActionLock(_player.GetComponent<Player>().GetActionName(6), true);
		_player.GetComponent<Player>().PlayerActionLock(_player.GetComponent<Player>().GetActionName(7), true);
		_player.GetComponent<Player>().PlayerActionLock(_player.GetComponent<Player>().GetActionName(8), true);
		_player.GetComponent<Player>().PlayerActionLock(_player.GetComponent<Player>().GetActionName(9), true);
	}
	
	public TileManager GetTileManager()
	{
		return gameObject.GetComponent<TileManager>();
	}

	public bool isTutrialRestart()
	{
		// True in either tutorial restart state.
		if (_gameState == GAME_ST.GAME_TUTL_RESTART ||
			_gameState == GAME_ST.GAME_TUTL_RESTART_WAIT)
		{
			return true;
		}
		return false;
	}

	public string GetStageName(int z_stageNo)
	{
		// Uses ID / 8, so the alternate-route IDs 32..39 give the fifth name.
		return _stageName[z_stageNo / 8];
	}

	public void invincible(Toggle z_obj)
	{
		// UI toggle callback; GAME_PROC applies the flag to the player.
		_playerInvincible = z_obj.isOn;
	}

	public BG_Manager GetBGManager()
	{
		return gameObject.GetComponent<BG_Manager>();
	}
	//	ゲーム内から正規な手段でエンディングへ
	public void ToEndCredits()
	{
		// These jumps load scenes by name directly and set BOOT first.
		_gameState = GAME_ST.BOOT;
		SceneManager.LoadScene("LilyEndCredit");
	}
	public void ToShow(int z_id)
	{
		// Order is (z_id + 1) * 8, so 0 gives 8.
		_stageOrder = (z_id + 1) * 8;
		_stageID = _stageOrder; 
		_gameState = GAME_ST.BOOT;
		SceneManager.LoadScene("LilyShow");
	}
	public void ToEnding()
	{
		_gameState = GAME_ST.BOOT;
		SceneManager.LoadScene("LilyEndStory");
	}
	//	
	public void AllFlagOn()
	{
		// Unlocks bodies and umbrellas 1 to 4, every stage bit on all difficulties, and writes
		// them to the save block.
		SingletonMonoBehaviour<AchievementManager>.Instance.AllOn();
		_playerBodys[1] = 1;
		_playerBodys[2] = 1;
		_playerBodys[3] = 1;
		_playerBodys[4] = 1;
		_playerUmbleras[1] = 1;
		_playerUmbleras[2] = 1;
		_playerUmbleras[3] = 1;
		_playerUmbleras[4] = 1;
		//	セレクトメニュー初期化
		_ReachStageMax = _stageMax;
		//	ビットアレイ追加
		for (int i = 0; i < _ReachStageListN.Length; i++)
		{
			_ReachStageListN[i] = 0xFF;
		}
		for (int i = 0; i < _ReachStageListE.Length; i++)
		{
			_ReachStageListE[i] = 0xFF;
		}
		for (int i = 0; i < _ReachStageListVE.Length; i++)
		{
			_ReachStageListVE[i] = 0xFF;
		}
		
		for (int i = 0; i < 16; ++i)
		{
			_saveData.GetSaveBlock().SetItem(i, _playerBodys[i]);
			_saveData.GetSaveBlock().SetItem(i + 16, _playerUmbleras[i]);
		}
		_saveData.GetSaveBlock().SetMaxStage(_ReachStageMax);
        _saveData.GetSaveBlock().SetReachStage(_ReachStageListN, DIFF_ST.NORMAL);
        _saveData.GetSaveBlock().SetReachStage(_ReachStageListE, DIFF_ST.EASY);
        _saveData.GetSaveBlock().SetReachStage(_ReachStageListVE, DIFF_ST.VERY_EASY);
    }
	public void AllFlagOff()
	{
		SingletonMonoBehaviour<AchievementManager>.Instance.AllOff();
		_playerBodys[1] = 0;
		_playerBodys[2] = 0;
		_playerBodys[3] = 0;
		_playerBodys[4] = 0;
		_playerUmbleras[1] = 0;
		_playerUmbleras[2] = 0;
		_playerUmbleras[3] = 0;
		_playerUmbleras[4] = 0;
								//	体変えを強制中止
		_playerBodyType = 0;
		_playerUmbleraType = 0;
		//	セレクトメニュー初期化
		_ReachStageMax = 0;
		//	ビットアレイ追加
		for (int i = 0; i < _ReachStageListN.Length; i++)
		{
			_ReachStageListN[i] = 0;
		}
		for (int i = 0; i < _ReachStageListE.Length; i++)
		{
			_ReachStageListE[i] = 0;
		}
		for (int i = 0; i < _ReachStageListVE.Length; i++)
		{
			_ReachStageListVE[i] = 0;
		}


		for (int i = 0; i < 16; ++i)
		{
			_saveData.GetSaveBlock().SetItem(i, _playerBodys[i]);
			_saveData.GetSaveBlock().SetItem(i + 16, _playerUmbleras[i]);
		}
		_saveData.GetSaveBlock().SetMaxStage(0);
        _saveData.GetSaveBlock().SetReachStage(_ReachStageListN, DIFF_ST.NORMAL);
        _saveData.GetSaveBlock().SetReachStage(_ReachStageListE, DIFF_ST.EASY);
        _saveData.GetSaveBlock().SetReachStage(_ReachStageListVE, DIFF_ST.VERY_EASY);
    }
	public void Bloom(float z_val)
	{
		// Each call adds a new quick volume with this bloom on the post volume's layer.
		var bloom = ScriptableObject.CreateInstance<Bloom>();
		bloom.enabled.Override(true);
		bloom.intensity.Override(z_val);
		PostProcessManager.instance.QuickVolume(_postVolume.layer, 1.0f, bloom);
	}

	//セーブのタイミングはここだけにする
	private void GrovalSave()
	{
		// Achievement stats are uploaded only when _steam is set.
		_saveData.Save();
		if (_steam != null)
		{
			SingletonMonoBehaviour<AchievementManager>.Instance.AchiveStatsUpload();
		}
	}
	private void AddDeathLog()
	{
		//	APMだったら処理をしない
		if (isAPM_enabled() == true)
		{
			return;
		}
		// Deaths are logged by stage ID and position, except in the tutorial and on APM;
		// SaveDeathLog writes them out.
		if (_DeathLogData != null)
		{
			if (isTutorial() == false)
			{
				Vector3 pos = _player.gameObject.transform.position;
				_DeathLogData.AddNewLog(_stageID, pos.x, pos.y);
			}
		}
	}
	private void SaveDeathLog()
	{
		//	APMだったら処理をしない
		if (isAPM_enabled() == true)
		{
			return;
		}
		// Skipped on APM.
		if (_DeathLogData != null)
		{
			_DeathLogData.Save();
		}
	}
	public void ROnDestroyProc()
	{
		_saveData.OnDestroyProc();
	}
	//*************************
	//	別シナリオのドア 
	public void SetExitDoorID (int z_id)
	{
		_exitDoorID = z_id;
	}
	private void AnotherDoorCheck()
	{
		// The alternate gate appears only outside order play, at order 15, on NORMAL or EASY.
		if (_OrderPlayMode == false)
		{
			if (_stageOrder == 15)
			{
				if (_DifficultyLevel != DIFF_ST.VERY_EASY)
				{
					StageObjManager SO = GetStageObjManager();
					SO._AnotherGate.SetActive(true);
				}
				else
				{
					StageObjManager SO = GetStageObjManager();
					SO._AnotherGate.SetActive(false);
				}
			}
			else
			{
				StageObjManager SO = GetStageObjManager();
				SO._AnotherGate.SetActive(false);
			}
		}
		else
		{
			StageObjManager SO = GetStageObjManager();
			SO._AnotherGate.SetActive(false);
		}
	}
	private bool isLastStage()
	{
		// Last order: _stageMax - 1 on NORMAL and EASY on APM, 23 on EASY otherwise, 15 on
		// VERY_EASY. isFinalStageOrder checks the order after it has been advanced.
		int LastStage = _stageMax - 1;
		if (_DifficultyLevel == DIFF_ST.NORMAL)
		{
		}
		else if (_DifficultyLevel == DIFF_ST.EASY)
		{
			if (isAPM_enabled() == false)
			{
				LastStage = 24 - 1;
			}
		}
		else if (_DifficultyLevel == DIFF_ST.VERY_EASY)
		{
			LastStage = 16 - 1;
		}
		if (_stageOrder == LastStage)
		{
			return true;
		}
		return false;
	}
	//	周回用ＲＵＬＥ
	private void SetNextStage()
	{
		//	ルートの設定を外部化したので、フラグ管理を最初に行う
		_rootType = 0;
		++_stageOrder;
		++_stageID;
		//	周回用ＲＵＬＥ
		if (_OrderPlayMode)
		{
			if (_stageID == 24)
			{
				_stageID = 32;
			}
		}
		else
		{
			//二回目のプレイモード対応
			if (_exitDoorID == 1 && _stageID == 16)
			{
				_stageID = 32;
			}
		}
		if (_stageID >=  32 && _stageID <= 40)
		{
			_rootType = 1;
		}
		if (_stageID >= 40) {
			_stageID = 24;
		}
	}
	//--------
	//	クリア時に記録
	private void SetReachStageFlag(int z_id)
	{
		// ID 18 sets mask 4 in byte 2. On APM the NORMAL list is written whatever the difficulty.
		int area = z_id / 8;
		byte num = (byte)( 1 << (z_id % 8));
		if (_DifficultyLevel == DIFF_ST.NORMAL || isAPM_enabled() == true)
		{
			_ReachStageListN[area] = (byte)(_ReachStageListN[area] | num);
		}
		if (_DifficultyLevel == DIFF_ST.EASY)
		{
			_ReachStageListE[area] = (byte)(_ReachStageListE[area] | num);
		}
		if (_DifficultyLevel == DIFF_ST.VERY_EASY)
		{
			_ReachStageListVE[area] = (byte)(_ReachStageListVE[area] | num);
		}
	}

	//--------　基本ステージかを判別
	public bool isEnableReachStage(int z_id , DIFF_ST z_rank)
	{
		// On APM only the NORMAL list is checked. EASY never reports IDs 24..31 and VERY_EASY
		// never reports IDs of 16 and above.
		int area = z_id / 8;
		byte num = (byte)(1 << (z_id % 8));
		if (z_rank == DIFF_ST.NORMAL || isAPM_enabled() == true)
		{
			if ((_ReachStageListN[area] & num) != 0)
			{
				return (true);
			}
			else
			{
				return (false);
			}
		}
		else if (z_rank == DIFF_ST.EASY)
		{
			if (z_id >= 24 && z_id < 32)
			{
				return (false);
			}
			if ((_ReachStageListE[area] & num) != 0)
			{
				return (true);
			}
			else
			{
				return (false);
			}
		}
		else if (z_rank == DIFF_ST.VERY_EASY)
		{
			if (z_id >= 16)
			{
				return (false);
			}
			if ((_ReachStageListVE[area] & num) != 0)
			{
				return (true);
			}
			else
			{
				return (false);
			}
		}
		return false;
	}
	public bool isNewStage()
	{
		// True when the current stage's bit is not set for the current difficulty.
		return (!isEnableReachStage(_stageID , _DifficultyLevel));
	}
	//--------
	//	ステージ到達最大	シーン生成時にセット
	public int GetEnableReachStageMax (int z_worldRange , DIFF_ST z_rank)
	{
		// Counts set bits in IDs 0 to z_worldRange * 8 - 1; it is a count, not the highest ID.
		int setFlagCount = 0;
		for (int i = 0; i < z_worldRange * 8; ++i)
		{
			if (isEnableReachStage(i, z_rank))
			{
				++setFlagCount;
			}
		}
		return setFlagCount;
	}
	//--------
	//	管理ワールド数	シーン生成時にセット
	public int GetAreaMax()
	{
		return _AreaMax;
	}
	//--------
	private void ReachStageListAllOn()
	{
		// Sets every byte of all three lists.
		for (int i = 0; i < _ReachStageListN.Length; ++i)
		{
			_ReachStageListN[i] = 0xff;
		}
		for (int i = 0; i < _ReachStageListE.Length; ++i)
		{
			_ReachStageListE[i] = 0xff;
		}
		for (int i = 0; i < _ReachStageListVE.Length; ++i)
		{
			_ReachStageListVE[i] = 0xff;
		}
	}
	private void ReachStageListAllClear()
	{
		for (int i = 0; i < _ReachStageListN.Length; ++i)
		{
			_ReachStageListN[i] = 0x00;
		}
		for (int i = 0; i < _ReachStageListE.Length; ++i)
		{
			_ReachStageListE[i] = 0x00;
		}
		for (int i = 0; i < _ReachStageListVE.Length; ++i)
		{
			_ReachStageListVE[i] = 0x00;
		}
	}
	//	トロフィーチェックに定数データを与える
	public int GetAllStageMax()
	{
		// Areas times 8 rooms.
		return (_AreaMax * 8);
	}
	//--------
	//	最終ステージ判別

	private bool isFinalStageOrder()
	{
		// Compared after SetNextStage, so NORMAL ends when the order reaches _stageMax and EASY
		// outside APM when it reaches 24.
		switch (_DifficultyLevel)
		{
			case DIFF_ST.NORMAL:
				if (_stageOrder == _stageMax)
				{
					return (true);
				}
				break;
			case DIFF_ST.EASY:
				if (isAPM_enabled() == true)
				{
					if (_stageOrder == _stageMax)
					{
						return (true);
					}
					return (false);
				}
				else
				{
					if (_stageOrder == 24)
					{
						return (true);
					}
				}
				break;
			case DIFF_ST.VERY_EASY:
				if (_stageOrder == 16)
				{
					return (true);
				}
				break;
		}
		return false;
	}
	//--------
	//	血液備蓄
	private void BloodPointStrage()
	{
		// Saved on NORMAL or APM; the false flag keeps this write from being sent on its own.
		if (_DifficultyLevel == DIFF_ST.NORMAL || isAPM_enabled() == true)
		{
			bool APMopp = true;
			APMopp = false;//	ステージ進行毎に送信は処理負荷・容量がエラー
			_saveData.GetSaveBlock().SetBloodPoint(_stageID, (byte)_bloodStock, APMopp);
		}
	}
	//------------------

	//	指定IDが解放されているか
	public static bool isExColorEnable(int z_id)
	{
		// IDs 1 and 8 always count as unlocked; other IDs are read from the save block.
		if (z_id == 1 || z_id == 8)
		{
			return (true);
		}

		return (_saveData.GetSaveBlock().isOnExColor(z_id));
	}

	public void ExColorDataLog()
	{
		// Logs the first two bytes of the extra-colour array.
		byte[] data = _saveData.GetSaveBlock().GetExColorArray();
		UnityEngine.Debug.Log("ExColorData " + data[0] + " , " + data[1]);
	}

	//	指定IDの色を解放
	public void SetExColorEnable(int z_id)
	{
		_saveData.GetSaveBlock().SetExColor(z_id);
	}
	//	全色解除
	public void ClearAllExColorClear()
	{
		_saveData.GetSaveBlock().ExColorAllClear();
	}

	public bool isAllStageOn()
	{
		return (_allColorOn);
	}
	//----------
	//	デフォルト値として使う
	//--------------
	private int GetHardwareLanguage()
	{
		// The default language is fixed at 1.
		return (1);
	}

	//	探索中APMインスタンスが取れない事故防止
	private void GetAPM()
	{
		// Looks up the APM object by name but takes the controller from this object; the static
		// field keeps the first one found.
		if(_apm == null && GameObject.Find("APMV3") != null)
		{
			_apm = gameObject.GetComponent<APMController>();
		}
	}

	//-------------------
	//	APMの互換性を取る為の分岐
	public static bool isAPM_enabled()
	{
        // False without a controller or when it reports APM off.
        if (_apm == null)
        {
            return (false);
        }
        if (_apm.isAPMenable() == false)
		{
			return (false);
		}
		return (true);
	}
	private void TitleAPMshift()
	{
		//	Awakeで呼ばない
		if (isAPM_enabled())
		{
			// Only TITLE_PROC is redirected to the attract loop.
			if (_gameState == GAME_ST.TITLE_PROC) {
				_gameState = GAME_ST.TITLE_APM_PROC;
			}
		}
	}
	public static bool isCreditsAdd()
	{
		// Static helpers that answer false, or do nothing, when there is no controller.
		if (_apm != null && _apm.isCreditsUpdate() == true)
		{
			return true;
		}
		return false;
	}
	public static void CreditsFlagClear()
	{
		if (_apm != null)
		{
			_apm.CreditsUpdateClear();
		}
	}
	//	アバースアクセス
	public static bool isPressStartButton()
	{
		if ( _apm != null && _apm.isPressStartButton() == true)
		{
			return true;
		}
		return false;
	}
	public static bool isContinueCreditsEnough()
	{
		if (_apm != null)
		{
			if (_apm.isContinueCreditsEnough() == true)
			{
				return true;
			}
		}
		return false;
	}
	//	ノーマルプレイは０　難易度はイージー必須・ほか１
	public static int GetAPMGameLevel()
	{
        // 0 outside APM, which callers treat as NORMAL.
        if (isAPM_enabled())
        {
            return (_apm.GetGameLevel());
        }
		return 0;
	}
	public static int GetAPMPlayerStock(int z_default)
	{
		// The APM stock includes the current life, so one is taken off; outside APM the caller's
		// default is used.
		if (isAPM_enabled())
		{
			return (_apm.GetPlayerStock()-1);
		}
		return z_default;
	}
	//---
	private bool APMAccessButtonTimer()
	{
		// True once the button has been held for 5 s, then the count restarts; it stays false
		// while the Aime server or the ABaaS auth is down.
		if (AimeProc.isAimeSarverIsLive() == false)
		{
			//	サーバーチェックが通過してない場合は、
			//	常時ダウンロードが始まるのでNGとする
			return false;
		}
		if (_apm.isAuthGood() == false)
		{
			//	アバースが認証してない場合もエラー
			return false;
		}

		bool ret = false;
		//	ユーザー情報を取るときの物理ボタン操作
		bool smake = false;
		if (isAPM_enabled() == true)
		{
			smake = _apm.isOnPuttonOne();
		}
		if (Input.GetButton("Submit") | smake)
		{
			_APM_accessTimer += Time.deltaTime;
		}
		else
		{
			_APM_accessTimer = 0f;
		}
		if ( _APM_accessTimer >= 5f)
		{
			_APM_accessTimer = 0f;
			ret = true;
		}
		return ret;
	}
	public static void APMCallGameOver()
	{
		// End time is set before the request is built because the request carries it; zeroing the
		// ranking timer refreshes the ranking on the next attract loop.
		if (isAPM_enabled())
		{
			//	仕様変更：ランクインしようがしまいが、セーブ等を実行する様に
			_apm.SetEndTime();
			APM_MakeUploadRequest();
			CallRankingUpdate();
			_apm.CallPlayEnd();
		}
	}
	public static void APMCallContinue()
	{
		// The upload is built before the count goes up, so it carries the previous continue count;
		// the count stops at 999.
		if (isAPM_enabled())
		{
			_apm.SetEndTime();
			APM_MakeUploadRequest();
			_apm.CallContinue();
			_apm.SetStartTime();
			++_continueCount;
			if (_continueCount > 999)
			{
				_continueCount = 999;
			}
		}
	}

	private static bool IsBit(byte[] z_tbl ,  int z_pos)
	{
		// Position 34 reads byte 4 with mask 4; a position past the array throws.
		int area = z_pos / 8;
		int num = z_pos % 8;
		byte mask = _BitTbl[num];
		if ((z_tbl[area] & mask) != 0)
		{
			return true;
		}
		return false;
	}
	private static void BitOn(ref byte[] z_tbl, int z_pos)
	{
		int area = z_pos / 8;
		int num = z_pos % 8;
		byte mask = _BitTbl[num];
		z_tbl[area] = (byte)(z_tbl[area] | mask);
	}
	private static void BitClear(ref byte[] z_tbl, int z_pos)
	{
		int area = z_pos / 8;
		int num = z_pos % 8;
		byte mask = _BitTbl[num];
		z_tbl[area] = (byte)(z_tbl[area] & ~mask);
	}

	//	ゲーム内ポイントを加算点数処理
	public static void AddInGameScore(int z_score)
    {
		// An extra life is given when the new total reaches the threshold computed from the
		// previous score.
		int prevScore = _gameScore;
		int High = UIresultControl.GetExtendScore(prevScore);
		int next = prevScore + z_score;
		if (next >= High)
        {
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se10");
			++_playerStock;
		}
		_gameScore = next;
	}
	//	通常シーンではサウンドマネージャーを動かしたくないの、状態を見てサウンドマネージャを動かす画策
	private void SoundManagerPosition()
	{
		// Keeps the sound object 2 units further along negative z than the camera.
		Vector3 p = _MainCamera.transform.position;
		GameObject soundObject = SingletonMonoBehaviour<SoundManager>.Instance.gameObject;
		p.z -= 2f;
		soundObject.transform.position = p;
	}

	//------------
	//	ランキング自動更新
	//	10分を目処に、遷移に不具合がないタイミングで発行する。終了時はForceする
	private bool RankingUpdate()
	{
		// Phase 0 counts the timer down and sends a ranking request once it is 0 and the
		// controller is idle; phase 1 waits for the reply. Returns true while a request is out,
		// which holds back the start button.
		if (_apm.isActiveABaasServer() == false)
		{
			return false;
		}
		//----->
		//	10分　ランキング更新プロセス
		switch (_RankingUpdatePhase)
		{
			case 0:
				if (_APMRankingUpdateTimer > 0f)
				{
					_APMRankingUpdateTimer -= Time.deltaTime;
				}
				if (_APMRankingUpdateTimer <= 0f)	//	強制更新
				{
					if (_apm.GetABaasController().isWorking() == false)
					{
						_apm.GetABaasController().RequestHiscoreData(LilinorJsonGate._rankingRequest);
						++_RankingUpdatePhase;
					}
				}
				break;
			case 1:
				//	結果を待つ
				if (_apm.GetABaasController().isWorking() == false)
				{
					if (_apm.GetABaasController().isRequestCompleate() == true)
					{
						LilinorJsonGate.RegistServerRankingJson(_apm.GetABaasController().GetReciveJson());
						_APMRankingUpdateTimer = _APMRankingUpdateTimeRange;
					}
					_RankingUpdatePhase = 0;
				}
				break;
			default:
				_RankingUpdatePhase = 0;
				_APMRankingUpdateTimer = 600f;
				break;
		}
		if (_RankingUpdatePhase == 0)
		{
			return false;
		}
		return true;

	}
	private static void CallRankingUpdate()
	{
		//----->
		//	オフライン以外の変更で１０分ランキング更新を行う
		if (isAPM_enabled() == false)
		{
			return;
		}
		// Offline, guests and a disabled ABaaS keep the normal interval.
		if (_apm.GetAimeID() == 0)
		{

			return;
		}
		if (_apm.isAbaasEnable() == false)
		{
			return;
		}
		_APMRankingUpdateTimer = 0f;
	}
	//iメッセージウインドウのセンター表示用
	private void APMParmMessageCenter(bool z_center)
	{
		// Does nothing outside APM.
		if (isAPM_enabled() == true)
		{
			_apm.APMParmMessageArea(z_center);
		}
	}

	//----------
	//	デモプレイ中のスタートボタン監視
	private void APMDemoplayStartButtonWatch()
	{
		// During a demo a held access button or a start press ends the demo; the access-code flag
		// decides which screen the title goes to.
		if (isAPM_enabled() && _DemoPlay)
		{
			if (APMAccessButtonTimer() && _DemoPlayStartButton == false)
			{
				_DemoPlayStartButton = true;
				_DemoPlayAccessCode = true;
			}
			if (_apm.isPressStartButton() && _DemoPlayStartButton == false)
			{
				UIsound.SE_Exact();
				_DemoPlayAccessCode = false;
				_DemoPlayStartButton = true;
			}
		}
	}
	//----------
	//	デモプレイ準備
	private void APMDemoplaySetUp()
	{
		// The demo runs on guest data at NORMAL with 3 blood; the demo stage is picked from the
		// phase halved.
		APM_UserDataReset();
		GrovalSave();
		_DemoPlayStartButton = false;
		_DemoPlay = true;
		_gameScore = 0;
		Player._abilityID = 0;
		_gameMode = GAME_MODE.SINGLE;
		_DifficultyLevel = DIFF_ST.NORMAL;
		_apm.SystemTelopTimerReset();
		int demoID = _DemoPlayPhase / 2;
		if (demoID == 0)
		{
			_stageNoResv = 18;
		}
		if (demoID == 1)
		{
			_stageNoResv = 35;
		}
		if (demoID == 2)
		{
			_stageNoResv = 13;
		}
		if (demoID == 3)
		{
			_stageNoResv = 7;
		}
		_stageID = _stageNoResv;
		_stageOrder = _stageID;
		if (_stageID >= 32)
		{
			_stageOrder -= 16;
		}
		_startingStageID = _stageID;
		_APM_Tutrial_run = false;
		_APMStageCount = _stageID;
		if (_stageID >= 32)
		{
			_rootType = 1;
		}
		_bloodStock = 3;
		if (_stageID == 0)
		{
			_bloodStock = 0;
		}
		if (_stageID == 3)
		{
			_bloodStock = 1;
		}
		_gameState = GAME_ST.TITLE_TO_START;
		_nextState = _gameState;
		_gameState = GAME_ST.TITLE_FADEOUT_WAIT;
		_sound.StopBgm(0.8f);
		_fade.FedeOut(1f);
	}
	public bool isAPM_MultiLogin()
	{
		// False outside APM or without a controller.
		if (isAPM_enabled() == false)
		{
			return false;
		}
		if (_apm.GetABaasController() == null)
		{
			return false;
		}
		if (_apm.GetABaasController().isMulchiLogin() == true)
		{
			return true;
		}
		return false;
	}
	public bool isAPM_LoadError()
	{
		if (isAPM_enabled() == false)
		{
			return false;
		}
		if (_apm.GetABaasController() == null)
		{
			return false;
		}
		if (_apm.GetABaasController().isLoadError() == true)
		{
			return true;
		}
		return false;
	}
	//----------
	//	★表示
	private void StarReset()
	{
		// Clears stars when a stage is set up.
		_StarCount = 0;
		_starUI.gameObject.SetActive(false);
	}
	private void StarUI_update()
	{
		// The zoom plays only on frames where the count has grown.
		if (_StarCount == 0)
		{
			_starUI.gameObject.SetActive(false);
		}
		else
		{
			_starUI.gameObject.SetActive(true);
			_starUI.NumberSet(_StarCount);
			if (_StarCount > _StarCountOld)
			{
				_starUI.GetComponent<ZoomAnimation>().ActionRun();
			}
		}
		_StarCountOld = _StarCount;
	}
	public static void IncrementStar(int z_num)
	{
		// Capped at 9999.
		_StarCount += z_num;
		if (_StarCount > 9999)
		{
			_StarCount = 9999;
		}
	}
	//----------
	//	プレイ終了ステージの文字列
	private static string GetPlayEndStage()
	{
		// Same area labels as GetNowUserReachStageString, built from the current stage; for
		// example 35 gives 3B-4.
		string rst = "";
		if (_stageID < 8)
		{
			rst += "1-";
			rst += (_stageID + 1).ToString();
		}
		else if (_stageID < 16)
		{
			rst += "2-";
			rst += (_stageID - 7).ToString();
		}
		else if (_stageID < 24)
		{
			rst += "3A-";
			rst += (_stageID - 15).ToString();
		}
		else if (_stageID < 32)
		{
			rst += "4-";
			rst += (_stageID - 23).ToString();
		}
		else
		{
			rst += "3B-";
			rst += (_stageID - 31).ToString();
		}
		return rst;
	}
}
