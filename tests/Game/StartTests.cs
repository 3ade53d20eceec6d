/*
 * Checks how the game starts: the built host is run as a child `dotnet` process and its printed
 * output names the first scene it loads. The in-process engine is also driven from the logo
 * through the load scene to the title. For that run, a `sceneLoaded` handler builds the load
 * scene's director on arrival and is removed in a `finally`. The ranking test posts a score before
 * the logo starts, so the preload can bring it into the save data.
 */
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests.Game
{
    public class StartTests
    {
        static string Host(params string[] args)
        {
            // Standard output is redirected so it can be read back, and the working directory is
            // the test binaries' folder so the relative `Host.dll` resolves there.
            var psi = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, WorkingDirectory = AppContext.BaseDirectory };
            psi.ArgumentList.Add("Host.dll");
            foreach (var a in args) psi.ArgumentList.Add(a);
            psi.Environment["HOST_FRAMES"] = "10";
            using var p = Process.Start(psi);
            // Output is read to the end before `WaitForExit`, so the child can never block on a
            // full output pipe while the test waits for it to exit.
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output;
        }

        [Fact]
        public void BootLoadsTheLogoOrWithTestTheTestModeScene()
        {
            Assert.Contains("scene loaded: LilyLogo", Host());
            // With `-test` the host must boot straight into the test-mode scene, and the logo name
            // must not appear anywhere in its output.
            string test = Host("-test");
            Assert.Contains("scene loaded: APMTestMode", test);
            Assert.DoesNotContain("LilyLogo", test);
        }
    }

    /// <summary>The logo and load scenes preload the bundles and the server ranking, then the title.</summary>
    public class PreloadTests : EngineTest
    {
        static void LoadScene(Scene scene, LoadSceneMode mode)
        {
            // Only the load scene needs its director built here; every other scene loaded during
            // the run is left alone.
            if (scene.name != "LilyLoad") return;
            var load = CabinetScene.Obj("LoadDirector", null, false).AddComponent<LoadDirector>();
            load._tag = CabinetScene.Obj("tag");
            load._text = CabinetScene.Add<Text>("text");
            // The component is activated only after its fields are filled, so its start-up code
            // sees them set.
            load.gameObject.SetActive(true);
        }

        /// <summary>The logo scene as it holds LogoView (the cabinet's controller already up), run until the title.</summary>
        static void LogoToTitle()
        {
            var logo = CabinetScene.Obj("LogoView", null, false).AddComponent<LogoView>();
            logo._nextSceneName = "LilyLoad";
            logo._fade = CabinetScene.Add<Image>("fade").gameObject.AddComponent<FadeScreen>();
            logo._val = new ShaderVariantCollection();
            // The handler is hooked before the logo is activated, because the logo is what moves
            // on to `LilyLoad`.
            SceneManager.sceneLoaded += LoadScene;
            try
            {
                logo.gameObject.SetActive(true);
                // the bundles are read on a task: a frame takes a little real time
                for (int i = 0; i < 3000 && SceneManager.GetActiveScene().name != "LilyTitle"; i++)
                {
                    Frames(1);
                    Thread.Sleep(1);
                }
            }
            finally
            {
                // Unhooking in `finally` keeps a failed run from leaving the handler active for
                // later tests.
                SceneManager.sceneLoaded -= LoadScene;
            }
            Assert.Equal("LilyTitle", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void LogoAndPreloadReachTheTitleWithTheServerRankingPastTheMissingFontBundles()
        {
            CabinetScene.ResetPlatform();
            CabinetScene.Apm();
            Frames(3);
            // `MoveNext` is called once, running the upload's enumerator only to its first step;
            // it posts user 5 with the name TOP and score 7000.
            ABaaSGs.Instance.uploadUserData(0, false, "{\"user\":{\"user_id\":5},\"play\":{\"name\":\"TOP\",\"score\":7000}}", st => { }).MoveNext();
            ABaaSGs.Instance.update();
            LogoToTitle();
            var top = GameDirector._saveData.GetSaveBlock().GetHiScore(0);
            // After preload, hi-score slot 0 must hold exactly the entry posted above.
            Assert.Equal(("TOP", 7000), (top._name, top._score));
            Assert.True(SingletonMonoBehaviour<AssetBundleMN>.Instance.isLoadFinish());
        }
    }
}
