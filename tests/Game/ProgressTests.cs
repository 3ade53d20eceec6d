/*
 * Checks that saved progress comes back after a restart. Each test calls Start to build the title
 * scene's managers and a disabled GameDirector from cleared statics. It then changes options,
 * bindings, achievements, customize or death logs through built UI or the save objects, saves, and
 * calls Start again to read the files back. Build fills a component's fields while its object is
 * inactive, so Awake and OnEnable see the wiring. Row and Button give child layouts that the UI
 * code and the asserts look up by child index. Cabinet and Key feed input one press at a time:
 * cabinet switches through the control file and ApmDllCore.Execute, keyboard input as engine keys
 * plus typed text.
 */
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests.Game
{
    /// <summary>The save file, options and key config, achievements and customize, the death log.</summary>
    public class ProgressTests : EngineTest
    {
        /// <summary>
        /// Both files live in the persistent data folder. EngineTest's constructor deletes every
        /// file there before each test, so each test's first Start finds neither file.
        /// </summary>
        static readonly string Save = Path.Combine(Application.persistentDataPath, "SVdata.bin");
        static readonly string DeathLog = Path.Combine(Application.persistentDataPath, "DRdata.bin");

        static GameObject Obj(string name, Transform parent, params Type[] comps)
        {
            var go = new GameObject(name, comps);
            // SetParent with false keeps the local transform; with a null parent the object stays
            // at the scene root.
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        /// <summary>A row of n children, each with a TextMeshProUGUI (and whatever else is given).</summary>
        static GameObject Row(string name, Transform parent, int n, params Type[] comps)
        {
            var row = Obj(name, parent);
            // Each child gets a TextMeshProUGUI, because the views fill their columns through
            // GetChild(i).
            for (int i = 0; i < n; i++) Obj(name + i, row.transform, comps).AddComponent<TextMeshProUGUI>();
            return row;
        }

        /// <summary>
        /// The object is made inactive before AddComponent, so Awake waits. The fields are filled,
        /// then SetActive(true) runs Awake and OnEnable with the wiring in place. A null action
        /// builds the component with its defaults.
        /// </summary>
        static T Build<T>(string name, Action<T> fields) where T : MonoBehaviour
        {
            var go = new GameObject(name);
            go.SetActive(false);
            var c = go.AddComponent<T>();
            fields?.Invoke(c);
            go.SetActive(true);
            return c;
        }

        /// <summary>A fresh start of the game: the process statics a new run starts with, then the title
        /// scene's persistent managers and its Director (whose Awake loads the save and the death log).</summary>
        static GameDirector Start()
        {
            EngineLoop.Reset();
            // Player 0's keys and buttons go back to the defaults, so bindings seen after Start
            // come only from the save file.
            InputEX.DefaultKeys(0);
            InputEX.DefaultButtons(0);
            // Cleared so that the Director built below creates the save and death-log objects
            // again from the files, as a new process would.
            GameDirector._saveData = null;
            GameDirector._DeathLogData = null;
            Build<EventSystem>("EventSystem", null);
            Build<SoundManager>("SoundManager", null);
            Build<InputUpdater>("InputUpdater", null);
            Build<AchievementManager>("AchievementManager", a =>
            {
                a._plate = Obj("plate", null);
                a._views = new GameObject[8];
                // One view per language index, because the test reads
                // _views[GameDirector._language].
                for (int i = 0; i < 8; i++) a._views[i] = Row("view" + i, a._plate.transform, 1);
            });
            var director = Build<GameDirector>("Director", d => d._thisSceneID = 0);
            director.enabled = false;   // the title flow itself is PlayTests'
            // Two frames let the freshly built components run their start-up before the caller
            // asserts on them.
            Frames(2);
            return director;
        }

        /// <summary>A cabinet switch pressed for one frame, then released (the platform ticks before each frame).</summary>
        static void Cabinet(string sw)
        {
            // Execute after each control line makes the platform read it before the frame, so the
            // press is seen for exactly one frame and the release on the next.
            foreach (var act in new[] { "press", "release" })
            {
                Control(act + " " + sw);
                ApmDll.ApmDllCore.Execute();
                Frames(1);
            }
        }

        static void Key(KeyCode key, string typed = "")
        {
            Input.SetKey(key, true);
            Input.SetInputString(typed);
            Frames(1);
            Input.SetKey(key, false);
            Frames(8);  // a hand's pace: the UI takes one submit per 0.1 s
        }

        static void Click(GameObject c)
        {
            // Click selects the control and presses Enter, relying on the selected control to take
            // the submit.
            c.GetComponent<Selectable>().Select();
            Key(KeyCode.Return);
        }

        static T Button<T>(string name, Transform parent, Action onClick) where T : Selectable
        {
            // Children come in a fixed order: "mark" at 0 and "label" at 1. The keyboard test
            // reads the bound key's name from child 1.
            var b = Obj(name, parent, typeof(T));
            Obj("mark", b.transform);
            Obj("label", b.transform).AddComponent<TextMeshProUGUI>();
            if (onClick != null) (b.GetComponent<Button>()).onClick.AddListener(() => onClick());
            return b.GetComponent<T>();
        }

        /// <summary>The "LilyOption" scene in English as GameDirector opens it: main menu, keyboard panel,
        /// pad panel; the inspector's event wiring done by hand.</summary>
        static OptionDirector OpenOptions(out UIkeyConfigs keys, out UIkeyConfigs pad)
        {
            // Option type 0 and language 0 (English), with the option state reset before the scene
            // is built.
            OptionDirector.SetOptionType(0);
            OptionDirector.SetLanguage(0);
            OptionDirector.OptionStateReset();
            UIkeyConfigs k = null, p = null;
            var od = Build<OptionDirector>("OptionDirector", o =>
            {
                o.gameObject.AddComponent<OptionPadIcons>()._icons = new Sprite[3];
                o._mainCamera = Obj("camera", null);
                // Panel 0 is the main menu, 1 the keyboard panel and 2 the pad panel. Every panel
                // starts inactive and the director shows them.
                o._currentObjs = new GameObject[24];
                o._optionObjs = new GameObject[32];
                for (int i = 0; i < 24; i++) o._currentObjs[i] = Obj("current" + i, null);
                for (int i = 0; i < 32; i++) { o._optionObjs[i] = Obj("panel" + i, null); o._optionObjs[i].SetActive(false); }
                Transform menu = o._optionObjs[0].transform;
                menu.gameObject.AddComponent<UIIconsInterface>()._Icons = new Image[0];
                // The nine entries by index: 0 language, 1 resolution, 2 fullscreen, 3–4 volume
                // sliders, 5 keyboard, 6 pad, 7 death log, 8 second pad.
                o._optionList = new GameObject[9];
                o._optionList[0] = Obj("Dropdown language", menu, typeof(TMP_Dropdown));
                o._optionList[1] = Obj("resolution", menu, typeof(TMP_Dropdown));
                o._optionList[2] = Obj("full", menu, typeof(Toggle));
                o._optionList[7] = Obj("deathlog", menu, typeof(Toggle));
                for (int i = 0; i < 2; i++)
                {
                    // A copy per pass is needed because a C# for-loop variable is shared by every
                    // pass; without it both sliders would call VolumeChange(2).
                    int id = i;
                    o._optionList[3 + i] = Obj("volume" + i, menu, typeof(Slider));
                    o._optionList[3 + i].GetComponent<Slider>().onValueChanged.AddListener(_ => o.VolumeChange(id));
                }
                o._optionList[5] = Button<Button>("keyboard", menu, o.MenuToKeyBord).gameObject;
                o._optionList[6] = Button<Button>("pad", menu, () => o.MenuToGamePad(0)).gameObject;
                o._optionList[8] = Button<Button>("pad2", menu, () => o.MenuToGamePad(1)).gameObject;
                // Adds a UIkeyConfigs to a panel with count key buttons. Each button hands itself
                // to GetObject on click, and a child named "back" runs the given return action;
                // the tests find it by that name.
                UIkeyConfigs Panel(int index, int mode, int count, Action back)
                {
                    var c = o._optionObjs[index].AddComponent<UIkeyConfigs>();
                    c._mode = mode;
                    c._buttons = new GameObject[count];
                    for (int i = 0; i < count; i++)
                    {
                        Button b = null;
                        // b is declared before the lambda so the handler can pass its own button.
                        b = Button<Button>("key" + i, c.transform, () => c.GetObject(b.gameObject));
                        c._buttons[i] = b.gameObject;
                    }
                    Button<Button>("back", c.transform, back);
                    return c;
                }
                // Keyboard panel: mode 0, nine keys. Pad panel: mode 1, five buttons.
                k = Panel(1, 0, 9, () => o.KeyBordToMenu(1));
                p = Panel(2, 1, 5, () => o.GamePadToMenu(1));
                // The first three keyboard keys and the first pad button.
                o._keyButtons = new[] { k._buttons[0], k._buttons[1], k._buttons[2], p._buttons[0] };
            });
            keys = k;
            pad = p;
            return od;
        }

        [Fact]
        public void Options_VolumeAndRebindsReachTheGameAndTheSaveAndCancelRestores()
        {
            Start();
            var od = OpenOptions(out UIkeyConfigs keys, out UIkeyConfigs pad);
            Frames(2);

            // The BGM slider, one step right on the cabinet stick.
            od._optionList[3].GetComponent<Slider>().Select();
            // From the default BGM volume of 0.2, one stick step right gives 0.3, so a step is
            // 0.1. The AudioSource follows at once.
            Cabinet("right");
            Assert.Equal(0.3f, SoundManager.volume.bgm, 3);
            Assert.Equal(0.3f, SoundManager.Instance.GetComponent<AudioSource>().volume, 3);

            // Keyboard: Attack becomes K, then back keeps it.
            Click(od._optionList[5]);
            Assert.True(keys.gameObject.activeSelf);
            Click(keys._buttons[0]);
            // The typed text "k" is what the rebind takes, and the key's label (child 1) then
            // shows it.
            Key(KeyCode.K, "k");
            Assert.Equal("k", InputEX.GetBindKeyName(0, "Attack"));
            Assert.Equal("k", keys._buttons[0].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text);
            // Once a rebind has taken its key, further keys bind nothing until the next click.
            Key(KeyCode.L, "l");                                    // the rebind is over: the next key binds nothing
            Assert.Equal("k", InputEX.GetBindKeyName(0, "Attack"));
            Click(keys.transform.Find("back").gameObject);

            // Pad: Jump becomes the cabinet's fifth button (JB02), which Special had, so Special takes Jump's.
            Click(od._optionList[6]);
            Click(pad._buttons[1]);
            Cabinet("push5");
            Assert.Equal(("JB02", "JB01"), (InputEX.GetBindButtonName(0, "Jump"), InputEX.GetBindButtonName(0, "Special")));
            Click(pad.transform.Find("back").gameObject);

            // Cancel (Backspace) in the keyboard panel puts the bindings back as they were on entry.
            Click(od._optionList[5]);
            Click(keys._buttons[0]);
            Key(KeyCode.J, "j");
            Assert.Equal("j", InputEX.GetBindKeyName(0, "Attack"));
            // Cancel closes the panel and restores "k", the binding the panel had when it was
            // entered, not the default.
            Key(KeyCode.Backspace);
            Assert.False(keys.gameObject.activeSelf);
            Assert.Equal("k", InputEX.GetBindKeyName(0, "Attack"));

            // Escape closes the options; the Director takes the settings into the save (GAME_OPTION, then its save).
            Key(KeyCode.Escape);
            Assert.True(OptionDirector.isOptionClose());
            GameDirector._saveData.DataUpdate();
            // The BGM volume is stored scaled by 1000: 0.3 gives 300, or 299 after float rounding.
            // The default 0.2 gives 200.
            Assert.InRange(GameDirector._saveData.GetSaveBlock().GetOptions(3), 299, 300);
            GameDirector._saveData.Save();
            // Save followed by OnDestroyProc is the pair this class uses before each restart.
            GameDirector._saveData.OnDestroyProc();

            // The next start: the bindings and the volume are back and in force.
            Start();
            Assert.Equal(0.3f, SoundManager.volume.bgm, 3);
            Assert.Equal(("k", "JB02"), (InputEX.GetBindKeyName(0, "Attack"), InputEX.GetBindButtonName(0, "Jump")));
            // After the restart, the K key with text "k" must fire Attack on its first frame.
            Input.SetKey(KeyCode.K, true);
            Input.SetInputString("k");
            Frames(1);
            Assert.True(InputEX.GetButtonDown("Attack"));
            Control("press push5");
            ApmDll.ApmDllCore.Execute();
            Frames(1);
            // push5 is released at the end so the switch is not left held.
            Assert.True(InputEX.GetButton("Jump"));
            Control("release push5");
            ApmDll.ApmDllCore.Execute();
        }

        [Fact]
        public void Achievements_ATriggerUnlocksWithItsDateIsSavedAndListed_AndAnUnlockedColourCanBeChosen()
        {
            GameDirector director = Start();
            AchievementManager achv = SingletonMonoBehaviour<AchievementManager>.Instance;
            Assert.True(achv.isInit());
            achv.TrigerWatch(1);                                    // the area-4 boss falls (EnemyActionB04)
            Frames(20);
            // The unlock shows the plate, with the achievement's title in the view for the current
            // language.
            Assert.True(achv._plate.activeSelf);
            Assert.Equal(achv.GetTitle(1), achv._views[GameDirector._language].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text);
            director.SetExColorEnable(GameDirector._ExColorIDTbl[2]); // the result screen's EX colour
            GameDirector._saveData.Save();
            GameDirector._saveData.OnDestroyProc();

            Start();
            achv = SingletonMonoBehaviour<AchievementManager>.Instance;
            // The unlock date is stored as an eight-digit year-month-day number from the local
            // clock.
            int today = int.Parse(DateTime.Now.ToString("yyyyMMdd"));
            Assert.True(achv.isAchivement(1));
            Assert.Equal(today, GameDirector._saveData.GetSaveBlock().GetTrophysDate(1));

            // Sprites 0–19 are the 20 achievement images and sprite 20 is the locked image.
            var sprites = new Sprite[21];
            for (int i = 0; i < sprites.Length; i++) sprites[i] = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);
            var icons = Obj("icons", null);
            for (int i = 0; i < 20; i++) Obj("icon" + i, icons.transform, typeof(Image), typeof(Button));
            var list = Build<UIAchivementControl>("Achievements", a =>
            {
                var images = a.gameObject.AddComponent<UIAchivementImageManager>();
                images._Images = sprites[..20];
                images._locked = sprites[20];
                a._iconView = icons;
                a._persent = Obj("persent", null).AddComponent<TextMeshProUGUI>();
                a._title = Obj("title", null).AddComponent<TextMeshProUGUI>();
                a._unlockDate = Obj("date", null).AddComponent<TextMeshProUGUI>();
                a._data = Obj("data", null).AddComponent<TextMeshProUGUI>();
            });
            list.gameObject.SetActive(false);
            var sub = Build<UItitleSubMenu>("SubMenu", s => s._achivement = list.gameObject);
            sub.OpenAchv();
            list.SetSelectID(1);
            // One of the 20 achievements unlocked gives "5" percent.
            Assert.Equal(("5", achv.GetTitle(1), achv.GetUnlockDateStr(1)), (list._persent.text, list._title.text, list._unlockDate.text));
            Assert.Contains(DateTime.Now.Year.ToString(), list._unlockDate.text);
            // Icon 1 is unlocked and shows its own sprite; icon 2 is still locked and shows sprite
            // 20.
            Assert.Same(sprites[1], icons.transform.GetChild(1).GetComponent<Image>().overrideSprite);
            Assert.Same(sprites[20], icons.transform.GetChild(2).GetComponent<Image>().overrideSprite);

            // Customize: the unlocked EX colour 3 (body 12) is taken; the locked EX colour 4 is refused.
            UICustomizeControl custom = null;
            custom = Build<UICustomizeControl>("Customize", c =>
            {
                var tex = c.gameObject.AddComponent<UICustomizeTextureManager>();
                tex._colorIcons = tex._umblleraIcons = tex._exIcons = sprites;
                tex._LockIcon = sprites[20];
                // Children are head (0), frame (1), then the buttons from child 2. So child 2 + n
                // is button n, and each button carries an Image and a "selected" child.
                GameObject Line(int n, Action<int> click)
                {
                    var line = Obj("line", c.transform);
                    Obj("head", line.transform); Obj("frame", line.transform);
                    for (int i = 0; i < n; i++)
                    {
                        int id = i;
                        var b = Button<Button>("button" + i, line.transform, () => click(id));
                        b.gameObject.AddComponent<Image>();
                        Obj("selected", b.transform);
                    }
                    return line;
                }
                c._ColorLine = Line(6, id => custom.ClickColor(id));
                c._UmbrellaLine = Line(6, id => custom.ClickUmbllera(id));
                // The EX buttons report 10 + n to ClickColor.
                c._exLine = Line(9, id => custom.ClickColor(10 + id));
                c._Character = Obj("character", c.transform, typeof(Animator));
                c._colorText = Obj("color", c.transform).AddComponent<TextMeshProUGUI>();
                c._umbText = Obj("umbrella", c.transform).AddComponent<TextMeshProUGUI>();
                c._OKButton = Button<Button>("ok", c.transform, () => custom.ClickOK()).gameObject;
            });
            custom.gameObject.SetActive(false);
            sub._custamize = custom.gameObject;
            sub.OpenCustam();
            Frames(2);
            // Child 4 is EX button 2, which calls ClickColor(12): "EX Color No.3", unlocked by the
            // earlier SetExColorEnable. After OK the body type and save option 10 are both 12.
            Click(custom._exLine.transform.GetChild(4).gameObject);
            Assert.Equal("EX Color No.3", custom._colorText.text);
            Click(custom._OKButton);
            Assert.True(sub.isEndCustom());
            Assert.Equal(12, GameDirector._playerBodyType);
            Assert.Equal(12, GameDirector._saveData.GetSaveBlock().GetOptions(10));
            // Child 3 is EX button 1, ClickColor(11), which is locked, so the body stays 12.
            Click(custom._exLine.transform.GetChild(3).gameObject);
            Assert.Equal(12, GameDirector._playerBodyType);
        }

        [Fact]
        public void DeathLog_DeathsPerStageAreKeptInTheRingWrittenAndReadBackAsMarkers()
        {
            Start();
            DeathLogData log = GameDirector._DeathLogData;
            // 52 deaths in stage 9 at x = 0…51. The ring keeps 50 per stage, so x = 0 and x = 1
            // are overwritten and slot 0 now holds x = 2.
            for (int i = 0; i < 52; i++) log.AddNewLog(9, i, 2.5f);    // GameDirector.AddDeathLog at each death
            log.AddNewLog(3, -1.25f, 4f);
            Assert.Equal(50, log.GetLogMax(9));
            Assert.Equal(2f, log.GetLog(9, 0)._x);                     // the two oldest were overwritten
            log.Save();                                                 // SaveDeathLog
            while (log.isWorking()) System.Threading.Thread.Sleep(1);

            Start();
            log = GameDirector._DeathLogData;
            Assert.Equal((50, 1), (log.GetLogMax(9), log.GetLogMax(3)));
            // Read back in order: oldest x = 2 in slot 0, newest x = 51 in slot 49.
            Assert.Equal((2f, 51f), (log.GetLog(9, 0)._x, log.GetLog(9, 49)._x));
            Assert.Equal((-1.25f, 4f), (log.GetLog(3, 0)._x, log.GetLog(3, 0)._y));

            // In stage 3 after the tutorial, the death log's canvas gets one bat marker per death.
            typeof(GameDirector).GetField("_tutrialOn", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
            GameDirector._stageID = 3;
            GameDirector._deathLogEnable = 1;
            var marker = Obj("marker", null);
            Obj("shadow", marker.transform);
            Obj("bat", marker.transform, typeof(SpriteRenderer), typeof(Animator));
            marker.SetActive(false);
            // The canvas is the control's child 0. The inactive marker is the template the control
            // copies, one per logged death.
            var control = Build<DeathLogControl>("DeathLog", d => Obj("canvas", d.transform));
            control._marker = marker;
            Frames(4);
            Transform canvas = control.transform.GetChild(0);
            Assert.True(canvas.gameObject.activeSelf);
            Assert.Equal(1, canvas.childCount);
            // Stage 3 has one death, so one marker, placed at its logged (-1.25, 4).
            Assert.Equal(new Vector3(-1.25f, 4f, 0), canvas.GetChild(0).position);
        }

        [Fact]
        public void FirstStartWithNoFiles_AndDamagedFiles_StartFromDefaults()
        {
            Start();
            Assert.Equal(0, GameDirector._saveData.GetSaveBlock().GetHiScore(0)._score);
            Assert.Equal(0, GameDirector._DeathLogData.GetLogMax(0));
            // With no save file the defaults hold: empty hi-scores, no death logs and Attack on
            // "v".
            Assert.Equal("v", InputEX.GetBindKeyName(0, "Attack"));

            GameDirector._saveData.UpdateHiScore("ann", 100, 1f, 0);
            GameDirector._saveData.Save();
            GameDirector._saveData.OnDestroyProc();
            byte[] good = File.ReadAllBytes(Save);
            File.WriteAllBytes(Save, good[..(good.Length / 2)]);          // cut short
            File.WriteAllBytes(DeathLog, new byte[] { 9, 0, 0, 0, 1, 200, 0, 1 }); // a stage that doesn't exist

            Start();
            Assert.True(GameDirector._saveData._isInit);
            // A save file cut in half still initialises, but with defaults: hi-score 0 and option
            // 3 at 200, the 0.2 default BGM.
            Assert.Equal(0, GameDirector._saveData.GetSaveBlock().GetHiScore(0)._score);
            Assert.Equal(200, GameDirector._saveData.GetSaveBlock().GetOptions(3));
            Assert.Equal(0, GameDirector._DeathLogData.GetLogMax(0));
            GameDirector._saveData.Save();                              // the next save replaces the damaged file
            GameDirector._saveData.OnDestroyProc();
            // The next save writes a whole file again, longer than the half that was left.
            Assert.True(new FileInfo(Save).Length > good.Length / 2);
        }

        [Fact]
        public void SaveAndLoad_ProgressOptionsItemsAndHiScoresComeBackOnTheNextStart()
        {
            Start();
            SaveManager save = GameDirector._saveData;
            Assert.Equal(0.2f, SoundManager.volume.bgm);          // defaults: no file yet
            Assert.Equal(0, save.GetSaveBlock().GetHiScore(0)._score);

            save.UpdateHiScore("ann", 5000, 3725.5f, 10);
            // The table is ordered by score: bob's 9000 is row 0 and ann's 5000 row 1, whatever
            // the order they were added in.
            save.UpdateHiScore("bob", 9000, 60f, 3);
            save.GetSaveBlock().SetMaxStage(11);
            GameDirector._playerBodys[2] = 1;
            SoundManager.volume.se = 0.7f;
            save.Save();
            save.OnDestroyProc();
            Assert.True(File.Exists(Save));

            Start();
            SaveDataBlock block = GameDirector._saveData.GetSaveBlock();
            Assert.Equal(("bob", 9000, 3), (block.GetHiScore(0)._name, block.GetHiScore(0)._score, block.GetHiScore(0)._stage));
            Assert.Equal(("ann", 5000, 3725.5f), (block.GetHiScore(1)._name, block.GetHiScore(1)._score, block.GetHiScore(1)._time));
            Assert.Equal(11, block.GetMaxStage());
            Assert.Equal(1, GameDirector._playerBodys[2]);
            Assert.Equal(0.7f, SoundManager.volume.se);

            // The title's hi-score screen (20 rows) and the cabinet's ranking (30 rows over four lists).
            var list = Obj("list", null);
            // Twenty rows of five texts. Child 1 is the second entry, ann: score in column 1,
            // stage in 2, time in 3, name in 4.
            for (int i = 0; i < 20; i++) Row("row", list.transform, 5);
            var hiScore = Build<HiScoreView>("HiScore", v => v._scoreList = list);
            hiScore.gameObject.SetActive(false);
            var sub = Build<UItitleSubMenu>("SubMenu", s => s._hiScore = hiScore.gameObject);
            sub.OpenHiScore();
            Transform first = list.transform.GetChild(1);
            Assert.Equal("5000", first.GetChild(1).GetComponent<TextMeshProUGUI>().text);
            Assert.Equal("2-3", first.GetChild(2).GetComponent<TextMeshProUGUI>().text);
            // 3725.5 s = 3600 + 120 + 5.5, shown as 01:02:05.50; the name is shown in capitals.
            Assert.Equal("01:02:05.50", first.GetChild(3).GetComponent<TextMeshProUGUI>().text);
            Assert.Equal("ANN", first.GetChild(4).GetComponent<TextMeshProUGUI>().text);

            var apm = Build<APMHiScoreView>("APMRanking", v =>
            {
                GameObject Rank(int rows)
                {
                    var l = Obj("ranks", null);
                    // Each list gets rows + 1 rows, so 4, 8, 11 and 11. Entries start at child 1,
                    // so ann, the second entry, is child 2. Each row has seven texts and then
                    // "lilinor" at child 7.
                    for (int i = 0; i <= rows; i++)
                    {
                        var r = Row("rank", l.transform, 7);
                        var lilinor = Obj("lilinor", r.transform, typeof(Animator));
                        Obj("mask", lilinor.transform);
                    }
                    return l;
                }
                v._scoreList = Rank(3); v._scoreList2 = Rank(7); v._scoreList3 = Rank(10); v._scoreList4 = Rank(10);
            });
            Build<UIselecter>("UI", u => u._APM = apm.gameObject).ViewAPMRanking();
            Transform second = apm._scoreList.transform.GetChild(2);
            Assert.Equal("5000", second.GetChild(3).GetComponent<TextMeshProUGUI>().text);
            Assert.Equal("2-3", second.GetChild(4).GetComponent<TextMeshProUGUI>().text);
            // The cabinet ranking drops the fraction of a second (01:02:05) and keeps the name as
            // entered.
            Assert.Equal("01:02:05", second.GetChild(5).GetComponent<TextMeshProUGUI>().text);
            Assert.Equal("ann", second.GetChild(6).GetComponent<TextMeshProUGUI>().text);
        }
    }
}
