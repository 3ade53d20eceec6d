/*
 * Drives a cabinet title scene, built by hand, through whole identity flows. Title builds the
 * objects and runs 200 frames to the title's idle state. StartLogin, Login and BeginPlay then move
 * it on by writing lines to the control file and pressing engine keys, and each test asserts on
 * the Aime windows, the director's state and the cloud folder. The helpers keep the built
 * director, APM controller, windows and name entry in static fields, so Title must run before any
 * other helper in a test. ABAASGS_MODE is set to "down" or "multilogin" by some tests and is
 * cleared before Title and on Dispose.
 */
using System;
using AimeCs;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Tests.Game.CabinetScene;

namespace Tests.Game
{
    /// <summary>
    /// Aime login and access code, cloud save and ranking, name entry. A cabinet title scene
    /// (director, APM controller, cloud controller, Aime windows) as the scene holds it, driven through the
    /// platform stand-in's devices and the engine's keys.
    /// </summary>
    public class IdentityTests : EngineTest
    {
        /// <summary>
        /// A 20-digit card. Its access-code view shows it as five groups of four, and the Aime ID
        /// expected after its login, 123456789, is its last nine digits; the other cards in this
        /// class follow the same pattern.
        /// </summary>
        const string Card = "01234567890123456789";

        /// <summary>The Enter key for one frame: the engine's "Submit" button and Rewired's key.</summary>
        static void Submit()
        {
            // The raw key and the named button are both held, so either way of reading Enter sees
            // the press. Both are dropped after exactly one frame, so the next Submit is a new
            // press.
            Input.SetKey(KeyCode.Return, true);
            Input.SetButton("Submit", true);
            Frames(1);
            Input.SetKey(KeyCode.Return, false);
            Input.SetButton("Submit", false);
        }

        /// <summary>
        /// Set by Title and read by the other helpers and tests. Because they are static, they
        /// point at the last scene built until Title runs again.
        /// </summary>
        static GameDirector Director;
        static APMController Apm;
        static AimeMessageContoroller Windows;
        static APM_NameEntry NameEntry;

        /// <summary>The title scene of the cabinet build, up to the title's idle state.</summary>
        static void Title()
        {
            // Cleared first because the server-down test calls Title a second time after setting
            // "down" and needs its second login to reach the server.
            Environment.SetEnvironmentVariable("ABAASGS_MODE", null);
            ResetPlatform();
            Add<EventSystem>("EventSystem").gameObject.AddComponent<StandaloneInputModule>();
            Add<SoundManager>("SoundManager");
            Add<InputUpdater>("InputUpdater");

            // Built with false and switched on only at the end of Title, so every field below is
            // wired before the root is activated.
            GameObject ui = Obj("UI", null, false);
            Windows = Add<AimeMessageContoroller>("AimeWindow", ui);
            SystemMessageControl smc = Windows.gameObject.AddComponent<SystemMessageControl>();
            // Nine message objects and three confirm objects; the tests read messages 0, 1, 2, 6
            // and 7 and confirm 2, the start question.
            Windows._messages = Objects("Message", 9, Windows.gameObject);
            Windows._ConfirmMessages = Objects("Confirm", 3, Windows.gameObject);
            Windows._ConfirmButtonSet = Obj("Buttons", Windows.gameObject);
            Windows._ConfirmButtons = new Button[3];
            for (int i = 0; i < 3; i++) Windows._ConfirmButtons[i] = Add<Button>("Button" + i, Windows._ConfirmButtonSet);
            Windows._ConfirmButtons[0].onClick.AddListener(() => smc.ClickButton(1));
            Windows._ConfirmButtons[1].onClick.AddListener(() => smc.ClickButton(0));
            Windows._BaseObjects = Obj("Base", Windows.gameObject);
            Windows._AccessCodeViews = Add<TextMeshProUGUI>("AccessCode", Windows.gameObject).gameObject;
            Windows._WaitTimer = Add<TextMeshProUGUI>("Timer", Windows.gameObject).gameObject;
            Windows._UserData = Add<TextMeshProUGUI>("UserData", Windows.gameObject);

            Apm = CabinetScene.Apm(ui);
            NameEntry = Apm._NameEntryUI;

            GameObject dir = Obj("Director", ui);
            Director = dir.AddComponent<GameDirector>();
            Director._MainCamera = Add<Camera>("Main Camera", ui).gameObject;
            Director._fade = Add<FadeScreen>("Fade", ui);
            Director._fade.gameObject.AddComponent<Image>();
            Director._GapScreen = Obj("Gap", ui);
            UIselecter selecter = dir.AddComponent<UIselecter>();
            TitleButtonControl menu = Add<TitleButtonControl>("MainMenu", ui);
            menu._eventSystem = EventSystem.current;
            menu._buttonList = new Button[6];
            for (int i = 0; i < 6; i++) menu._buttonList[i] = Add<Button>("MenuButton" + i, menu.gameObject);
            selecter._mainMenuUI = new[] { menu.gameObject, menu.gameObject };
            // Marks the title intro as finished before activation. The 200 frames below must end
            // in TITLE_APM_PROC, or the assert fails the test at once.
            TitleInControl._isFinish = true;
            ui.SetActive(true);
            Frames(200);
            Assert.True(Director.isState(GameDirector.GAME_ST.TITLE_APM_PROC));
        }

        /// <summary>Start at the title, the server check, then the Aime login up to its card prompt.</summary>
        static void StartLogin()
        {
            // The title reads the start switch's edge; pressed again while a ranking refresh holds it.
            for (int i = 0; i < 10 && AimeProc.GetAimePhase() != AimeProc.MainLoopPhase.Polling; i++)
            {
                // At most ten taps, 300 frames in all. The loop stops as soon as the phase is
                // Polling, so a login that never reaches the card prompt fails at the assert
                // below.
                Control("tap start");
                Frames(30);
            }
            Assert.Equal(AimeProc.MainLoopPhase.Polling, AimeProc.GetAimePhase());
            Assert.True(Windows._messages[0].activeSelf);
        }

        /// <summary>Card touch, the loaded record's start question, OK: the title goes on to the begin wait.</summary>
        static void Login(string card = Card)
        {
            StartLogin();
            // The control line makes a card touch with this number. After 60 frames the loaded
            // record's start question (confirm 2) must be up, and after OK and 60 more frames
            // AimeProc must have stopped.
            Control("card " + card);
            Frames(60);
            Assert.True(Windows._ConfirmMessages[2].activeSelf);
            Submit();
            Frames(60);
            Assert.False(AimeProc.isRunning());
        }

        /// <summary>A coin and OK in the begin wait: the play's download, then the play begins.</summary>
        static void BeginPlay()
        {
            // The coin goes in 10 frames before OK, and the play must be in its game-play phase 60
            // frames after OK.
            Control("coin 1");
            Frames(10);
            Submit();
            Frames(60);
            Assert.True(Apm.isPhase_GamePlay());
        }

        /// <summary>
        /// One press and release of a cabinet switch, taking 2 × frames frames (6 by default).
        /// </summary>
        static void Tap(string sw, int frames = 3)
        {
            Control("press " + sw);
            Frames(frames);
            Control("release " + sw);
            Frames(frames);
        }

        public override void Dispose()
        {
            // Cleared before the engine reset, so a "down" or "multilogin" left by this test
            // cannot reach the next test's title.
            Environment.SetEnvironmentVariable("ABAASGS_MODE", null);
            base.Dispose();
        }

        [Fact]
        public void CardTouchLogsThePlayerInAndHoldingButtonOneShowsTheAccessCode()
        {
            Title();
            // Holding push1, rather than tapping start, opens the access-code path: the prompt is
            // message 1, not the message 0 that StartLogin expects.
            Control("press push1");
            Frames(320);
            Assert.Equal(AimeProc.MainLoopPhase.Polling, AimeProc.GetAimePhase());
            Assert.True(Windows._messages[1].activeSelf);
            Control("card " + Card);
            Frames(10);
            Assert.True(Windows._messages[2].activeSelf);
            Assert.True(Windows._AccessCodeViews.activeSelf);
            // Twenty digits split into five groups of four, separated by spaces.
            Assert.Equal("0123 4567 8901 2345 6789", Windows._AccessCodeViews.GetComponent<TextMeshProUGUI>().text);
            Control("release push1");
            Frames(5);
            Assert.False(Windows._AccessCodeViews.activeSelf);
            // Left alone, the access-code session ends without a login: AimeProc stops and the
            // title is still in TITLE_APM_PROC, so the normal Login can follow.
            Frames(1900);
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
            // Puts a record for user 987654321, slot 0, into the cloud folder before the login.
            // MoveNext advances the upload coroutine once and update() handles the request.
            ABaaSGs.Instance.uploadUserData(0, false, "{\"user\":{\"user_id\":987654321,\"name\":\"REC\",\"savedata\":{\"_Colors\":[6,1,0,0,0,0,0,0],\"_useBody\":2,\"_Stages\":[3,0,0,0,0,0,0,0]}}}", st => { }).MoveNext();
            ABaaSGs.Instance.update();
            Login("00000000000987654321");
            // The name, bodies, umbrellas and reach stage asserted here all come from the
            // downloaded savedata.
            Assert.Equal("REC", Director.GetNowUserName());
            Assert.Equal(new[] { 1, 1, 1, 0 }, GameDirector._playerBodys[..4]);
            Assert.Equal(new[] { 1, 0 }, GameDirector._playerUmbleras[..2]);
            Assert.Equal(3, GameDirector._saveData.GetSaveBlock().GetReachStage(GameDirector.DIFF_ST.NORMAL)[0]);
            BeginPlay();

            // Known values for the upload and the ranking: 4321 points, stage 5 and 3725 seconds
            // of play.
            GameDirector._gameScore = 4321;
            GameDirector._playScoreTime = 3725f;
            GameDirector._APMStageCount = 5;
            GameDirector.APMCallGameOver();
            Frames(30);
            ABaasController abaas = Apm.GetABaasController();
            // The request must be accepted. Its answer is read 30 frames later and registered, and
            // that fills the local hi-score table, so its top row carries this play's values.
            Assert.True(abaas.RequestHiscoreData(LilinorJsonGate._rankingRequest));
            Frames(30);
            LilinorJsonGate.RegistServerRankingJson(abaas.GetReciveJson());
            SaveDataBlock.HI_SCORE_ST top = GameDirector._saveData.GetSaveBlock().GetHiScore(0);
            Assert.Equal(("REC", 4321, 5, 3725f), (top._name, top._score, top._stage, top._time));
            Assert.Equal(-1, GameDirector._saveData.GetSaveBlock().GetHiScore(29)._body);
            // The play-end upload rewrote the same record file under cloud/SXXX, now with the
            // changed _Colors array.
            Assert.Contains("\"_Colors\":[7,1,1,0,3,1,0,0]", System.IO.File.ReadAllText(System.IO.Path.Combine(Dir, "cloud", "SXXX", "user_987654321_0.json")));
        }

        [Fact]
        public void NewPlayerEntersANameAndTheTimerForcesTheConfirm()
        {
            Title();
            // This card has no cloud record, so the player is new and the name entry opens once
            // the play begins.
            Login("00000000000555555555");
            BeginPlay();
            Frames(10);
            Assert.True(NameEntry._MainObject.activeSelf);
            // push1 takes the current letter, right moves one letter on and push1 takes it, giving
            // "AB". No key confirms the name; the 11520 frames below let the entry's timer end it.
            Tap("push1");
            Tap("right");
            Tap("push1");
            Frames(60 * 192);
            Assert.True(NameEntry.isNameEntryEnd());
            Frames(5);
            Assert.Equal("AB", LilinorJsonGate.GetUserName());
        }

        [Fact]
        public void LocalHiScoreNameIsEnteredByKeysAndItsBannedWordMasked()
        {
            // No Title here: only the input managers and the local name-entry view are built.
            Add<SoundManager>("SoundManager");
            Add<InputUpdater>("InputUpdater");
            GameObject entry = Obj("NameEntry", null, false); // the main scene's GameDirector._nameEntry
            InputNameView view = entry.AddComponent<InputNameView>();
            entry.AddComponent<APM_WordChecker>();
            view._nameText = Add<TextMeshProUGUI>("Name", entry);
            entry.SetActive(true); // a hi-score at game over off the cabinet, as GameDirector opens it
            // Keys only, as a player off the cabinet presses them; a press held 3 frames steps one letter.
            void Key(KeyCode key, int times = 1)
            {
                // Each step is 4 frames: 3 held, then 1 released.
                for (int i = 0; i < times; i++) { Input.SetKey(key, true); Frames(3); Input.SetKey(key, false); Frames(1); }
            }
            view.SetUpNameEntry();
            Key(KeyCode.DownArrow, 12); // A -> M
            Key(KeyCode.Return);
            Key(KeyCode.W, 12); // M -> A
            Key(KeyCode.Return);
            Key(KeyCode.S, 23); // A -> X
            // Two presses enter X twice.
            Key(KeyCode.Return, 2);
            Key(KeyCode.Backspace);
            // The field always shows 16 characters: the entered letters followed by underscores.
            Assert.Equal("MAXX____________", view._nameText.text);
            Key(KeyCode.Escape);
            Assert.Equal("MAX", view.GetName());
            view.SetUpNameEntry();
            Key(KeyCode.UpArrow, 21); // A wraps to the row's end, back to X
            // Three X's make a name that the word checker masks. GetName returns the masked form
            // once isWorkEnd is true.
            Key(KeyCode.Return, 3);
            Key(KeyCode.Escape);
            Assert.True(view.isWorkEnd());
            Assert.Equal("***", view.GetName());
        }

        [Fact]
        public void ReaderErrorAndMultiLoginEndWithoutAPlayer()
        {
            Title();
            StartLogin();
            // A reader warning shows message 6 during Polling. Multilogin mode then turns the card
            // touch into message 7.
            Control("aime-error warning");
            Frames(10);
            Assert.True(Windows._messages[6].activeSelf);
            Environment.SetEnvironmentVariable("ABAASGS_MODE", "multilogin");
            Control("card " + Card);
            Frames(30);
            Assert.True(Windows._messages[7].activeSelf);
            // After 1860 frames AimeProc has stopped with no player: Aime ID 0 and the title back
            // in TITLE_APM_PROC.
            Frames(60 * 31);
            Assert.False(AimeProc.isRunning());
            Assert.Equal(0u, Apm.GetAimeID());
            Assert.True(Director.isState(GameDirector.GAME_ST.TITLE_APM_PROC));
        }

        [Fact]
        public void ServerDownPlaysWithoutCardAndAFailedSaveRaisesTheNotice()
        {
            Title();
            // With the server down, tapping start skips the card login and goes straight to the
            // begin wait with Aime ID 0. The loop stops once the director leaves TITLE_APM_PROC,
            // after at most ten taps.
            Environment.SetEnvironmentVariable("ABAASGS_MODE", "down");
            for (int i = 0; i < 10 && Director.isState(GameDirector.GAME_ST.TITLE_APM_PROC); i++)
            {
                Control("tap start");
                Frames(30);
            }
            Assert.False(AimeProc.isRunning());
            Assert.True(Director.isState(GameDirector.GAME_ST.TITLE_APM_PLAY_BEGIN_WAIT));
            Assert.Equal(0u, Apm.GetAimeID());

            // The reset and a second Title clear the mode, so this login is normal. "down" is set
            // again only after the play begins, so only the game-over save fails.
            EngineLoop.Reset();
            Title();
            Login();
            BeginPlay();
            Environment.SetEnvironmentVariable("ABAASGS_MODE", "down");
            GameDirector.APMCallGameOver();
            Frames(30);
            // The telop shows the save-failure notice.
            Assert.Equal("※ユーザーデータの保存ができませんでした。※", Apm._Telop._Text.text);
        }

        [Fact]
        public void BannedWordsAreMaskedThroughSymbolsAndCase()
        {
            APM_WordChecker checker = Add<APM_WordChecker>("Checker");
            // Reads the first entry of the private _XWordList by reflection, so the test needs no
            // copy of the list.
            string banned = ((string[])typeof(APM_WordChecker).GetField("_XWordList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(checker))[0];
            // The word is uppercased, a dash goes between its letters and Q wraps it. For a
            // three-letter word ABC, "QA-B-CQ" must come back as "Q*-*-*Q": only the word's
            // letters are starred, while the dashes and outer Q's stay. "QQ-Q" matches nothing and
            // comes back unchanged.
            string name = "Q" + string.Join("-", banned.ToUpperInvariant().ToCharArray()) + "Q";
            Assert.Equal("Q" + string.Join("-", new string('*', banned.Length).ToCharArray()) + "Q", checker.CheckWord(name));
            Assert.Equal("QQ-Q", checker.CheckWord("QQ-Q"));
        }
    }
}
