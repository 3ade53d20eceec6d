using System;
using AimeCs;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests.Game
{
    /// <summary>
    /// Jobs 13-15: Aime login and access code, cloud save and ranking, name entry. A cabinet title scene
    /// (director, APM controller, cloud controller, Aime windows) as the scene holds it, driven through the
    /// platform stand-in's devices and the engine's keys.
    /// </summary>
    public class IdentityTests : EngineTest
    {
        const string Card = "01234567890123456789";

        static GameObject Go(string name, GameObject parent = null)
        {
            GameObject g = new GameObject(name);
            if (parent != null) g.transform.SetParent(parent.transform);
            return g;
        }
        static T Add<T>(string name, GameObject parent = null) where T : Component => Go(name, parent).AddComponent<T>();
        static GameObject[] Objects(string name, int count, GameObject parent)
        {
            GameObject[] a = new GameObject[count];
            for (int i = 0; i < count; i++) a[i] = Go(name + i, parent);
            return a;
        }

        // APMController runs the platform's step on a worker thread: a frame lasts until it is done.
        static readonly System.Reflection.FieldInfo finished = typeof(APMController).GetField("_ExecuteFinish", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        static void Step(int n)
        {
            for (int i = 0; i < n; i++)
            {
                EngineLoop.Frame();
                System.Threading.SpinWait.SpinUntil(() => (bool)finished.GetValue(Apm), 1000);
            }
        }

        /// <summary>The Enter key for one frame: the engine's "Submit" button and Rewired's key.</summary>
        static void Submit()
        {
            Input.SetKey(KeyCode.Return, true);
            Input.SetButton("Submit", true);
            Step(1);
            Input.SetKey(KeyCode.Return, false);
            Input.SetButton("Submit", false);
        }

        static GameDirector Director;
        static APMController Apm;
        static AimeMessageContoroller Windows;
        static APM_NameEntry NameEntry;

        /// <summary>The title scene of the cabinet build, up to the title's idle state.</summary>
        static void Title()
        {
            Environment.SetEnvironmentVariable("ABAASGS_MODE", null);
            ApmDll.ApmDllCore.Execute(); // the platform as an earlier test left it: no credit, no open play
            while (ApmDll.Credit.GetCredit() > 0) ApmDll.Credit.PayGameCost(1);
            ApmDll.Sequence.SequencePlayErrorId end = ApmDll.Sequence.SequencePlayErrorId.None;
            if (ApmDll.Sequence.IsPlaying()) ApmDll.Sequence.EndPlay(new ApmDll.Sequence.SequenceAccountingEnd(), ref end);
            Add<EventSystem>("EventSystem").gameObject.AddComponent<StandaloneInputModule>();
            Add<SoundManager>("SoundManager");
            Add<InputUpdater>("InputUpdater");

            GameObject ui = Go("UI");
            ui.SetActive(false);
            Windows = Add<AimeMessageContoroller>("AimeWindow", ui);
            SystemMessageControl smc = Windows.gameObject.AddComponent<SystemMessageControl>();
            Windows._messages = Objects("Message", 9, Windows.gameObject);
            Windows._ConfirmMessages = Objects("Confirm", 3, Windows.gameObject);
            Windows._ConfirmButtonSet = Go("Buttons", Windows.gameObject);
            Windows._ConfirmButtons = new Button[3];
            for (int i = 0; i < 3; i++) Windows._ConfirmButtons[i] = Add<Button>("Button" + i, Windows._ConfirmButtonSet);
            Windows._ConfirmButtons[0].onClick.AddListener(() => smc.ClickButton(1));
            Windows._ConfirmButtons[1].onClick.AddListener(() => smc.ClickButton(0));
            Windows._BaseObjects = Go("Base", Windows.gameObject);
            Windows._AccessCodeViews = Add<TextMeshProUGUI>("AccessCode", Windows.gameObject).gameObject;
            Windows._WaitTimer = Add<TextMeshProUGUI>("Timer", Windows.gameObject).gameObject;
            Windows._UserData = Add<TextMeshProUGUI>("UserData", Windows.gameObject);

            ABaasController abaas = Add<ABaasController>("ABaaS", ui);
            Apm = Add<APMController>("APMV3", ui);
            Apm._abbas = abaas;
            Apm._jsonGate = Apm.gameObject.AddComponent<LilinorJsonGate>();
            Apm._ADV_CANVAS = Go("AdvCanvas", ui);
            Apm._ADV_TEXT = Add<TextMeshProUGUI>("AdvText", ui);
            Apm._CREDIT_BASE = Go("CreditBase", ui);
            Apm._CREDIT_NUM = Add<TextMeshProUGUI>("CreditNum", ui);
            Apm._FREE_PLAY = Go("FreePlay", ui);
            Apm._NetIcon = Add<Image>("NetIcon", ui);
            Apm._Icons = new Sprite[3];
            Apm._ServerTimer = Add<TextMeshProUGUI>("ServerTimer", ui);
            Apm._InsertCoinSE = Add<AudioSource>("CoinSE", ui);
            Apm._InsertCoinSE2 = Add<AudioSource>("CoinSE2", ui);
            APMSystemMessage telop = Add<APMSystemMessage>("Telop", ui);
            telop._Base = Go("TelopBase", telop.gameObject);
            telop._Telop = Go("TelopText", telop._Base);
            telop._Text = telop._Telop.AddComponent<TextMeshProUGUI>();
            telop._ParmitMessage = new[] { true, false, false, false, true };
            telop._PermanentMess = Add<APMSystemMessageFULL>("Permanent", telop.gameObject);
            telop._PermanentBase = Go("PermanentBase", telop.gameObject);
            telop._PermanentText = Add<TextMeshProUGUI>("PermanentText", telop._PermanentBase);
            Apm._Telop = telop;
            APMInsertCoinUI coin = Add<APMInsertCoinUI>("InsertCoin", ui);
            coin._text = Add<TextMeshProUGUI>("Text", coin.gameObject);
            coin._OK = Go("OK", coin.gameObject);
            coin._RETURN = Go("Return", coin.gameObject);
            coin._Timer = Add<TextMeshProUGUI>("Timer", coin.gameObject);
            coin._PlayOK = Go("PlayOK", coin.gameObject);
            Apm._InsertCoinUI = coin.gameObject;
            APM_ABaaS_Load_Error_UI error = Add<APM_ABaaS_Load_Error_UI>("LoadError", ui);
            error._Timer = Add<TextMeshProUGUI>("Timer", error.gameObject);
            Apm._ABaaSLoadErrorUI = error;
            NameEntry = Add<APM_NameEntry>("NameEntry", ui);
            NameEntry.gameObject.AddComponent<APM_WordChecker>();
            NameEntry._MainObject = Go("Main", NameEntry.gameObject);
            NameEntry._NameBase = Go("Names", NameEntry._MainObject);
            for (int i = 0; i < 16; i++) Add<TextMeshProUGUI>("Name" + i, NameEntry._NameBase);
            NameEntry._MainCursor = Go("Cursor", NameEntry._MainObject);
            NameEntry._SeparateObject = Go("Separate", NameEntry._MainObject);
            NameEntry._SubObject = Go("Sub", NameEntry._MainObject);
            NameEntry._SubObjectTitle = Add<TextMeshProUGUI>("SubTitle", NameEntry._SubObject);
            NameEntry._SubObjectTitle2 = Add<TextMeshProUGUI>("SubTitle2", NameEntry._SubObject);
            NameEntry._NameSpace2 = Add<TextMeshProUGUI>("Name", NameEntry._SubObject);
            NameEntry._SubInputUI2 = Go("SubInput", NameEntry._SubObject);
            NameEntry._SubTitleUI_00 = Go("SubTitle00", NameEntry._SubObject);
            NameEntry._SubTitleUI_01 = Go("SubTitle01", NameEntry._SubObject);
            NameEntry._List = new TextMeshProUGUI[3];
            NameEntry._ListCursor = Objects("ListCursor", 3, NameEntry._MainObject);
            for (int i = 0; i < 3; i++) NameEntry._List[i] = Add<TextMeshProUGUI>("List" + i, NameEntry._MainObject);
            NameEntry._TimerUI = Add<TextMeshProUGUI>("Timer", NameEntry._MainObject);
            Apm._NameEntryUI = NameEntry;

            GameObject dir = Go("Director", ui);
            Director = dir.AddComponent<GameDirector>();
            Director._MainCamera = Add<Camera>("Main Camera", ui).gameObject;
            Director._fade = Add<FadeScreen>("Fade", ui);
            Director._fade.gameObject.AddComponent<Image>();
            Director._GapScreen = Go("Gap", ui);
            UIselecter selecter = dir.AddComponent<UIselecter>();
            TitleButtonControl menu = Add<TitleButtonControl>("MainMenu", ui);
            menu._eventSystem = EventSystem.current;
            menu._buttonList = new Button[6];
            for (int i = 0; i < 6; i++) menu._buttonList[i] = Add<Button>("MenuButton" + i, menu.gameObject);
            selecter._mainMenuUI = new[] { menu.gameObject, menu.gameObject };
            TitleInControl._isFinish = true;
            ui.SetActive(true);
            Step(200);
            Assert.True(Director.isState(GameDirector.GAME_ST.TITLE_APM_PROC));
        }

        /// <summary>Start at the title, the server check, then the Aime login up to its card prompt.</summary>
        static void StartLogin()
        {
            // The title reads the start switch's edge; pressed again while a ranking refresh holds it.
            for (int i = 0; i < 10 && AimeProc.GetAimePhase() != AimeProc.MainLoopPhase.Polling; i++)
            {
                Control("tap start");
                Step(30);
            }
            Assert.Equal(AimeProc.MainLoopPhase.Polling, AimeProc.GetAimePhase());
            Assert.True(Windows._messages[0].activeSelf);
        }

        /// <summary>Card touch, the loaded record's start question, OK: the title goes on to the begin wait.</summary>
        static void Login(string card = Card)
        {
            StartLogin();
            Control("card " + card);
            Step(60);
            Assert.True(Windows._ConfirmMessages[2].activeSelf);
            Submit();
            Step(60);
            Assert.False(AimeProc.isRunning());
        }

        /// <summary>A coin and OK in the begin wait: the play's download, then the play begins.</summary>
        static void BeginPlay()
        {
            Control("coin 1");
            Step(10);
            Submit();
            Step(60);
            Assert.True(Apm.isPhase_GamePlay());
        }

        static void Tap(string sw, int frames = 3)
        {
            Control("press " + sw);
            for (int i = 0; i < frames; i++) Step(1);
            Control("release " + sw);
            for (int i = 0; i < frames; i++) Step(1);
        }

        public override void Dispose()
        {
            Environment.SetEnvironmentVariable("ABAASGS_MODE", null);
            base.Dispose();
        }

        [Fact]
        public void CardTouchLogsThePlayerInAndHoldingButtonOneShowsTheAccessCode()
        {
            Title();
            Control("press push1");
            Step(320);
            Assert.Equal(AimeProc.MainLoopPhase.Polling, AimeProc.GetAimePhase());
            Assert.True(Windows._messages[1].activeSelf);
            Control("card " + Card);
            Step(10);
            Assert.True(Windows._messages[2].activeSelf);
            Assert.True(Windows._AccessCodeViews.activeSelf);
            Assert.Equal("0123 4567 8901 2345 6789", Windows._AccessCodeViews.GetComponent<TextMeshProUGUI>().text);
            Control("release push1");
            Step(5);
            Assert.False(Windows._AccessCodeViews.activeSelf);
            Step(1900);
            Assert.False(AimeProc.isRunning());
            Assert.True(Director.isState(GameDirector.GAME_ST.TITLE_APM_PROC));

            Login();
            Assert.Equal(123456789u, Apm.GetAimeID());
            Assert.True(Director.isState(GameDirector.GAME_ST.TITLE_APM_PLAY_BEGIN_WAIT));
        }

        [Fact]
        public void RecordIsDownloadedAtLoginAndThePlayEndUploadsAndRanks()
        {
            Title();
            ABaaSGs.Instance.uploadUserData(0, false, "{\"user\":{\"user_id\":987654321,\"name\":\"REC\",\"savedata\":{\"_Colors\":[6,1,0,0,0,0,0,0],\"_useBody\":2,\"_Stages\":[3,0,0,0,0,0,0,0]}}}", st => { }).MoveNext();
            ABaaSGs.Instance.update();
            Login("00000000000987654321");
            Assert.Equal("REC", Director.GetNowUserName());
            Assert.Equal(new[] { 1, 1, 1, 0 }, GameDirector._playerBodys[..4]);
            Assert.Equal(new[] { 1, 0 }, GameDirector._playerUmbleras[..2]);
            Assert.Equal(3, GameDirector._saveData.GetSaveBlock().GetReachStage(GameDirector.DIFF_ST.NORMAL)[0]);
            BeginPlay();

            GameDirector._gameScore = 4321;
            GameDirector._playScoreTime = 3725f;
            GameDirector._APMStageCount = 5;
            GameDirector.APMCallGameOver();
            Step(30);
            ABaasController abaas = Apm.GetABaasController();
            Assert.True(abaas.RequestHiscoreData(LilinorJsonGate._rankingRequest));
            Step(30);
            LilinorJsonGate.RegistServerRankingJson(abaas.GetReciveJson());
            SaveDataBlock.HI_SCORE_ST top = GameDirector._saveData.GetSaveBlock().GetHiScore(0);
            Assert.Equal(("REC", 4321, 5, 3725f), (top._name, top._score, top._stage, top._time));
            Assert.Equal(-1, GameDirector._saveData.GetSaveBlock().GetHiScore(29)._body);
            Assert.Contains("\"_Colors\":[7,1,1,0,3,1,0,0]", System.IO.File.ReadAllText(System.IO.Path.Combine(Dir, "cloud", "SXXX", "user_987654321_0.json")));
        }

        [Fact]
        public void NewPlayerEntersANameAndTheTimerForcesTheConfirm()
        {
            Title();
            Login("00000000000555555555");
            BeginPlay();
            Step(10);
            Assert.True(NameEntry._MainObject.activeSelf);
            Tap("push1");
            Tap("right");
            Tap("push1");
            Step(60 * 192);
            Assert.True(NameEntry.isNameEntryEnd());
            Step(5);
            Assert.Equal("AB", LilinorJsonGate.GetUserName());
        }

        [Fact]
        public void ReaderErrorAndMultiLoginEndWithoutAPlayer()
        {
            Title();
            StartLogin();
            Control("aime-error warning");
            Step(10);
            Assert.True(Windows._messages[6].activeSelf);
            Environment.SetEnvironmentVariable("ABAASGS_MODE", "multilogin");
            Control("card " + Card);
            Step(30);
            Assert.True(Windows._messages[7].activeSelf);
            Step(60 * 31);
            Assert.False(AimeProc.isRunning());
            Assert.Equal(0u, Apm.GetAimeID());
            Assert.True(Director.isState(GameDirector.GAME_ST.TITLE_APM_PROC));
        }

        [Fact]
        public void ServerDownPlaysWithoutCardAndAFailedSaveRaisesTheNotice()
        {
            Title();
            Environment.SetEnvironmentVariable("ABAASGS_MODE", "down");
            for (int i = 0; i < 10 && Director.isState(GameDirector.GAME_ST.TITLE_APM_PROC); i++)
            {
                Control("tap start");
                Step(30);
            }
            Assert.False(AimeProc.isRunning());
            Assert.True(Director.isState(GameDirector.GAME_ST.TITLE_APM_PLAY_BEGIN_WAIT));
            Assert.Equal(0u, Apm.GetAimeID());

            EngineLoop.Reset();
            Title();
            Login();
            BeginPlay();
            Environment.SetEnvironmentVariable("ABAASGS_MODE", "down");
            GameDirector.APMCallGameOver();
            Step(30);
            Assert.Equal("※ユーザーデータの保存ができませんでした。※", Apm._Telop._Text.text);
        }

        [Fact]
        public void BannedWordsAreMaskedThroughSymbolsAndCase()
        {
            APM_WordChecker checker = Add<APM_WordChecker>("Checker");
            string banned = ((string[])typeof(APM_WordChecker).GetField("_XWordList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(checker))[0];
            string name = "Q" + string.Join("-", banned.ToUpperInvariant().ToCharArray()) + "Q";
            Assert.Equal("Q" + string.Join("-", new string('*', banned.Length).ToCharArray()) + "Q", checker.CheckWord(name));
            Assert.Equal("QQ-Q", checker.CheckWord("QQ-Q"));
        }
    }
}
