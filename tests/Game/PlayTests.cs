using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Tilemaps;
using Xunit;
using static Tests.Game.StoryTests;
using GS = GameDirector.GAME_ST;

namespace Tests.Game
{
    /// <summary>The stage data the game ships, rebuilt into the stage's colliders, the rules play rests on, the cabinet's attract demo, and a room the stage tool writes, built back.</summary>
    public class PlayTests : EngineTest
    {
        /// <summary>
        /// Static game state is not part of the engine the base class resets, so each value a test
        /// may change is put back here before the engine goes.
        /// </summary>
        public override void Dispose()
        {
            // These are the values the other tests start from: score 0, two stock, stage and order
            // 0, no stars or ability, Normal, tutorial off, the boss entrance event on, no attract
            // demo and single mode, and the cabinet platform is reset as well.
            GameDirector._gameScore = 0; GameDirector._playerStock = 2; GameDirector._stageID = GameDirector._stageOrder = GameDirector._StarCount = Player._abilityID = 0; GameDirector._DifficultyLevel = GameDirector.DIFF_ST.NORMAL; GameDirector.TutorialOn(false); GameDirector._bossEventPlay = true; GameDirector._DemoPlay = GameDirector._DemoPlayStartButton = false; GameDirector._DemoPlayPhase = 0; GameDirector._gameMode = GameDirector.GAME_MODE.SINGLE; CabinetScene.ResetPlatform();
            base.Dispose();
        }

        /// <summary>
        /// Checks the condition before each frame, so one that already holds costs no frame. After
        /// max frames (1200 by default) it returns without failing, so every caller asserts
        /// afterwards the thing it waited for.
        /// </summary>
        static void Until(System.Func<bool> done, int max = 1200) { for (int i = 0; i < max && !done(); i++) Frames(1); }
        /// <summary>
        /// Holds the key for one frame and releases it for one more, so a press takes two frames
        /// and the key is up again when Press returns.
        /// </summary>
        static void Press(KeyCode k) { Input.SetKey(k, true); Frames(1); Input.SetKey(k, false); Frames(1); }

        /// <summary>The managers the game keeps from the title on: the bundle loader, the input updater and the achievement display.</summary>
        static void Managers()
        {
            // Loader comes from StoryTests through the using static, like Obj, Texts, Fade, Prefab
            // and Skins.
            Loader();
            Obj("InputUpdater", null, typeof(InputUpdater));
            // The achievement display gets a plate and eight views under it, each view holding one
            // text of its own.
            Obj("AchievementManager", g =>
            {
                var a = g.AddComponent<AchievementManager>(); (a._plate = Obj("plate")).transform.SetParent(g.transform); a._views = new GameObject[8];
                for (int i = 0; i < 8; i++) { (a._views[i] = Obj("view" + i)).transform.SetParent(g.transform); Texts(1)[0].transform.SetParent(a._views[i].transform); }
            });
        }

        /// <summary>The title scene: its managers, a main menu and a difficulty view per language, the Director.</summary>
        static GameDirector Title()
        {
            // Cleared so the title does not start from save data a previous scene left in the
            // static field. The continue test writes its save file before it calls Title.
            GameDirector._saveData = null;
            Managers();
            Obj("EventSystem", null, typeof(EventSystem));
            // Eight of each view, one per language index 0 to 7. UIselecter hands out the one for
            // GameDirector._language, as the first test does with GetMainMenuUI.
            var menus = new GameObject[8]; var diffs = new GameObject[8]; var conts = new GameObject[8];
            for (int l = 0; l < 8; l++)
            {
                menus[l] = Obj("Menu", g =>
                {
                    // Six buttons per menu. Each listener sends its button's index to OnClick, so
                    // Return on a selected button acts as a click on it.
                    var t = g.AddComponent<TitleButtonControl>(); t._eventSystem = EventSystem.current; t._buttonList = new Button[6];
                    // id copies i inside the loop body; a lambda capturing i itself would see the
                    // loop's final value, 6, for every button.
                    for (int i = 0; i < 6; i++) { int id = i; (t._buttonList[i] = Obj("Button" + i, null, typeof(Button)).GetComponent<Button>()).onClick.AddListener(() => t.OnClick(id)); }
                });
                // Hidden at first; the test expects the Director to show it, reaching
                // TITLE_PROC_GAME_LEVEL_WAIT after the first press.
                diffs[l] = Obj("Difficulty", g => { var v = g.AddComponent<DifficultySelectView>(); var t = Texts(2); v._DifficultyText = t[0]; v._SectionText = t[1]; });
                diffs[l].SetActive(false);
                conts[l] = new GameObject("ContinueStage"); conts[l].SetActive(false);      // woken by the Director
                // Place, stage text and wait timer, in the order Texts returns them.
                var c = conts[l].AddComponent<StageSelectView>(); var ct = Texts(3); c._place = ct[0]; c._text = ct[1]; c._WaitTimer = ct[2];
            }
            var cam = Obj("Camera");
            return Obj("Director", g =>
            {
                // Scene ID 0 here against 1 in Main.
                var d = g.AddComponent<GameDirector>(); d._thisSceneID = 0; d._fade = Fade(); d._MainCamera = cam;
                var s = g.AddComponent<UIselecter>(); s._mainMenuUI = menus; s._difficultyUI = diffs; s._continueUI = conts;
                System.Func<Image> img = () => Obj("Img", null, typeof(Image)).GetComponent<Image>();
                // Every image slot of the title animation gets an Image of its own; the logo and
                // its effect are plain objects.
                var ti = g.AddComponent<TitleInControl>(); ti._logo = img(); ti._fl00 = img(); ti._fl01 = img(); ti._fl02 = img(); ti._fl00All = img(); ti._fl10 = img(); ti._fl11 = img(); ti._fl12 = img(); ti._fl10All = img(); ti._mainLogo = Obj("Logo"); ti._effectLogo = Obj("Effect");
                g.AddComponent<UIsound>();
            }).GetComponent<GameDirector>();
        }

        /// <summary>A box collider (pivot at its foot when lifted).</summary>
        static BoxCollider2D Box(GameObject g, float w, float h, bool trigger = false, float lift = 0) { var b = g.GetComponent<BoxCollider2D>() ?? g.AddComponent<BoxCollider2D>(); b.size = new Vector2(w, h); b.offset = new Vector2(0, lift); b.isTrigger = trigger; return b; }

        /// <summary>The main scene under its Director: player with its inspector objects, camera, UI, stage tiles and objects (orb, door, treasure box), managers, prefabs.</summary>
        static GameDirector Main()
        {
            var cam = Obj("Camera");
            var player = Obj("Player", g =>
            {
                // Player layer 8 with a 0.8 by 1.6 collider centred on the pivot; mask 1 is what
                // its Controller2D collides with.
                g.layer = 8; g.tag = "Player"; Box(g, 0.8f, 1.6f); g.AddComponent<Controller2D>().collisionMask = 1;
                g.AddComponent<SpriteRenderer>(); g.AddComponent<Animator>(); g.AddComponent<AutoPlay>(); g.AddComponent<uniset>(); g.AddComponent<OverrideSprite>(); Skins(g, g);
                // A single 4 by 4 texture fills all 16 slots, so any skin index the save picks
                // finds a texture.
                var skins = new Texture[16]; System.Array.Fill(skins, new Texture2D(4, 4));     // every body and umbrella the save may pick
                // Reflection fills every Texture[] field of the PlayerTextureManager already on
                // the player, whatever the field is called.
                foreach (var f in typeof(PlayerTextureManager).GetFields()) if (f.FieldType == typeof(Texture[])) f.SetValue(g.GetComponent<PlayerTextureManager>(), skins);
                var p = g.AddComponent<Player>();
                // The hit box is a 0.9 by 1.4 trigger child on the player's layer, linked both
                // ways with the Player.
                p._hitBox = Obj("HitBox", h => { h.layer = 8; Box(h, 0.9f, 1.4f, true); h.transform.SetParent(g.transform); }, typeof(PlayerHitBody)).GetComponent<PlayerHitBody>(); p._hitBox._player = p;
                p._umbrella = Obj("Umbrella"); p._charLight = Obj("Light", null, typeof(Light)); p._bloodLight = Obj("BloodLight", null, typeof(Light)); p._targetSpriteObj = Obj("Sprite");
                p._BloodEffect = Obj("Blood", null, typeof(BloodPointerManager)).GetComponent<BloodPointerManager>();
                // The bat effect is a prefab with 16 animated children.
                p._batEffect = Prefab("BatEffect", typeof(BatEffectController)); for (int i = 0; i < 16; i++) Prefab("Bat" + i, typeof(Animator), typeof(SpriteRenderer)).transform.SetParent(p._batEffect.transform);
                // The special shot is a 1 by 1 trigger on the player's layer 8.
                p._SpecialSarvantH = Prefab("SPShot", typeof(Animator), typeof(SPShot)); p._SpecialSarvantH.layer = 8; Box(p._SpecialSarvantH, 1, 1, true);
            });
            // The stage enemy of type 0. Its spawned copies are what the tests read through
            // d._enemys.
            var enemy = Prefab("Enemy", typeof(Controller2DEN), typeof(SpriteRenderer), typeof(Animator), typeof(EnemyActionE01));
            // Layer 9; the collider is lifted 0.8, half its height, so it spans 0 to 1.6 above the
            // pivot and the pivot sits on the floor it stands on.
            enemy.tag = "Enemy"; enemy.layer = 9; Box(enemy, 0.8f, 1.6f, false, 0.8f); enemy.GetComponent<Controller2DEN>().collisionMask = 1;
            // A 1 by 2 trigger lifted by 1, so it also rises from its pivot.
            var door = Obj("Door", g => { g.layer = 2; Box(g, 1, 2, true, 1); }, typeof(SpriteRenderer), typeof(DoorControl)).GetComponent<DoorControl>();
            var orb = Obj("Orb", g =>
            {
                g.layer = 2; Box(g, 1, 1, true, 0.5f); g.AddComponent<Animator>();
                // Both door links of the orb point at this single door.
                var o = g.AddComponent<OrbControl>(); o._door = o._AnotherDoor = door;
                // The orb's top carries a glow light, an overlay sprite, the SpriteGlow effect and
                // an animator.
                o._top = Obj("Top", t => { Obj("Glow", null, typeof(Light)).transform.SetParent(t.transform); Obj("Over", null, typeof(SpriteRenderer)).transform.SetParent(t.transform); }, typeof(SpriteGlow.SpriteGlowEffect), typeof(Animator));
            });
            // The chest's child Box is what the shipped rooms test checks for being active.
            var box = Obj("TreasureBox", t => Obj("Box", null, typeof(Animator)).transform.SetParent(t.transform), typeof(TreasureBoxControl));
            Obj("Grid", null, typeof(Grid));
            Obj("FadeMaskUI", null, typeof(MaskFade.Fade));
            Obj("FlyScoreManager", f => f.AddComponent<FlyScoreManager>()._flyScore = Prefab("FlyScore", typeof(TextMeshProUGUI)));
            // Starts inactive; per the line's own comment the Director shows it at a clear.
            var result = new GameObject("Result"); result.SetActive(false);     // shown by the Director at a clear
            var rc = result.AddComponent<UIresultControl>(); var rt = Texts(9);
            // Nine texts handed out in order: timer, timer bonus, score, life text, life, life
            // bonus, extend score, star count and star score.
            rc._timerView = rt[0].gameObject; rc._timerBonus = rt[1].gameObject; rc._scoreView = rt[2].gameObject; rc._lifeText = rt[3].gameObject; rc._life = rt[4].gameObject; rc._lifeBonus = rt[5].gameObject; rc._extendScoreView = rt[6].gameObject; rc._StarCount = rt[7]; rc._StarScore = rt[8];
            rc._parent = Obj("Panel"); rc._newRecord = Obj("New"); rc._hitAnyKey = Obj("HitAnyKey"); rc._treasureView = Obj("Treasure"); rc._treasureColorView = Obj("Color"); rc._umbleraColorView = Obj("Umbrella", null, typeof(Image)); Texts(1)[0].transform.SetParent(rc._umbleraColorView.transform); rc._ExColorIcons = new Sprite[7]; rc._StarUI = Obj("StarUI");
            return Obj("Director", g =>
            {
                // Scene ID 1 is the main scene; _stageLoadUpdate is set here for every main scene
                // these tests build.
                var d = g.AddComponent<GameDirector>(); d._thisSceneID = 1; d._stageLoadUpdate = true; d._fade = Fade(); d._fadeOver = Obj("FadeOver", null, typeof(Image), typeof(FadeScreenOver)).GetComponent<FadeScreenOver>();
                // A placeholder second player, inactive; the pause test puts a full Zasha in its
                // place.
                d._MainCamera = cam; d._player = player; d._player2 = Obj("Zasha"); d._player2.SetActive(false);
                var t = Texts(3); d._GameTimerUI = t[0]; d._GameScoreUI = t[1]; d._GameStockUI = t[2];
                // The blood gauge has a slider, no fangs and five biters.
                d._SpecialAbirityUI = Obj("Ability"); d._BloodGage = Obj("Gage", b => { var bg = b.AddComponent<BloodGage>(); bg._blood = b.AddComponent<Slider>(); bg._Fang = new GameObject[0]; bg._biter = new[] { Obj("B0"), Obj("B1"), Obj("B2"), Obj("B3"), Obj("B4") }; });
                d._UI_set = Obj("UIset", u =>
                {
                    // The ready view's three texts and the demo view it can show.
                    var r = u.AddComponent<UIreadyControl>(); r._parent = Obj("Ready"); r._fieldView = Texts(1)[0].gameObject; r._secsionView = Texts(1)[0].gameObject; r._readyView = Texts(1)[0].gameObject; r._demoPlayView = Obj("Demo");
                    var e = u.AddComponent<UIeventControler>(); e._talk = Obj("Talk"); e._face = Obj("Face", null, typeof(Image)).GetComponent<Image>(); e._faceImage = new Sprite[2];
                    // One event text per language the event UI has: English, Japanese, two
                    // Chinese, Korean and Spanish.
                    var et = Texts(6); e._textEN = et[0]; e._textJP = et[1]; e._textCH1 = et[2]; e._textCH2 = et[3]; e._textKOR = et[4]; e._textSP = et[5];
                    // The same result object stands for all eight languages, so GetResultUI(0) in
                    // the Medusa test returns it whatever the language.
                    var us = u.AddComponent<UIselecter>(); us._mainMenuUI = new GameObject[0]; us._resultUI = new[] { result, result, result, result, result, result, result, result };
                });
                d._UI_battle = Obj("Battle"); d._IceEffect = Obj("Ice"); d._starUI = Obj("Star", s => s.AddComponent<UINumberSet>()._number = s.AddComponent<TextMeshProUGUI>(), typeof(ZoomAnimation)).GetComponent<UINumberSet>();
                // Hidden until a death offers a continue; the death test checks that it becomes
                // active.
                d._continue = Obj("Continue", c => { var v = c.AddComponent<ContinueView>(); var ct = Texts(3); v._Continue = ct[0]; v._ContinueNumber = ct[1]; v._GameOver = ct[2]; }); d._continue.SetActive(false);
                var m = g.AddComponent<TileManager>();
                // Tile arrays sized 8, 15, 1, 21, 3 and 19; 21 enemy tiles match the 21 enemy
                // slots given to StageObjManager.
                m._StageObj = Tiles("obj", 8); m._HardBlock = Tiles("hard", 15); m._SoftBlock = Tiles("soft", 1); m._Enemys = Tiles("enemy", 21); m._MapObj = Tiles("map", 3); m._EventObj = Tiles("event", 19); m._material = new Material[5];
                // The other block sets share the first set's arrays rather than getting their own.
                m._HardBlock2 = m._HardBlock3 = m._HardBlock4 = m._HardBlock5 = m._HardBlock; m._SoftBlock2 = m._SoftBlock3 = m._SoftBlock4 = m._SoftBlock5 = m._SoftBlock;
                // Only enemy type 0 is filled; PlayWith and Kinds replace entries by type index.
                var so = g.AddComponent<StageObjManager>(); so._player = player; so._enemys = new GameObject[21]; so._enemys[0] = enemy; so._orb = orb; so._ExitGate = door.gameObject; so._TreasureBox = box; so._AnotherGate = Obj("Another");
                // Inactive, on layer 2, with a 1 by 1 trigger lifted 0.5; the Medusa test waits
                // for it to become active after the boss falls.
                so._orbSep = new GameObject("OrbSep"); so._orbSep.SetActive(false); so._orbSep.layer = 2; Box(so._orbSep, 1, 1, true, 0.5f); so._orbSep.AddComponent<Controller2DEN>().collisionMask = 1; so._orbSep.AddComponent<OrbSepControl>();   // shown by a boss's defeat
                var r2 = g.AddComponent<TileRebuilder>();
                r2._hardTarget = Obj("Hard", h => h.AddComponent<TilemapCollider2D>(), typeof(Tilemap), typeof(TilemapRenderer)).GetComponent<Tilemap>();
                // One Tilemap serves as the rebuilder's soft target and the Player's soft tiles.
                r2._softTarget = player.GetComponent<Player>()._softTile = Obj("Soft", null, typeof(Tilemap), typeof(TilemapRenderer)).GetComponent<Tilemap>();
                // Fifteen event object slots all share one Lesson prefab.
                var ev = g.AddComponent<GameEventManager>(); ev._faceImage = Obj("FaceImage", null, typeof(Image)).GetComponent<Image>(); ev._face = new Sprite[16]; ev._eventsLayer = Obj("Events"); ev._eventsObjectsW = new GameObject[15]; System.Array.Fill(ev._eventsObjectsW, Prefab("Lesson"));
                g.AddComponent<ExObjectManager>()._ExObject = new GameObject[8];
                var bgm = g.AddComponent<BG_Manager>(); bgm._back = Obj("Back", null, typeof(SpriteRenderer)); bgm._flont = Obj("Front", null, typeof(SpriteRenderer)); bgm._HardTile = r2._hardTarget.gameObject; bgm._SoftTile = r2._softTarget.gameObject;
                // Background, front and frame sprite slots are empty arrays of the sizes the
                // stages index; four frame renderers.
                bgm._backBGs = new Sprite[22]; bgm._frontBGs = new Sprite[40]; bgm._frames = new Sprite[15]; bgm._frameRender = new[] { Obj("F0", null, typeof(SpriteRenderer)), Obj("F1", null, typeof(SpriteRenderer)), Obj("F2", null, typeof(SpriteRenderer)), Obj("F3", null, typeof(SpriteRenderer)) }; bgm._Effects = new GameObject[0];
                // Camera bounds of -2 to 2, following the player.
                var gc = cam.AddComponent<GameCamera>(); gc._player = player; gc._bottom = -2; gc._top = 2; gc._spotLight = Obj("Spot", null, typeof(Light));
            }).GetComponent<GameDirector>();
        }

        /// <summary>
        /// Makes n distinct Tile assets named by index: Tiles("hard", 15) gives hard0 to hard14.
        /// </summary>
        static Tile[] Tiles(string name, int n) { var a = new Tile[n]; for (int i = 0; i < n; i++) { a[i] = ScriptableObject.CreateInstance<Tile>(); a[i].name = name + i; } return a; }

        /// <summary>Loads the main scene as the game does (or takes the one the game has loaded) and builds it; runs until play begins.</summary>
        static GameDirector Play(bool load = true)
        {
            // One frame lets the load take effect before Main builds into it. With load false,
            // Main builds into whatever scene the game itself has just loaded.
            if (load) { SceneManager.LoadScene("LilyMain"); Frames(1); }
            var d = Main();
            // Up to 1200 frames; the callers then act on a running stage.
            Until(() => d.isState(GS.GAME_PROC));
            return d;
        }

        [Fact]
        public void TitleToPlayPicksADifficultyLoadsTheStageAndThePlayerActs()
        {
            // Records each scene name loaded so the test can see where the title and the clear
            // lead.
            var seen = new List<string>();
            UnityEngine.Events.UnityAction<Scene, LoadSceneMode> loaded = (sc, m) => seen.Add(sc.name);
            SceneManager.sceneLoaded += loaded;
            try
            {
                var t = Title();
                Until(() => t.isState(GS.TITLE_PROC));
                // Per the line's own comment, the cursor rests on continue when progress is saved,
                // so the test selects start itself.
                t.GetComponent<UIselecter>().GetMainMenuUI(GameDirector._language)._buttonList[0].Select();   // cursor on "start" (saved progress puts it on "continue")
                // Start leads to the difficulty choice.
                Press(KeyCode.Return);
                Assert.True(t.isState(GS.TITLE_PROC_GAME_LEVEL_WAIT));
                Press(KeyCode.Return);                      // the difficulty shown (Normal)
                Until(() => seen.Count > 0);
                // The first scene loaded is the story, on Normal.
                Assert.Equal(("LilyStory", GameDirector.DIFF_ST.NORMAL), (seen[0], GameDirector._DifficultyLevel));

                // Play loads the main scene the story leads to, as StoryTests shows.
                var d = Play();                             // the story ends in the main scene (StoryTests)
                Assert.True(d.isTutorial());
                // The tutorial stage's file.
                Assert.Equal("tutorial00", d.GetComponent<TileRebuilder>()._loadFileName);
                var p = d._player; var c = p.GetComponent<Controller2D>(); var pl = p.GetComponent<Player>();
                // Attack stays locked while the first lesson's event runs.
                Until(() => d.isState(GS.GAME_EVENT_PROC));   // the first lesson's event tile lies where the player starts
                Assert.True(pl.isActionLock("attack"));
                // Return is pressed on every pass until play resumes, two frames per press.
                Until(() => { Press(KeyCode.Return); return d.isState(GS.GAME_PROC); });   // its lines; the second one's trigger lifts the lock
                Assert.False(pl.isActionLock("attack"));
                Input.SetKey(KeyCode.RightArrow, true);     // lessons on (those past the charge lesson wait for its charged shot)
                // With right held, each lesson event met on the way is answered with Return until
                // the player passes x -2.
                Until(() => { if (d.isState(GS.GAME_EVENT_PROC)) Press(KeyCode.Return); return p.transform.position.x > -2; });
                // Space held for 8 frames gives a jump over the enemy.
                Input.SetKey(KeyCode.Space, true); Frames(8); Input.SetKey(KeyCode.Space, false);   // over the enemy: its touch kills
                Assert.True(p.transform.position.y > -1f);
                Until(() => c.collisions.below);
                // The collider is 0.8 by 1.6 centred, so landing on the floor top at -3 puts the
                // pivot at -3 + 0.8 = -2.2.
                Assert.Equal(-2.2f, p.transform.position.y, 3);
                // Held right carries the player through the orb to the door; play leaves GAME_PROC
                // at the clear.
                Until(() => !d.isState(GS.GAME_PROC));       // the orb gives the key, the door takes it
                Input.SetKey(KeyCode.RightArrow, false);
                // A clear with the key in hand.
                Assert.True(d.isState(GS.GAME_CLARE_PROC) && p.GetComponent<Player>().isPossessionKey());
                seen.Clear();
                // The next scene load after the clear.
                Until(() => seen.Count > 0);
                Assert.Equal("LilyMain", Assert.Single(seen));
                // The tutorial is over once the next stage begins.
                Assert.False(d.isTutorial());
            }
            finally { SceneManager.sceneLoaded -= loaded; }
        }

        /// <summary>
        /// Reads every line of the tutorial event data in each language.
        /// </summary>
        [Fact]
        public void EveryTutorialLineHasItsTextInEveryLanguage()
        {
            var data = new GameEventData00();
            // The static language is kept and put back in finally, since the loop changes it.
            int language = GameDirector._language;
            try
            {
                // Languages 0 to 7, event ids 0 to 99, and segments until one whose _id is 100; no
                // text may be the placeholder "end data".
                for (GameDirector._language = 0; GameDirector._language < 8; GameDirector._language++)
                    for (int id = 0; id < 100; id++)
                        for (int segment = 0; data.GetData(id, segment)._id != 100; segment++)
                            Assert.NotEqual("end data", data.GetData(id, segment)._text);
            }
            finally { GameDirector._language = language; }
        }

        [Fact]
        public void TheSpecialShotDefeatsAnEnemyForAStarAndTheOrbAndDoorClearTheStage()
        {
            // A normal stage, not the tutorial.
            Managers(); GameDirector.TutorialOn(false);
            // Bundles on, so stage data comes from the bundle as in the game.
            var asb = SingletonMonoBehaviour<AssetBundleMN>.Instance; asb._UseAssetBundle = true;     // the stage data out of its bundle, as the game reads it
            // Each frame also sleeps a millisecond, so the wait of up to 3000 frames spans real
            // time too; the open read must finish before the second read starts.
            asb.AssetLoad_00_Start(); Until(() => { System.Threading.Thread.Sleep(1); return asb.isOpenReadFinish(); }, 3000);
            asb.AssetLoad_01_Start(); Until(() => { System.Threading.Thread.Sleep(1); return asb.isSecondReadFinish(); }, 3000);
            var d = Play();
            var enemy = d._enemys[0].GetComponent<EnemyActionE01>(); var p = d._player;
            // Sixty frames for the entrance to end.
            Frames(60);                                     // the entrance's shadow clip ends
            Press(KeyCode.Z);                               // L: the ability before mist is Zasha's shot
            Press(KeyCode.C);                               // special, for 3 of the 5 blood the entrance fills
            // State 3 is ST_DEATH by the line's own comment.
            Until(() => enemy.GetEnemyState() == 3, 120);   // hit: ST_DEATH
            // One star from the kill, and 5 - 3 = 2 blood left.
            Assert.Equal((1, 2), (GameDirector._StarCount, p.GetComponent<Player>().getBloodCount()));
            Until(() => enemy == null, 120);            // faded out and destroyed
            Assert.True(enemy == null);
            // The demo would stop at 20 seconds, with the timer at 100; here play goes on past 99.
            Until(() => d.GetGameTimer() < 99f, 1300);     // past the attract demo's 20 seconds, play goes on
            Assert.True(d.isState(GS.GAME_PROC));

            Input.SetKey(KeyCode.RightArrow, true);        // past the orb to the door
            Until(() => !d.isState(GS.GAME_PROC), 600);
            Input.SetKey(KeyCode.RightArrow, false);
            Assert.True(d.isState(GS.GAME_CLARE_PROC));
            // The cast truncates before the multiply: 85.7 seconds left gives 85 * 100 = 8500.
            int bonus = (int)d.GetGameTimer() * 100;        // a hundred a second left
            Until(() => GameDirector._stageID > 0, 3000);   // the result screen, then the next stage
            Assert.Equal(1, GameDirector._stageID);
            // Score started at 0, so it is the time bonus plus 100 for the one star.
            Assert.Equal(bonus + 100, GameDirector._gameScore);   // and a hundred a star
            // The clear marks stage 1 reached on Normal.
            Assert.True(d.isEnableReachStage(1, GameDirector.DIFF_ST.NORMAL));

            // No load: the clear itself loaded the main scene.
            d = Play(false);                                // the main scene the game loaded, now with 1-2's shipped data
            Assert.Equal("Stage01_02", d.GetComponent<TileRebuilder>()._loadFileName);
            Frames(60);                                     // the entrance's shadow clip ends: it stands on the ledge it starts on
            // With the same 0.8 half height, -1.2 means the player stands on a surface at -2.
            Assert.Equal(-1.2f, d._player.transform.position.y, 3);
        }

        [Fact]
        public void TheLastStagesMedusaEntersFallsForTheOrbAndTheResultAddsTheStarsAndThenTheLives()
        {
            // Stage 31 and a starting score of 1000, so the final sum can be checked.
            Managers(); GameDirector.TutorialOn(false); GameDirector._stageID = GameDirector._stageOrder = 31; GameDirector._gameScore = 1000;
            var medusa = Prefab("Medusa", typeof(Controller2DEN), typeof(EnemyActionB04)); medusa.tag = "Enemy";
            // Builds a part as a child of the Medusa with the given components.
            GameObject Part(string n, params System.Type[] t) => Obj(n, g => g.transform.SetParent(medusa.transform), t);
            // Life 3 so one special shot, which costs three, ends the fight.
            var b = medusa.GetComponent<EnemyActionB04>(); b._life = 3;   // its inspector's life, shortened to one special shot
            b._body = Part("Head", typeof(SpriteRenderer), typeof(Animator), typeof(EnemyHead)); b._sencer = Part("Sencer", typeof(BulletSencer)).GetComponent<BulletSencer>(); b._eyes = Part("Eyes", typeof(EyeTrailControl)).GetComponent<EyeTrailControl>();
            b._tails = Part("Tail", typeof(TailControler)).GetComponent<TailControler>(); b._tails._body = b._body;
            // Forty tail segments as children of the tail.
            for (int i = 0; i < 40; i++) Obj("Block", null, typeof(SpriteRenderer)).transform.SetParent(b._tails.transform);   // the tail's segments
            // A 2 by 4 collider for enemy type 19.
            var d = PlayWith(medusa, 2, 4, g =>
            {
                BattleUI(g);
                // Enemy object index 6 is the snake; lower slots stay empty.
                g.gameObject.AddComponent<EnemyObjectManager>()._objects = new[] { null, null, null, null, null, null, Prefab("Snake", typeof(EnemyBulletSnake)) };
                // Grows the extra objects to 9 and fills 6, 7 and 8 with the statue.
                var ex = g.GetComponent<ExObjectManager>(); System.Array.Resize(ref ex._ExObject, 9); System.Array.Fill(ex._ExObject, Prefab("Statue"), 6, 3);
            }, 19);
            // Boss mode left the entrance event off once the Medusa's entrance ended.
            Assert.False(GameDirector._bossEventPlay);      // boss mode held GAME_READY_BOSS_EV until the Medusa's entrance ended
            Assert.Equal("Medusa", d._UI_battle.GetComponentInChildren<TextMeshProUGUI>().text);
            var sep = d.GetComponent<StageObjManager>()._orbSep;
            Press(KeyCode.Z); Press(KeyCode.C);             // the special shot: a star, and the Medusa falls
            Until(() => sep.activeSelf, 200);
            // 150 frames for the dropped orb to land.
            Frames(150);                                    // its orb drops to the floor
            Input.SetKey(KeyCode.RightArrow, true);         // through that orb to the room's orb and the door
            Until(() => !d.isState(GS.GAME_PROC), 600);
            Input.SetKey(KeyCode.RightArrow, false);
            // Taken before the result adds anything, with the same truncation as above.
            int bonus = (int)d.GetGameTimer() * 100;
            var result = d._UI_set.GetComponent<UIselecter>().GetResultUI(0);
            Assert.True(d.isState(GS.GAME_CLARE_PROC));
            Until(() => d.isState(GS.GAME_RESULT)); Frames(1);
            // Up to 3000 frames for the result to offer a key.
            Until(() => result._hitAnyKey.activeSelf, 3000);
            Assert.True(result._hitAnyKey.activeSelf);
            // Lives count last: with two stock and 80 seconds left, 1000 + 8000 + 100 + 100000 =
            // 109100.
            Assert.Equal(1000 + bonus + 100 + 50000 * GameDirector._playerStock, GameDirector._gameScore);   // a hundred a star, then 50000 a life
        }

        [Fact]
        public void ContinueWithEasyProgressOnlyStartsOnEasyAtTheSavedStage()
        {
            // Writes a save before the title starts, so the title finds progress.
            var save = new SaveManager(); save.SetUp();
            // Bits 0 to 3 of the first byte mark stages 0 to 3 on Easy.
            save.GetSaveBlock().SetReachStage(new byte[] { 0x0F, 0, 0, 0, 0, 0, 0, 0 }, GameDirector.DIFF_ST.EASY);   // 1-1 to 1-4 on Easy
            save.Save(); save.OnDestroyProc();
            var t = Title();
            Until(() => t.isState(GS.TITLE_PROC));
            // No selection is made: the cursor is where the saved progress puts it.
            Press(KeyCode.Return);                          // "continue", where saved progress puts the cursor
            Assert.True(t.isState(GS.TITLE_PROC_CONTINUE_LEVEL_WAIT));
            Press(KeyCode.Return);                          // the only difficulty listed
            Press(KeyCode.Return);                          // the furthest stage reached
            // The Director goes with the title scene.
            Until(() => t == null);
            // Stage 3 is the highest of the four bits set.
            Assert.Equal(("LilyMain", GameDirector.DIFF_ST.EASY, 3), (SceneManager.GetActiveScene().name, GameDirector._DifficultyLevel, GameDirector._stageID));
        }

        /// <summary>The battle UI a boss fills: its life gauge and its name.</summary>
        static void BattleUI(GameDirector g) { Obj("Gage", null, typeof(Slider)).transform.SetParent(g._UI_battle.transform); Texts(1)[0].transform.SetParent(g._UI_battle.transform); }

        /// <summary>The main scene with another enemy on the stage's enemy tile of the given type; runs until play begins.</summary>
        static GameDirector PlayWith(GameObject enemy, float w, float h, System.Action<GameDirector> set, int type = 0)
        {
            // Loads the main scene and builds it; set adds what the boss needs before the enemy is
            // placed.
            SceneManager.LoadScene("LilyMain"); Frames(1);
            var d = Main(); set(d);
            // The collider is w by h lifted h/2, so its base sits on the pivot.
            enemy.layer = 9; Box(enemy, w, h, false, h / 2); enemy.GetComponent<Controller2DEN>().collisionMask = 1;
            // Swapped in before any frame of the new scene runs, so the stage's tile of that type
            // spawns this enemy.
            d.GetComponent<StageObjManager>()._enemys[type] = enemy;
            Until(() => d.isState(GS.GAME_PROC));
            return d;
        }

        [Fact]
        public void AShootersBulletFliesAlongTheFloorAndKillsThePlayer()
        {
            Managers(); GameDirector.TutorialOn(false);
            // The shooter, tagged Enemy so the player's hit checks treat it as one.
            var shooter = Prefab("Shooter", typeof(Controller2DEN), typeof(SpriteRenderer), typeof(Animator), typeof(EnemyActionE03)); shooter.tag = "Enemy";
            shooter.GetComponent<EnemyActionE03>()._direction = -1; shooter.GetComponent<Animator>().keys["attack"] = ("_attackTriger", 0.4f, 0.6f);   // its attack clip's key
            // The bullet hits as an enemy and stops at layer mask 1.
            var shot = Prefab("Shot", typeof(SpriteRenderer), typeof(EnemyBullet)); shot.tag = "Enemy"; shot.layer = 9; Box(shot, 0.5f, 0.5f, true); shot.GetComponent<EnemyBullet>()._wallMask = 1;
            // Enemy object index 1 is the shot.
            var d = PlayWith(shooter, 0.8f, 1.6f, g => g.gameObject.AddComponent<EnemyObjectManager>()._objects = new[] { null, shot });
            Until(() => !d.isState(GS.GAME_PROC), 300);
            // Its bullet killed the player.
            Assert.True(d.isState(GS.GAME_DEAD_IN_WAIT));
            var bullet = Object.FindObjectOfType<EnemyBullet>();
            // The bullet lies around the player's x of -7, and the shooter never left 3.
            Assert.InRange(bullet.transform.position.x, -8f, -6f);      // fired from 3 at the player on -7
            Assert.Equal(3f, d._enemys[0].transform.position.x);
        }

        [Fact]
        public void TheMinotaursGroundWaveRunsAlongItsRoomsFloor()
        {
            // Stage 7 and no entrance event, as on a retry.
            Managers(); GameDirector.TutorialOn(false); GameDirector._stageID = GameDirector._stageOrder = 7; GameDirector._bossEventPlay = false;   // a retry: the entrance event is over
            PlayWith(Prefab("Minotaur", typeof(Controller2DEN), typeof(SpriteRenderer), typeof(Animator), typeof(EnemyActionB01)), 2, 3, g =>
            {
                BattleUI(g);
                // Enemy object index 0 is the shock wave.
                g.gameObject.AddComponent<EnemyObjectManager>()._objects = new[] { Prefab("Wave", typeof(EnemyBullet)) };   // its shock wave
            }, 16);
            // Up to 300 frames for the first wave.
            Until(() => Object.FindObjectOfType<EnemyBullet>() != null, 300);   // four seconds into the fight, 0.4 below its feet
            // The wave's x, then ten frames on.
            var shot = Object.FindObjectOfType<EnemyBullet>(); float x = shot.transform.position.x; Frames(10);
            Assert.True(shot != null);
            // Its height did not change on the floor.
            Assert.Equal(-4.4f, shot.transform.position.y, 3);
            // Displacement times its facing scale is positive when it moves the way it faces; a
            // wave facing left (scale -1) that moves 2 left gives 2.
            Assert.True((shot.transform.position.x - x) * shot.transform.localScale.x > 1);   // on along its heading
        }

        [Fact]
        public void TheHydrasEntranceBreathesOnItsClipsKeyBreaksItsWallAndPlayBegins()
        {
            // Stage 23, with its entrance event left on.
            Managers(); GameDirector.TutorialOn(false); GameDirector._stageID = GameDirector._stageOrder = 23;
            var hydra = Prefab("Hydra", typeof(Controller2DEN), typeof(SpriteRenderer), typeof(Animator), typeof(EnemyActionB03)); hydra.tag = "Enemy";
            // The breath clip's key, as the shooter's above.
            hydra.GetComponent<Animator>().keys["attack1"] = ("_attackTriger", 0.4f, 0.6f);   // its breath clip's key
            var d = PlayWith(hydra, 4, 6, g =>
            {
                BattleUI(g);
                // Enemy object index 3 is the breath.
                g.gameObject.AddComponent<EnemyObjectManager>()._objects = new[] { null, null, null, Prefab("Breath", typeof(SpriteRenderer), typeof(EnemyBulletBreath)) };
                // Extra object index 9 is a shard of the broken wall.
                var ex = g.GetComponent<ExObjectManager>(); System.Array.Resize(ref ex._ExObject, 10); ex._ExObject[9] = Prefab("Shard");
            }, 18);
            Assert.False(GameDirector._bossEventPlay);      // boss mode held GAME_READY_BOSS_EV until the Hydra's entrance ended
            // The soft tile at (-10, -4) is gone.
            Assert.Null(d.GetComponent<TileRebuilder>()._softTarget.GetTile(new Vector3Int(-10, -4, 0)));   // its breath broke the wall it came in behind
            Assert.Equal("Hydra", d._UI_battle.GetComponentInChildren<TextMeshProUGUI>().text);
        }

        /// <summary>The golem (20 life) on its room's enemy tile (stage 39): its hit bodies, the lava, rubble, ground wave and dying sword it sends, its battle UI; runs until play begins.</summary>
        static GameDirector PlayGolem()
        {
            // Stage 39.
            Managers(); GameDirector.TutorialOn(false); GameDirector._stageID = GameDirector._stageOrder = 39;   // the Forgotten Shrine
            // The golem itself is untagged; life 20.
            var golem = Prefab("Golem", typeof(Controller2DEN), typeof(EnemyActionB05)); var b = golem.GetComponent<EnemyActionB05>(); b._life = 20;   // untagged: only its parts are hit
            Obj("Sprite", null, typeof(SpriteRenderer), typeof(Animator), typeof(EnemyActionGate)).transform.SetParent(golem.transform);
            // Each part is a tagged 2 by 2 trigger on layer 9, lifted by y: parts at 1 and 3 cover
            // 0 to 4 above the pivot.
            System.Func<float, EnemyHitBody> part = y => Obj("Part", g => { g.tag = "Enemy"; g.layer = 9; Box(g, 2, 2, true, y); g.transform.SetParent(golem.transform); }, typeof(EnemyHitBody)).GetComponent<EnemyHitBody>();
            b._HitBodys = new[] { part(1), part(3) };
            var wave = Prefab("Wave", typeof(EnemyGanmaWave));   // its ground wave
            return PlayWith(golem, 2, 3, g =>
            {
                BattleUI(g);
                // Seventeen object slots, with lava at 9, rubble at 12, the ground wave at 14 and
                // the sword's vigor at 16.
                var o = g.gameObject.AddComponent<EnemyObjectManager>()._objects = new GameObject[17]; o[9] = Prefab("Lava", typeof(SpriteRenderer)); o[12] = Prefab("Rubble", typeof(SpriteRenderer)); o[14] = wave; o[16] = Prefab("Vigor", typeof(EnemyBulletSwordVigor));
                // Extra object index 13 is the quake.
                var ex = g.GetComponent<ExObjectManager>(); System.Array.Resize(ref ex._ExObject, 14); ex._ExObject[13] = Prefab("Quake");
            }, 20);
        }

        /// <summary>The clones of a prefab in the scene.</summary>
        static int Clones(string name) => Object.FindObjectsOfType<SpriteRenderer>().Count(r => r.name == name + "(Clone)");

        [Fact]
        public void TheSpecialShotHitsABossThroughItsHitBodyItsLifeFallsAndItCountersOnce()
        {
            // No entrance event, as on a retry.
            GameDirector._bossEventPlay = false;            // a retry: the entrance event is over
            var d = PlayGolem();
            // The golem's opening wave runs its course first.
            Frames(150);                                    // the player's entrance and the golem's opening ground wave
            Press(KeyCode.Z); Press(KeyCode.C);
            var boss = d._enemys[0].GetComponent<EnemyActionB05>();
            Until(() => boss._life < 20, 120);
            // 20 - 3 = 17.
            Assert.Equal(17, boss._life);                   // the special shot costs three
            // Each part's stored damage is zero again once the boss has taken it.
            Assert.Equal(0, boss._HitBodys[0].GetDamage() + boss._HitBodys[1].GetDamage());   // read and cleared by the boss
            // The test waits for lava after the life passed 18.
            Until(() => Clones("Lava") > 0, 120); Frames(60);  // past 18: its lava counterattack, then it walks again
            // A hit worth one life on a part, with no multiple of three crossed between 17 and 16.
            boss._HitBodys[0].Damage(0, -1); Frames(120);   // a one-life hit on a part (as the bats make), past no multiple of three
            // Life 16 and still a single lava, since only the 20 to 17 hit crossed a multiple of
            // three (18).
            Assert.Equal((16, 1), (boss._life, Clones("Lava")));
            // With life 1, one more hit is the last.
            boss._life = 1; boss._HitBodys[0].Damage(0, -1);   // the killing blow: dying, it throws its sword, then swings again
            var anim = boss.GetComponentInChildren<Animator>();
            // Up to 300 frames for the swing after the sword.
            Until(() => anim.GetCurrentAnimatorStateInfo(0).IsName("attack5b"), 300);
            Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("attack5b"));
        }

        [Fact]
        public void TheGolemsEntranceDropsAllEightRubblePieces()
        {
            // Built with the entrance event on.
            PlayGolem();                                    // its room's boss event: the golem's entrance, then play
            // All eight rubble pieces are clones in the scene.
            Assert.Equal(8, Clones("Rubble"));
        }

        [Fact]
        public void DeathRestartsWithAStockThenOffersAContinueAndEndsInGameOver()
        {
            // One stock, and score 0, so no name entry follows.
            Managers(); GameDirector.TutorialOn(false); GameDirector._playerStock = 1; GameDirector._gameScore = 0;   // no hi-score: no name entry
            var d = Play();
            Assert.Equal("Stage01_01", d.GetComponent<TileRebuilder>()._loadFileName);
            Until(() => d.isState(GS.GAME_DEAD_IN_WAIT));   // the enemy walks to the wall, turns and touches the player
            // The player never moved from -7.
            Assert.Equal(-7f, d._player.transform.position.x);
            Until(() => SceneManager.GetActiveScene().name != "LilyMain");
            // The death spent the one stock.
            Assert.Equal(0, GameDirector._playerStock);

            d = Play();
            // Forces a death with no stock left.
            d.setState(GS.GAME_DEAD);
            Until(() => d.isState(GS.GAME_CONTINUE_PROC));
            Assert.True(d._continue.activeSelf);
            // Return takes the continue.
            Press(KeyCode.Return);
            Until(() => d.isState(GS.BOOT));
            // The continue restored two stock.
            Assert.Equal(2, GameDirector._playerStock);

            d = Play();
            // Stock 0 again.
            GameDirector._playerStock = 0;
            d.setState(GS.GAME_DEAD);
            // Nothing is pressed this time; within 3000 frames the game leaves the main scene.
            Until(() => SceneManager.GetActiveScene().name != "LilyMain", 3000);
            Assert.Equal("LilyTitle", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void ThePauseMenusModeButtonBringsZashaInOnTheKeysAndSendsHerAway()
        {
            Managers(); GameDirector.TutorialOn(false);
            var d = Play();
            // An EventSystem so buttons can be selected and Return reaches them.
            Obj("EventSystem", null, typeof(EventSystem));
            // Starts inactive; the Director shows it on Escape.
            var menu = new GameObject("Pause"); menu.SetActive(false);      // shown by the Director
            var pc = menu.AddComponent<UIpauseControl>(); pc._parent = Obj("Panel"); pc._buttonList = new Button[5];
            // Five buttons under the panel, each sending its own index to ButtonDown, captured as
            // in the title menu.
            for (int i = 0; i < 5; i++) { int id = i; (pc._buttonList[i] = Obj("Button" + i, b => b.transform.SetParent(pc._parent.transform), typeof(Button)).GetComponent<Button>()).onClick.AddListener(() => pc.ButtonDown(id)); }
            // Button 4's label switches between the Single and Multi objects.
            pc._buttonList[4].gameObject.AddComponent<ButtonTextIF>()._list = new[] { Obj("Single"), Obj("Multi") };
            // The same menu for all eight languages.
            d._UI_set.GetComponent<UIselecter>()._pauseUI = new[] { menu, menu, menu, menu, menu, menu, menu, menu };
            // Zasha's camera: its view, light and a Camera added to the main camera.
            var cam = Obj("ZashaCamera", c => { var z = c.AddComponent<ZashaCamera>(); z._MainCamera = d._MainCamera.AddComponent<Camera>(); z._ViewImage = Obj("View"); z._light = Obj("Light"); }, typeof(Camera)).GetComponent<ZashaCamera>();
            // Replaces Main's placeholder.
            d._player2 = cam._target = Obj("Zasha", g =>     // wakes in single mode and puts itself away
            {
                // A 1.5 by 1.4 body on the player's layer.
                g.layer = 8; Box(g, 1.5f, 1.4f); g.AddComponent<Controller2D>().collisionMask = 1;
                var z = g.AddComponent<PlayerZasha>(); z._camera = cam;
                System.Func<string, System.Type[], GameObject> part = (n, t) => { var o = Obj(n, null, t); o.transform.SetParent(g.transform); return o; };
                // The draw body's call clip moves on to wait.
                z._DrawBody = part("DrawBody", new[] { typeof(SpriteRenderer), typeof(Animator) }); z._DrawBody.GetComponent<Animator>().transitions["call"] = "wait";   // its controller's
                z._HitBody = part("HitBody", new System.Type[0]); z._WallBody = part("WallBody", new System.Type[0]);
                z._AttackBody = part("AttackBody", new[] { typeof(Animator) }); Obj("Rush", null, typeof(ZashaRushCollision)).transform.SetParent(z._AttackBody.transform);
                z._Shot = part("Shot", new[] { typeof(ZashaAttack) }); z._PlatFormer = part("PlatFormer", new[] { typeof(ZashaPlatform) });
                z._blood = part("Blood", new[] { typeof(BloodPointerFreeManager) }).GetComponent<BloodPointerFreeManager>(); z._soul = part("Soul", new[] { typeof(ParticleSystem) }).GetComponent<ParticleSystem>();
            });
            var p = d._player.transform; var zt = d._player2.transform;

            // Escape opens the pause menu.
            Press(KeyCode.Escape);
            // The mode button, selected and pressed.
            pc._buttonList[4].Select(); Press(KeyCode.Return);   // the cursor on the mode button ("Single")
            Frames(5);
            // Multi mode, Zasha active and play resumed.
            Assert.Equal((GameDirector.GAME_MODE.MULTI, true, true), (GameDirector._gameMode, d._player2.activeSelf, d.isState(GS.GAME_PROC)));
            Frames(90);                                     // warps to the player and calls, then waits
            // Zasha stands at the player's x.
            Assert.Equal(p.position.x, zt.position.x, 3);
            float zx = zt.position.x, px = p.position.x;
            Input.SetKey(KeyCode.RightArrow, true); Frames(30); Input.SetKey(KeyCode.RightArrow, false);
            // Both moved right by more than one unit.
            Assert.True(zt.position.x > zx + 1 && p.position.x > px + 1);

            // Escape and Return again press the mode button.
            Press(KeyCode.Escape); Press(KeyCode.Return);   // the cursor stays on the mode button
            Frames(10);
            // Back to single mode with Zasha away.
            Assert.Equal((GameDirector.GAME_MODE.SINGLE, false, true), (GameDirector._gameMode, d._player2.activeSelf, d.isState(GS.GAME_PROC)));
            zx = zt.position.x; px = p.position.x;
            Input.SetKey(KeyCode.LeftArrow, true); Frames(30); Input.SetKey(KeyCode.LeftArrow, false);
            // Zasha did not move, while the player went left.
            Assert.Equal(zx, zt.position.x);
            Assert.True(p.position.x < px - 1);
        }

        [Fact]
        public void ShippedStageDataRebuildsIntoTheStage()
        {
            Managers(); GameDirector.TutorialOn(false);
            // No scene load: Main builds into the current scene, and one frame rebuilds the stage
            // data.
            var d = Main();
            Frames(1);
            // 24 + 6 * 2 = 36 hard tiles.
            Assert.Equal(24 + 6 * 2, CountTiles(d.GetComponent<TileRebuilder>()._hardTarget));
            var so = d.GetComponent<StageObjManager>();
            Assert.Equal(new Vector3(-7, -3, 0), so._player.transform.position);
            Assert.Equal(new Vector3(3, -3, 0), Assert.Single(d._enemys).transform.position);
            // The orb at x 5 and the exit at 9, both on the floor row at -3.
            Assert.Equal((new Vector3(5, -3, 0), new Vector3(9, -3, 0)), (so._orb.transform.position, so._ExitGate.transform.position));
        }

        [Fact]
        public void TheStageToolWritesAPaintedRoomAndTheGameBuildsEveryBlockBack()
        {
            Managers(); GameDirector.TutorialOn(false);
            // Hard cells kept in a set so a corner shared by the floor and a wall counts once.
            var hard = new HashSet<Vector3Int>(); var obj = Tiles("obj", 3); var block = Tiles("hard", 1)[0];
            // Floor row y -5 from x -6 to 5: 12 cells.
            for (int x = -6; x <= 5; x++) hard.Add(new Vector3Int(x, -5, 0));     // the floor: the room's lowest row
            // Walls at x -6 and 5, y -4 to 0: 10 more, 22 in all.
            for (int y = -4; y <= 0; y++) { hard.Add(new Vector3Int(-6, y, 0)); hard.Add(new Vector3Int(5, y, 0)); }
            Obj("Room", g =>                                // the tool's Tilemap, painted
            {
                var map = g.GetComponent<Tilemap>(); foreach (var c in hard) map.SetTile(c, block);
                // One soft block at (0, -2) and the three object tiles at (-4, -3), (1, -4) and
                // (3, -4).
                map.SetTile(new Vector3Int(0, -2, 0), Tiles("soft", 1)[0]); map.SetTile(new Vector3Int(-4, -3, 0), obj[0]); map.SetTile(new Vector3Int(1, -4, 0), obj[1]); map.SetTile(new Vector3Int(3, -4, 0), obj[2]);
                // The output file name the tool writes.
                g.AddComponent<TileAnaraize>()._outputFileName = "ToolRoom";
            }, typeof(Tilemap));
            // Edit mode builds the file named in _loadFileName.
            var d = Main(); d._editMode = true; var r = d.GetComponent<TileRebuilder>(); r._loadFileName = "ToolRoom";   // edit mode builds the file named
            Frames(1);
            // The written file is removed so it does not stay in Resources for later tests.
            System.IO.File.Delete(Application.dataPath + "/Resources/st/ToolRoom.csv");
            // Every painted hard cell came back, and no others.
            Assert.Equal(hard.Count, CountTiles(r._hardTarget));
            Assert.All(hard, c => Assert.True(r._hardTarget.HasTile(c)));
            Assert.Equal(1, CountTiles(r._softTarget)); Assert.True(r._softTarget.HasTile(new Vector3Int(0, -2, 0)));
            var so = d.GetComponent<StageObjManager>();
            // Objects stand one cell right of their painted cell: obj0 at (-4, -3) puts the player
            // at (-3, -4), a row lower too; obj1 at (1, -4) puts the orb at (2, -4), and obj2 at
            // (3, -4) the exit at (4, -4).
            Assert.Equal((new Vector3(-3, -4, 0), new Vector3(2, -4, 0), new Vector3(4, -4, 0)), (so._player.transform.position, so._orb.transform.position, so._ExitGate.transform.position));
        }

        /// <summary>The stage enemies' and map objects' prefabs at their _enemys and _MapObj indexes (the walker's body, drawn by the children a class draws through), and the shots they take.</summary>
        static void Kinds(GameDirector d)
        {
            // A child prefab on layer 9 under the given parent.
            System.Func<string, GameObject, System.Type, GameObject> part = (n, p, t) => { var g = Prefab(n, t); g.layer = 9; g.transform.SetParent(p.transform); return g; };
            // An enemy prefab of the given class with n drawing children; with n 0 the root
            // carries its own renderer and animator.
            System.Func<System.Type, int, GameObject> kind = (c, n) =>
            {
                var e = Prefab(c.Name, typeof(Controller2DEN), c); e.tag = "Enemy"; e.layer = 9; Box(e, 0.8f, 1.6f, false, 0.8f);
                // Both masks set to 1.
                var ctl = e.GetComponent<Controller2DEN>(); ctl.collisionMask = ctl.collisionMaskDown = 1;
                if (n == 0) { e.AddComponent<SpriteRenderer>(); e.AddComponent<Animator>(); }
                for (int i = 0; i < n; i++) part("Draw" + i, e, typeof(SpriteRenderer)).AddComponent<Animator>();
                return e;
            };
            var so = d.GetStageObjManager();
            var spider = kind(typeof(EnemyActionE08), 1); part("String", spider, typeof(LineRenderer)); spider.GetComponent<EnemyActionE08>()._StringTop = part("StringTop", spider, typeof(SpriteRenderer));
            // The mantis draws through its first child.
            var mantis = kind(typeof(EnemyActionE07), 1); (mantis.GetComponent<EnemyActionE07>()._draw = mantis.transform.GetChild(0).gameObject).AddComponent<EnemyActionGate>();
            var flyer = kind(typeof(EnemyActionE02), 0); flyer.GetComponent<EnemyActionE02>()._flying = true;
            // Index order matters: 0 keeps Main's walker, then 1 flyer, 2 E03, 3 E04 with three
            // draws, 4 E05, 5 spider, 6 E06, 7 mantis, 8 E09 and 9 G01 with two draws, the type
            // ids the rooms table expects.
            so._enemys = new[] { so._enemys[0], flyer, kind(typeof(EnemyActionE03), 0), kind(typeof(EnemyActionE04), 3), kind(typeof(EnemyActionE05), 0), spider, kind(typeof(EnemyActionE06), 1), mantis, kind(typeof(EnemyActionE09), 0), kind(typeof(EnemyActionG01), 2) };
            so._MapObj = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                // Map objects 0 and 1 are plain MapObjects and 2 a moving block; each is a 1 by 1
                // trigger lifted 0.5.
                var m = so._MapObj[i] = Prefab("Map" + i, typeof(Controller2DEN), i < 2 ? typeof(MapObject) : typeof(MapObjectMBlock)); m.tag = "Enemy"; m.layer = 9; Box(m, 1, 1, true, 0.5f);
                m.GetComponent<Controller2DEN>().collisionMask = 1; m.GetComponent<MapObject>()._mapObjectType = i;
            }
            // The moving block's two child bodies.
            var b = so._MapObj[2].GetComponent<MapObjectMBlock>(); b._PhisicsBody = part("Body", b.gameObject, typeof(BoxCollider2D)); b._WaitBody = part("Wait", b.gameObject, typeof(BoxCollider2D));
            // Enemy object index 1 is the shot and 15 the stone.
            var o = d.gameObject.AddComponent<EnemyObjectManager>()._objects = new GameObject[16]; o[1] = Prefab("Shot", typeof(EnemyBullet)); o[15] = Prefab("Stone", typeof(EnemyBulletStone));
        }

        [Fact]
        public void TheShippedRoomsPlaceEachEnemyClassOnItsMarkerTheMapObjectsAndTheTreasureBoxAndEachEnemyRuns()
        {
            // Each room's stage, the class expected on its marker, its type id and its race value.
            var rooms = new (int stage, System.Type cls, int type, int race)[] { (2, typeof(EnemyActionE01), 0, 0), (3, typeof(EnemyActionE02), 1, 0), (4, typeof(EnemyActionE03), 2, 0), (5, typeof(EnemyActionE05), 4, 3),
                (6, typeof(EnemyActionE06), 6, 0), (8, typeof(EnemyActionE04), 3, 2), (9, typeof(EnemyActionE07), 7, 0), (10, typeof(EnemyActionE08), 5, 0), (11, typeof(EnemyActionE09), 8, 0), (12, typeof(EnemyActionG01), 9, 1) };
            // _RaceType is private, so reflection reads it.
            var race = typeof(EnemyActionE01).GetField("_RaceType", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);   // no reader: only the classes act on it
            // Console output is captured so the end can check no exception was printed.
            var log = new System.IO.StringWriter(); var outp = System.Console.Out; System.Console.SetOut(log);
            try
            {
                Managers(); GameDirector.TutorialOn(false);
                foreach (var (stage, cls, type, rt) in rooms)
                {
                    GameDirector._stageID = GameDirector._stageOrder = stage;
                    // Each stage gets a fresh main scene.
                    SceneManager.LoadScene("LilyMain"); Frames(1);
                    // Kinds fills the enemy slots before the first frame places them.
                    var d = Main(); Kinds(d); Frames(1);
                    // GetComponent<EnemyActionE01> finds each class, so every class listed derives
                    // from EnemyActionE01.
                    var e = Assert.Single(d._enemys).GetComponent<EnemyActionE01>();
                    // Class, type id, race and the marker position (3, -3) together.
                    Assert.Equal((stage, cls, type, rt, new Vector3(3, -3, 0)), (stage, e.GetType(), e.GetTypeId(), (int)race.GetValue(e), e.transform.position));
                    int dx = 0, dy = 0; d.GetTileManager().getDoorPos(ref dx, ref dy); var gate = d.GetStageObjManager()._ExitGate.transform.position;
                    // The door's table cell matches the gate's x and one row below its y.
                    Assert.Equal((gate.x, gate.y - 1), (dx, dy));   // the door's table cell, read as its ground row like the player's
                    var box = d.GetStageObjManager()._TreasureBox; bool put = stage == 2 || stage == 12;
                    // Only stages 2 and 12 place the chest, at (-9, -2); elsewhere its box stays
                    // inactive at the origin.
                    Assert.Equal((put, put ? new Vector3(-9, -2, 0) : Vector3.zero), (box.transform.GetChild(0).gameObject.activeSelf, box.transform.position));
                    var maps = Object.FindObjectsOfType<MapObject>().Select(m => (m.GetType(), m.GetObjectType(), m.transform.position));
                    // Only stage 2 has map objects: a moving block at (7, 0) and types 0 and 1 on
                    // the floor.
                    Assert.Equal(stage == 2 ? new[] { (typeof(MapObjectMBlock), 2, new Vector3(7, 0, 0)), (typeof(MapObject), 0, new Vector3(-2, -3, 0)), (typeof(MapObject), 1, new Vector3(0.5f, -3, 0)) } : new (System.Type, int, Vector3)[0], maps);   // a row of map object 0 is one
                    // 360 frames of play for each enemy to run.
                    Until(() => d.isState(GS.GAME_PROC)); Frames(360);
                    if (stage == 12) Assert.NotNull(Object.FindObjectOfType<EnemyActionE08>());   // the generator on marker 1 spawns enemy 5
                }
            }
            finally { System.Console.SetOut(outp); }
            // No exception text reached the console in any room.
            Assert.DoesNotContain("Exception", log.ToString());
        }

        /// <summary>
        /// Counts filled cells inside the map's cell bounds on layer z 0.
        /// </summary>
        static int CountTiles(Tilemap map) { var b = map.cellBounds; int n = 0; for (int y = b.yMin; y < b.yMax; y++) for (int x = b.xMin; x < b.xMax; x++) if (map.HasTile(new Vector3Int(x, y, 0))) n++; return n; }

        [Fact]
        public void MovesAreClampedByTheStageColliders()
        {
            Managers(); Main();
            // A body at (-7, -1) with a 0.8 by 1.6 collider, on the player's layer.
            var c = Obj("Body", g => { g.transform.position = new Vector3(-7, -1, 0); g.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 1.6f); g.layer = 8; g.AddComponent<Controller2D>().collisionMask = 1; }).GetComponent<Controller2D>();
            Frames(1);
            // Five units down stops on the floor.
            c.Move(new Vector3(0, -5, 0));
            Assert.True(c.collisions.below);
            // The floor top is -3 and half the height 0.8.
            Assert.Equal(-3f + 0.8f, c.transform.position.y, 3);
            // Ten units left stops at the wall.
            c.Move(new Vector3(-10, -0.1f, 0));
            Assert.True(c.collisions.left);
            // The wall's face is at -11 and half the width 0.4.
            Assert.Equal(-11f + 0.4f, c.transform.position.x, 3);
        }

        [Fact]
        public void ScoreGivesOneExtraLifeAThresholdAndReachedStagesAreFlaggedPerDifficulty()
        {
            GameDirector._gameScore = 9000; GameDirector._playerStock = 2;
            // 9500 crosses no threshold.
            GameDirector.AddInGameScore(500);
            Assert.Equal(2, GameDirector._playerStock);
            GameDirector.AddInGameScore(25000);     // past 10000 and 30000: one life only
            // 34500 passes both 10000 and 30000, yet stock rises by one only.
            Assert.Equal((34500, 3), (GameDirector._gameScore, GameDirector._playerStock));

            // Cleared so only this main scene's flag is counted.
            System.Array.Clear(GameDirector._ReachStageListE); System.Array.Clear(GameDirector._ReachStageListN);
            GameDirector._DifficultyLevel = GameDirector.DIFF_ST.EASY; GameDirector._stageID = 19;
            Managers(); var d = Main();                   // the main scene flags the stage it plays
            Assert.False(d.isNewStage());
            // Stage 19 is byte 19 / 8 = 2, bit 19 % 8 = 3, so that byte holds 8.
            Assert.Equal(8, GameDirector._ReachStageListE[2]);
            Assert.True(d.isEnableReachStage(19, GameDirector.DIFF_ST.EASY));
            // The flag is per difficulty.
            Assert.False(d.isEnableReachStage(19, GameDirector.DIFF_ST.NORMAL));
        }

        /// <summary>The cabinet's idle title (its APMController up) at the attract cycle's first demo; runs until the demo plays.</summary>
        static GameDirector Demo()
        {
            // A fresh cabinet platform with its APMController up.
            CabinetScene.ResetPlatform(); CabinetScene.Apm();
            // Phase 1 skips the cycle's ranking phase.
            GameDirector._DemoPlayPhase = 1;                // past the cycle's ranking phase
            var t = Title();
            // Up to 3000 frames of idle title before the demo's main scene.
            Until(() => t == null, 3000);                   // 36.5 s of idle title, then the demo's main scene
            var d = Play(false);
            Assert.True(GameDirector._DemoPlay);
            // The first demo is stage 18.
            Assert.Equal("Stage03_03", d.GetComponent<TileRebuilder>()._loadFileName);   // stage 18
            return d;
        }

        [Fact]
        public void TheAttractDemoPlaysItsFirstStageAndReturnsToTheTitleAfterItsTwentySeconds()
        {
            var d = Demo();
            // The player stands still until the demo stops play.
            Until(() => !d.isState(GS.GAME_PROC), 1300);   // the player stands (no recorded input) until the demo's end
            // 120 - 20 = 100, within a small frame margin.
            Assert.InRange(d.GetGameTimer(), 99.9f, 100.01f);   // 20 s of the stage's 120
            // The Director goes when the title loads.
            Until(() => d == null, 300);
            Assert.Equal("LilyTitle", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void StartDuringTheAttractDemoLeadsToPlay()
        {
            var d = Demo();
            // A start press written to the control file.
            Control("tap start");
            Until(() => d == null, 300);
            // The demo's end brings the title back; Title builds it again.
            var t = Title();                                // the title takes the start on to the login
            // Waits for the card login and its polling phase.
            Until(() => t.isState(GS.TITLE_APM_AIME_WAIT) && AimeCs.AimeProc.GetAimePhase() == AimeCs.AimeProc.MainLoopPhase.Polling, 300);
            Assert.True(t.isState(GS.TITLE_APM_AIME_WAIT));
            // No card: a second start continues as a guest.
            Control("tap start");                           // no card: a guest
            Until(() => t.isState(GS.TITLE_APM_PLAY_BEGIN_WAIT), 300);
            // A coin, then ten frames for it to register.
            Control("coin 1"); Frames(10);
            Press(KeyCode.Return);                          // OK
            Until(() => t == null, 600);
            Assert.True(GameDirector._apm.isPhase_GamePlay());
            // Play began and the story scene loaded.
            Assert.Equal("LilyStory", SceneManager.GetActiveScene().name);
        }
    }
}
