/*
 * Tests the cabinet's title and test-mode scenes, built in code through CabinetScene, by steering
 * the platform with Control lines and running engine frames. Each test starts from ResetPlatform.
 * Dispose clears the platform settings, static flags and cloud mode variable the tests change, so
 * one test's coin rules, clock or game id do not reach the next. The credit tests walk
 * GameDirector's sequence by hand: tap start, begin wait, Submit, CallPlayBegin, then end or
 * continue. Other tests cover closing and network notices, test-mode pages driven by the service
 * and test switches, save-record checks, the cloud sample and APMWorkTest.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Tests.Game.CabinetScene;

namespace Tests.Game
{
    /// <summary>Operator test mode, credits and play, cabinet notices, the cloud client's sample, APMWorkTest.</summary>
    public class CabinetTests : EngineTest
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts from a reset platform.
        /// </summary>
        public CabinetTests() { ResetPlatform(); }

        public override void Dispose()
        {
            // "set NAME" with no value clears the setting. Execute follows so the platform applies
            // the cleared values, the same pattern BackupBrokenOrOtherApp uses to restore its game
            // id.
            foreach (var v in new[] { "APM_FREE_PLAY", "APM_COIN_TO_CREDIT", "APM_GAME_COST", "APM_CLOSING_TIMES", "APM_GAME_ID", "APM_CLOCK_OFFSET" }) Control("set " + v);
            ApmDll.ApmDllCore.Execute();
            Environment.SetEnvironmentVariable("ABAASGS_MODE", null);
            // These flags are static, so a value left from one test would reach later ones.
            GameDirector._Activate = false;
            APMbootProc._isTestMode = false;
            base.Dispose();
        }

        // ---- the title scene's cabinet objects ----
        class Cabinet
        {
            public APMController c;
            public APMSystemMessage telop;
            public TextMeshProUGUI serverCheck;
        }

        static Cabinet Build()
        {
            GameDirector._Activate = true; // the title's GameDirector is running
            Add<InputUpdater>("InputUpdater");
            Add<SoundManager>("SoundManager");
            var c = Apm();
            // Three frames let the controller's first steps run before the tests read it.
            Frames(3);
            return new Cabinet { c = c, telop = c._Telop, serverCheck = c.transform.Find("serverCheck").GetComponent<TextMeshProUGUI>() };
        }

        /// <summary>
        /// The bookkeeping comes back as a pointer; Marshal copies it into the managed struct to
        /// read the game count.
        /// </summary>
        static uint Games() => Marshal.PtrToStructure<ApmDll.Sequence.SequenceBookkeeping>(ApmDll.Sequence.GetBookkeeping()).NumberOfGames;

        // The title's begin wait as GameDirector runs it: start, the coin window, OK (Submit), begin.
        static APMInsertCoinUI BeginWait(APMController c)
        {
            Control("tap start");
            Frames(1);
            // The start tap must be seen on this frame before the begin wait is called.
            Assert.True(c.isPressStartButton());
            c.CallNoAimePlayBeginWait();
            Frames(2);
            Assert.True(c.isPhase_GamePlayBeginWait());
            // Init and one BeginWaitUI call open the coin window, and ten frames let it show.
            c.BeginWaitUI_Init();
            c.BeginWaitUI();
            Frames(10);
            return c._InsertCoinUI.GetComponent<APMInsertCoinUI>();
        }
        static void Submit(APMController c)
        {
            // Return is a key the Rewired stub maps to Submit. It is held for up to three frames,
            // with BeginWaitUI called each frame, and released once the wait reads OK.
            UnityEngine.Input.SetKey(KeyCode.Return, true);
            for (int i = 0; i < 3 && !c.isBeginWaitOK(); i++) { Frames(1); c.BeginWaitUI(); }
            UnityEngine.Input.SetKey(KeyCode.Return, false);
        }

        [Fact]
        public void CreditsAndPlay()
        {
            // The continue view is built inactive and wakes only at the continue step below.
            var view = Obj("continue", null, false).AddComponent<ContinueView>();
            view._Continue = Add<TextMeshProUGUI>("c", view.gameObject);
            view._ContinueNumber = Add<TextMeshProUGUI>("n", view.gameObject);
            view._GameOver = Add<TextMeshProUGUI>("g", view.gameObject);
            var c = Build().c;
            Control("coin 1");
            Frames(2);
            Assert.True(c._InsertCoinSE2.isPlaying); // the hook's CREDIT sound
            Assert.Equal("CREDIT(S) 1", c._CREDIT_NUM.text);
            Assert.True(c._CREDIT_BASE.activeSelf);
            // The count is taken before play, so the begin can be shown to add exactly one game.
            uint games = Games();

            Submit(c);
            var ui = BeginWait(c);
            Assert.True(ui._OK.activeSelf);
            Submit(c);
            Assert.True(c.isBeginWaitOK());
            c.CallPlayBegin();
            Frames(2);
            Assert.True(c.isPhase_GamePlay());
            // The one credit from the coin is paid at begin.
            Assert.Equal(0u, ApmDll.Credit.GetCredit());
            Assert.Equal(games + 1, Games());

            // Continue: a coin restarts the count, start takes the continue, which pays again.
            view.gameObject.SetActive(true);
            view.SetUpContinue();
            // Thirty frames let the count fall first, so reading 10 after the coin shows a restart
            // and not the starting value.
            Frames(30);
            Control("coin 1");
            Frames(2);
            Assert.Equal("10", view._ContinueNumber.text);
            Control("tap start");
            Frames(3);
            Assert.True(view.isContinue());
            GameDirector.APMCallContinue();
            Frames(3);
            Assert.True(c.isPhase_GamePlay());
            // The continue pays the credit from the second coin, leaving 0 again.
            Assert.Equal(0u, ApmDll.Credit.GetCredit());

            GameDirector.APMCallGameOver();
            Frames(2);
            Assert.True(c.isPhase_Advatise());
            // Game over closes the accounting play as well as changing the phase.
            Assert.False(ApmDll.Sequence.IsPlaying());
        }

        [Fact]
        public void CreditRules()
        {
            // Two coins make a credit and a game costs two credits.
            Control("set APM_COIN_TO_CREDIT 2");
            Control("set APM_GAME_COST 2");
            var c = Build().c;
            Control("coin 1");
            Frames(2);
            Assert.True(c._InsertCoinSE.isPlaying); // COIN: no credit yet
            // One coin of two shows credit 0 with 1/2 as the progress toward the next credit.
            Assert.Equal("CREDIT(S) 0 1/2", c._CREDIT_NUM.text);
            var ui = BeginWait(c);
            Assert.Equal("INSERT MORE COIN(S)", ui._text.text);
            Assert.False(ui._OK.activeSelf);

            // One credit of a cost of two: no OK yet; one more credit brings it, and OK begins play and pays two.
            Control("coin 1");
            Frames(2);
            c.BeginWaitUI();
            // Two coins so far make credit 1, one short of the cost of 2, so OK stays hidden.
            Assert.Equal((1u, false, "INSERT MORE COIN(S)"), (ApmDll.Credit.GetCredit(), ui._OK.activeSelf, ui._text.text));
            Assert.False(c.isContinueCreditsEnough());
            // Two more coins give 4 coins, that is credit 2, the full cost, so OK shows.
            Control("coin 2");
            Frames(2);
            c.BeginWaitUI();
            Assert.True(ui._OK.activeSelf);
            Submit(c);
            c.CallPlayBegin();
            Frames(3);
            Assert.True(c.isPhase_GamePlay());
            // Begin paid both credits, taking 2 down to 0.
            Assert.Equal(0u, ApmDll.Credit.GetCredit());
            c.CallPlayEnd();
            Frames(2);

            Control("coin 2"); // free play keeps the credit
            Control("set APM_FREE_PLAY 1");
            Frames(2);
            Assert.True(c._FREE_PLAY.activeSelf);
            Assert.False(c._CREDIT_BASE.activeSelf);
            BeginWait(c);
            Submit(c);
            c.CallPlayBegin();
            Frames(2);
            Assert.True(c.isPhase_GamePlay());
            // Two coins made credit 1. Play began under free play without paying, so the credit is
            // still 1.
            Assert.Equal(1u, ApmDll.Credit.GetCredit());
            c.CallPlayEnd();
            Frames(2);
        }

        /// <summary>
        /// The hour is not padded but the minutes are; for example, 9:05 gives "9:05".
        /// </summary>
        static string At(DateTime t) => t.Hour + ":" + t.Minute.ToString("00");
        /// <summary>
        /// The platform gives the seconds left through a ref argument.
        /// </summary>
        static uint ToClosing() { uint s = 0; ApmDll.ApmSystemSetting.GetTimeToClosingTime(ref s); return s; }

        [Fact]
        public void Notices()
        {
            var now = DateTime.Now;
            var close = now.AddMinutes(12);
            // Closing is set twelve minutes ahead. If that crosses midnight, 23:59 keeps the
            // closing on today; at 23:55, for example, 0:07 would fall tomorrow.
            Control("set APM_CLOSING_TIMES " + (close.Date == now.Date ? At(close) : "23:59"));
            // "down" makes the cloud calls fail. That brings the network notice, icon 1 and the
            // "." server-check text.
            Environment.SetEnvironmentVariable("ABAASGS_MODE", "down");
            var k = Build();
            Frames(130);
            var t = k.telop;
            Assert.True(t._PermanentBase.activeSelf);
            // Minutes are (seconds + 60) / 60 in integer division, capped at 30; 700 seconds left
            // give 12. The expected text reads the same ToClosing value.
            Assert.Equal("あと" + Math.Min(30, (ToClosing() + 60) / 60) + "分で閉店時間となります。 \r\nただいま Aime対応カードまたは携帯電話を使用したゲームプレイができません。", t._PermanentText.text);
            Assert.Same(k.c._Icons[1], k.c._NetIcon.sprite);
            Assert.Equal(".", k.serverCheck.text);

            // A failed upload while the cloud is down shows the save-failed telop.
            k.c.GetABaasController().RequestUpload("", true);
            Frames(10);
            Assert.True(t._Base.activeSelf);
            Assert.Equal("※ユーザーデータの保存ができませんでした。※", t._Text.text);

            // Clearing the mode and forcing a server check restores icon 0 and empty check text.
            // The notice's network line changes to the data-saving warning.
            Environment.SetEnvironmentVariable("ABAASGS_MODE", null);
            k.c.CallServerCheck();
            Frames(5);
            Assert.Same(k.c._Icons[0], k.c._NetIcon.sprite);
            Assert.Equal("", k.serverCheck.text);
            Assert.StartsWith("あと", t._PermanentText.text);
            Assert.EndsWith("閉店時間以降は Aime対応カードまたは携帯電話のプレイデータは保存されない場合があります。", t._PermanentText.text);

            // Closed: the time to closing is 0.
            Control("set APM_CLOSING_TIMES " + (now.Hour + now.Minute > 1 ? At(now.AddMinutes(-1)) : "0:01"));
            Frames(2);
            Assert.Equal(0u, ToClosing());
            Assert.Equal("閉店時間になりました。\r\n以降のAime対応カードまたは携帯電話のプレイデータは保存されない場合があります。", t._PermanentText.text);
        }

        // ---- the test mode scene (APMTestMode) ----
        static Button Btn(string name, GameObject parent, float y)
        {
            var b = Add<Button>(name, parent);
            // The y position lays buttons out from top to bottom.
            b.transform.position = new Vector3(0, y, 0);
            return b;
        }
        static void Ring(params Selectable[] s) // the scene's explicit navigation: Service steps down and wraps
        {
            // Only selectOnDown is set, so Service steps down the list. The modulo wraps the last
            // back to the first: with 3 buttons, 2 goes to 0.
            for (int i = 0; i < s.Length; i++) s[i].navigation = new Navigation { mode = Navigation.Mode.Explicit, selectOnDown = s[(i + 1) % s.Length] };
        }
        static T Page<T>(GameObject parent, params Selectable[] buttons) where T : APMTestModeMenuBase
        {
            // A page with controls is added to their shared parent, and its parent argument goes
            // unused. A page without controls gets a new object named after its type.
            var p = buttons.Length > 0 ? buttons[0].transform.parent.gameObject : Obj(typeof(T).Name, parent);
            var m = p.AddComponent<T>();
            m._buttons = Array.ConvertAll(buttons, b => b.gameObject);
            Ring(buttons);
            // Pages start hidden, and the menu opens them.
            p.SetActive(false);
            return m;
        }
        static SystemMessageControl Dialog(GameObject parent, out Button ok)
        {
            var d = Obj("dialog", parent).AddComponent<SystemMessageControl>();
            d._OK = ok = Btn("ok", parent, 0);
            d._Cancel = Btn("cancel", parent, -1);
            // OK reports 0 and Cancel reports 1 to ClickButton.
            d._OK.onClick.AddListener(() => d.ClickButton(0));
            d._Cancel.onClick.AddListener(() => d.ClickButton(1));
            return d;
        }

        /// <summary>
        /// By default 15 frames follow each tap so its effect settles before the next check.
        /// </summary>
        static void Tap(string sw, int frames = 15)
        {
            Control("tap " + sw);
            Frames(frames);
        }
        static void Restart() // the next start of the program: the save data is set up again
        {
            // Sets the private static _init flag by reflection before InitSaveData, as the next
            // program start would have it. The record is then read again from the backup, not
            // taken from memory.
            typeof(APMLilinorSaveData).GetField("_init", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
            APMLilinorSaveData.InitSaveData();
        }

        [Fact]
        public void TestMode()
        {
            // A play of nine minutes on the cabinet's clock: ten rows of play-time history, two pages.
            var c = Build().c;
            Control("coin 1");
            Frames(2);
            BeginWait(c);
            Submit(c);
            c.CallPlayBegin();
            Frames(2);
            // The clock moves 540 seconds, so the play lasts nine minutes and falls in the 540-599
            // history row.
            Control("set APM_CLOCK_OFFSET 540");
            c.CallPlayEnd();
            Frames(2);
            // Clears the title objects before the test-mode scene is built.
            EngineLoop.Reset();
            GameDirector._Activate = false;

            Add<InputUpdater>("InputUpdater", null);
            Add<SoundManager>("SoundManager", null);
            Add<EventSystem>("EventSystem", null);
            var root = Obj("APMTestMode", null, false);
            var mode = root.AddComponent<APMTetstMode>();
            mode._Status = Add<TextMeshProUGUI>("status", root);
            var menu = mode._menu = Obj("menu", root).AddComponent<APMTestModeMenuSet>();
            menu._menuTitleSet = Obj("title", menu.gameObject);
            var title = new Button[7];
            // n copies i so each listener keeps its own index and not the loop's last value.
            for (int i = 0; i < 7; i++) { int n = i; title[i] = Btn("item" + i, menu._menuTitleSet, -i); title[i].onClick.AddListener(() => menu.PushButton(n)); }
            Ring(title);
            menu._buttons = Array.ConvertAll(title, b => b.gameObject);

            var book = Page<APMBookKeepingInfo>(root);
            var texts = new TextMeshProUGUI[24];
            for (int i = 0; i < texts.Length; i++) texts[i] = Add<TextMeshProUGUI>("t" + i, book.gameObject);
            book._NumberOfGames = texts[0]; book._TotalTime = texts[1]; book._PlayTime = texts[2]; book._AveragePlayTime = texts[3];
            book._LongestPlayTime = texts[4]; book._ShortestPlayTime = texts[5]; book._HistoryPage = texts[6];
            // Texts 8 to 15 hold the times and 16 to 23 the counts, eight rows a page; texts[7]
            // gets no field. Row 540-599 is the tenth, so it shows as row 1 of page 2.
            book._HistoryTime = texts[8..16]; book._HistoryCount = texts[16..24];

            var ga = Obj("assignment", root);
            var level = Add<TMP_Dropdown>("level", ga);
            // level index 0 is NORMAL and 1 is EASY. lives index 0, 1 and 2 are 3, 4 and 5.
            level.options.AddRange(new[] { new TMP_Dropdown.OptionData("NORMAL"), new TMP_Dropdown.OptionData("EASY") });
            var lives = Add<TMP_Dropdown>("lives", ga);
            for (int i = 3; i <= 5; i++) lives.options.Add(new TMP_Dropdown.OptionData(i.ToString()));
            var gaSave = Btn("save", ga, -2);
            // The order of the controls sets the ring: level, then lives, then save, then back to
            // level.
            var assignment = Page<APMTestModeGameAssignment>(root, level, lives, gaSave);
            gaSave.onClick.AddListener(() => assignment.PushButton(0));

            var so = Obj("sound", root);
            var bgm = Add<Slider>("bgm", so);
            var se = Add<Slider>("se", so);
            var soSave = Btn("save", so, -2);
            var sound = Page<APMTestModeSoundSettings>(root, bgm, se, soSave);
            soSave.onClick.AddListener(() => sound.PushButton(0));

            var dc = Obj("clear", root);
            var dialog = Dialog(dc, out var ok);
            var clear = Page<APMTestModeDataClear>(root, ok, dialog._Cancel);
            clear._systemMes = dialog;
            clear._window = dc.transform.Find("dialog").gameObject;
            clear._CompMessage = Obj("done", dc);

            var exit = Page<APMTestModeExit>(root);
            exit._systemMes = Dialog(exit.gameObject, out _);
            // Index 4 is an empty inactive page that the test never opens.
            menu._menus = new[] { book.gameObject, assignment.gameObject, sound.gameObject, clear.gameObject, Obj("subsystem", root, false), exit.gameObject };
            root.SetActive(true);
            Frames(5);

            void Open(int page)
            {
                while (EventSystem.current.currentSelectedGameObject != title[page].gameObject) Tap("service");
                Tap("test");
                Assert.True(menu._menus[page].activeSelf);
            }
            void Choose(Selectable s)
            {
                while (EventSystem.current.currentSelectedGameObject != s.gameObject) Tap("service");
                Tap("test");
            }

            Open(0); // bookkeeping
            Assert.Equal(Games().ToString(), book._NumberOfGames.text);
            Assert.Equal(("1", "0-59"), (book._HistoryPage.text, book._HistoryTime[0].text));
            // Service turns to the second history page.
            Tap("service");
            Assert.Equal(("2", "540-599", "1"), (book._HistoryPage.text, book._HistoryTime[1].text, book._HistoryCount[1].text));
            // Test leaves the page for the title menu.
            Tap("test");
            Assert.True(menu._menuTitleSet.activeSelf);

            Open(1); // game assignment: EASY, 4 lives, saved
            Choose(level);
            Choose(lives);
            Choose(gaSave);
            // Saving closes the page.
            Assert.False(assignment.gameObject.activeSelf);

            Open(2); // sound: the BGM slider steps past 1.0 to 0
            Choose(bgm);
            Choose(soSave);
            Restart();
            var rec = APMLilinorSaveData.GetRecode();
            // Restart reloads from the backup, so the tuple checks what was saved.
            Assert.Equal((1, 4, 0, 1000), (rec._GameLevel, rec._PlayerStock, rec._BgmVolume, rec._SeVolume));

            Open(3); // data clear
            Choose(ok);
            // Forty frames give the clear time to finish and show its done message.
            Frames(40);
            Assert.True(clear._CompMessage.activeSelf);
            Tap("test");
            // The clear also resets the bookkeeping's game count.
            Assert.Equal(0u, Games());
            Open(1); // the cleared values, saved again as they are shown
            // Both dropdowns show index 0 after the clear, that is NORMAL and 3 lives.
            Assert.Equal((0, 0), (level.value, lives.value));
            Choose(gaSave);
            Restart();
            rec = APMLilinorSaveData.GetRecode();
            Assert.Equal((0, 3, 1000), (rec._GameLevel, rec._PlayerStock, rec._BgmVolume));

            Open(5); // exit: ExitGame, then the program quits
            // Run returning under 10 shows the loop stopped before its ten frames.
            Assert.True(EngineLoop.Run(10) < 10);
        }

        [Fact]
        public void BackupBrokenOrOtherApp()
        {
            // Saves level 1 under the normal game id.
            APMLilinorSaveData.InitSaveData();
            APMLilinorSaveData.SetGameLevel(1);
            Assert.True(APMLilinorSaveData.SaveData());
            // With another game id applied, record 0 reads as DiffApp after Restart, and the
            // record falls back to level 0.
            Control("set APM_GAME_ID SOTHER");
            ApmDll.ApmDllCore.Execute();
            Restart();
            Assert.Equal(ApmDll.Backup.BackupRecordStatus.DiffApp, ApmDll.Backup.GetRecordStatus(0));
            Assert.Equal(0, APMLilinorSaveData.GetRecode()._GameLevel);

            Control("set APM_GAME_ID");
            ApmDll.ApmDllCore.Execute();
            Restart();
            Assert.Equal(1, APMLilinorSaveData.GetRecode()._GameLevel); // the other app's run saved nothing
            // Overwriting the record file with bytes that are no record makes it read as
            // BrokenData.
            System.IO.File.WriteAllText(System.IO.Path.Combine(Dir, "backup", "record0.bin"), "broken");
            Restart();
            Assert.Equal(ApmDll.Backup.BackupRecordStatus.BrokenData, ApmDll.Backup.GetRecordStatus(0));
            Assert.Equal(0, APMLilinorSaveData.GetRecode()._GameLevel);
        }

        [Fact]
        public void CloudSampleChecksTheServerAndDownloadsUser1000OrShowsEachError()
        {
            var s = Add<Sample>("Sample"); s.msgText = Add<Text>("msg");
            Frames(1);
            // Puts user 1000 on the server. MoveNext steps the returned enumerator once instead of
            // starting it as a coroutine.
            ABaaSGs.Instance.uploadUserData(0, false, "{\"user\":{\"user_id\":1000,\"name\":\"LILY\"}}", st => { }).MoveNext();   // user 1000's record on the server
            s.pushButton(); // the scene's button
            // Seventy frames give both requests time to finish.
            Frames(70);
            // The downloaded record comes back with an online field added in front of the uploaded
            // user.
            Assert.Equal("サーバ死活確認：成功\nユーザデータの取得：成功\n{\"online\":0,\"user\":{\"user_id\":1000,\"name\":\"LILY\"}}", s.msgText.text);
            // With the cloud down, both the server check and the download fail with a connection
            // status.
            Environment.SetEnvironmentVariable("ABAASGS_MODE", "down");
            s.pushButton();
            Frames(70);
            Assert.Equal("サーバ死活確認：失敗\ncheckServer ERROR: return = LIBAPI_STATUS_ERROR_CONNECTION\nユーザデータの取得：失敗\ndownloadUserData ERROR: return = LIBAPI_STATUS_ERROR_CONNECTION\n", s.msgText.text);
        }

        [Fact]
        public void WorkTestRunsTheSequenceAppInTestMode()
        {
            // Console output goes to a writer to catch the log, and finally restores it even if
            // the frames throw.
            var log = new StringWriter(); var was = System.Console.Out; System.Console.SetOut(log);     // the app tells its phases in the log
            try { Add<APMWorkTest>("APMWorkTest"); Frames(30); } finally { System.Console.SetOut(was); }
            Assert.Contains("[ DaemonWait ] To [ IdleTestMode ]", log.ToString());
            // The app reaches test mode without ending its phase.
            Assert.DoesNotContain("APP PHASE END", log.ToString());
        }
    }
}
