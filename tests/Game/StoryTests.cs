/*
 * Runs the cut-scene chains end to end and records which scenes load. `Run` hooks a `sceneLoaded`
 * handler that logs each scene's name and then, when `Scenes` has an entry for that name, builds
 * the objects that scene would hold. Frames then advance until the target scene loads or the frame
 * limit is reached. The helpers create each object inactive, add and wire its components, and only
 * then activate it, so the components start up with their fields already set. The test covers
 * story to demo to main, one area show per stage, and end story through credits to the title.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests.Game
{
    /// <summary>The cut-scenes, each built as its scene holds it when the game loads the scene.</summary>
    public class StoryTests : EngineTest
    {
        /// <summary>A scene object: inactive, its components added and set, then activated.</summary>
        internal static GameObject Obj(string name, Action<GameObject> set = null, params Type[] types)
        {
            var g = new GameObject(name);
            // Unity does not wake components on an inactive object, so Awake runs at the
            // activation below, after `set` has filled their fields.
            g.SetActive(false);
            foreach (var t in types) g.AddComponent(t);
            set?.Invoke(g);
            g.SetActive(true);
            return g;
        }
        /// <summary>
        /// `Image` is added before `FadeScreen` on the same object.
        /// </summary>
        internal static FadeScreen Fade() => Obj("Fade", null, typeof(Image), typeof(FadeScreen)).GetComponent<FadeScreen>();
        /// <summary>
        /// Objects are named `Text0`, `Text1` and so on; the show test looks up `Text0` by this
        /// name.
        /// </summary>
        internal static TextMeshProUGUI[] Texts(int n) { var a = new TextMeshProUGUI[n]; for (int i = 0; i < n; i++) a[i] = Obj("Text" + i, null, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>(); return a; }
        /// <summary>
        /// The loader's `_UseAssetBundle` flag is cleared before it is activated.
        /// </summary>
        internal static void Loader() => Obj("AssetBundleMN", g => g.AddComponent<AssetBundleMN>()._UseAssetBundle = false);
        /// <summary>A prefab (an asset, only cloned) with the given components.</summary>
        internal static GameObject Prefab(string name, params Type[] types) { var g = Resources.Load<GameObject>(name); foreach (var t in types) g.AddComponent(t); return g; }
        static GameObject Actor(string name) => Obj(name, g => { g.AddComponent<ShowCharControl>(); g.AddComponent<OverrideSprite>(); g.AddComponent<SpriteRenderer>(); g.AddComponent<Animator>(); });
        /// <summary>
        /// The texture manager on `g` points at the player's `OverrideSprite` and gets a single 4×4
        /// texture.
        /// </summary>
        internal static void Skins(GameObject g, GameObject player) { var t = g.AddComponent<PlayerTextureManager>(); t._over = player.GetComponent<OverrideSprite>(); t._p01 = new Texture[] { new Texture2D(4, 4) }; }
        static GameObject Talk()
        {
            var t = Texts(6);
            // The six texts fill the language slots in the order given; the three face sprites
            // stay null.
            return Obj("Talk", g => { var m = g.AddComponent<MessageController>(); m._message = t[0]; m._messageJP = t[1]; m._messageCH1 = t[2]; m._messageCH2 = t[3]; m._messageKOR = t[4]; m._messageSP = t[5]; m._faceSprite = new Sprite[3]; m._faceImage = g.AddComponent<Image>(); });
        }

        /// <summary>
        /// Keyed by scene name; scenes not listed here are only recorded by `Run`, not built.
        /// </summary>
        static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>
        {
            ["LilyStory"] = () => Obj("Director", g => { var d = g.AddComponent<StoryDirector>(); d._message = Texts(8); d._fade = Fade(); }),
            ["LilyDemo00"] = () => Obj("Director", g =>
            {
                var d = g.AddComponent<IntroDirector>(); d._fade = Fade(); d._talk = Talk(); d._player = Actor("Player"); d._zashaObj = Actor("Zasha");
                Skins(g, d._player);
                // All eight language slots share one `SystemMessage` object with its text and two
                // buttons.
                d._messEN = d._messJP = d._messCH1 = d._messCH2 = d._messKOR = d._messSP = d._messDE = d._messFR =
                    Obj("SystemMessage", m => { var c = m.AddComponent<SystemMessageControl>(); c._textView = m.AddComponent<TextMeshProUGUI>(); c._OK = Obj("OK", null, typeof(Button)).GetComponent<Button>(); c._Cancel = Obj("Cancel", null, typeof(Button)).GetComponent<Button>(); });
            }),
            ["LilyShow"] = () => Obj("Director", g =>
            {
                var d = g.AddComponent<ShowDirector>(); d._fade = Fade(); d._areaName = Texts(1)[0];
                d._charObjects = new GameObject[12];
                // Twelve actor prefabs. Index 11 also gets a `LineRenderer` as its spider string,
                // and index 0 is the one whose skins are set.
                for (int i = 0; i < 12; i++) d._charObjects[i] = Prefab("Actor" + i, typeof(ShowCharControl), typeof(SpriteRenderer), typeof(OverrideSprite), typeof(Animator));
                d._charObjects[11].AddComponent<ShowSpiderStrings>()._spiderString = d._charObjects[11].AddComponent<LineRenderer>();
                Skins(g, d._charObjects[0]);
            }),
            ["LilyEndStory"] = () => Obj("Director", g => { var d = g.AddComponent<StoryEndDirector>(); d._message = Texts(8); d._fade = Fade(); }),
            ["LilyEnd00"] = () => Obj("Director", g =>
            {
                var d = g.AddComponent<StoryEndDemoDirector>(); d._fade = Fade(); d._image = Obj("Image", null, typeof(Image));
                d._message = Obj("Message");
                // The six texts start inactive and become children of `Message`.
                foreach (var t in Texts(6)) { t.gameObject.SetActive(false); t.transform.SetParent(d._message.transform); }
            }),
            ["LilyEndCredit"] = () => Obj("Director", g =>
            {
                var d = g.AddComponent<EndCreditDirector>(); d._fade = Fade(); d._brandLogo = Obj("Logo", null, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>(); d._GameOver = Obj("GameOver");
                g.AddComponent<FontSpriteManager>();
                var o = g.AddComponent<EndCreditObjects>();
                o._font = Prefab("Font", typeof(SpriteRenderer), typeof(FrexFontControl), typeof(SelbemexFontControl));
                o._carrier = Prefab("Carrier", typeof(SpriteRenderer), typeof(BatTextCarrier));
                o._enemys = new GameObject[17];
                // Seventeen enemy prefabs, then six bullet prefabs in a fixed order.
                for (int i = 0; i < 17; i++) o._enemys[i] = Prefab("Enemy" + i, typeof(BoxCollider2D), typeof(Controller2DEN), typeof(SpriteRenderer), typeof(Animator), typeof(EnemyActionEC00));
                o._enemyBullets = new[] { Prefab("Bullet", typeof(BoxCollider2D), typeof(EnemyBullet)), Prefab("Breath", typeof(BoxCollider2D), typeof(EnemyBulletBreath)), Prefab("Laser", typeof(EyeLaserControl)),
                    Prefab("Vigor", typeof(BoxCollider2D), typeof(EnemyBulletSwordVigor)), Prefab("Bullet4", typeof(BoxCollider2D), typeof(EnemyBullet)), Prefab("Spider", typeof(EnemyCreditsSpider)) };
            }),
        };

        [Fact]
        public void CutScenesRunToTheirEndsAndLoadTheNextScene()
        {
            // The language is set and the loader is created before any scene loads, since the
            // directors start right after the first load.
            GameDirector._language = 0;
            Loader();
            var seen = Run("LilyStory", "LilyMain");
            Assert.Equal(new[] { "LilyStory", "LilyDemo00", "LilyMain" }, seen);
            var named = new List<int>();                    // frames each area show holds its area name
            // For each stage, `n` counts the frames in which an object named `Text0` exists. The
            // check that follows requires every area's name to be shown for the same number of
            // frames.
            foreach (int stage in new[] { 8, 16, 24, 32 })
            {
                GameDirector._stageID = stage; int n = 0;
                Assert.Equal(new[] { "LilyShow", "LilyMain" }, Run("LilyShow", "LilyMain", () => n += GameObject.Find("Text0") ? 1 : 0));
                named.Add(n);
            }
            Assert.All(named, h => Assert.Equal(named[0], h));
            // The stage is reset to 0 so the ending chain does not start with the last show's
            // stage.
            GameDirector._stageID = 0;
            Assert.Equal(new[] { "LilyEndStory", "LilyEnd00", "LilyEndCredit", "LilyTitle" }, Run("LilyEndStory", "LilyTitle"));

        }

        /// <summary>Loads a scene and runs frames (each one followed by each) until the last one loads (at most 10 minutes); the scenes loaded on the way.</summary>
        static List<string> Run(string first, string last, Action each = null)
        {
            var seen = new List<string>();
            // The name is recorded before the scene is built, so `seen` lists scenes in load order
            // even if building throws.
            UnityEngine.Events.UnityAction<Scene, LoadSceneMode> build = (s, m) => { seen.Add(s.name); if (Scenes.TryGetValue(s.name, out var b)) b(); };
            SceneManager.sceneLoaded += build;
            try
            {
                SceneManager.LoadScene(first);
                // `LoadScene` takes effect on a later frame, so `seen` can be empty at first.
                // Hence the count check, and the loop stops as soon as the last recorded scene is
                // `last`.
                for (int i = 0; i < 36000 && (seen.Count == 0 || seen[^1] != last); i++) { Frames(1); each?.Invoke(); }
            }
            finally { SceneManager.sceneLoaded -= build; }
            return seen;
        }
    }
}
