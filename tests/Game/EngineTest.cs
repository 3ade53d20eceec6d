using System;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    [CollectionDefinition("Engine", DisableParallelization = true)]
    public class EngineCollection { }

    /// <summary>
    /// Base of the game's tests: one engine stand-in per process, reset around each test; the
    /// platform stand-in's control file, backup folder and the cloud folder in a folder of their own.
    /// </summary>
    [Collection("Engine")]
    public abstract class EngineTest : IDisposable
    {
        protected static readonly string Dir = Directory.CreateTempSubdirectory("game-test").FullName;
        protected static readonly string Ctl = Path.Combine(Dir, "apm.ctl");

        [DllImport("libc")] static extern int setenv(string name, string value, int overwrite);

        static EngineTest()
        {
            File.WriteAllText(Ctl, "");
            // The platform stand-in is native: it reads the process environment, which
            // Environment.SetEnvironmentVariable does not reach.
            foreach (var (k, v) in new[] { ("APM_CTL", Ctl), ("APM_BACKUP_DIR", Path.Combine(Dir, "backup")), ("ABAASGS_DIR", Path.Combine(Dir, "cloud")) })
            {
                Environment.SetEnvironmentVariable(k, v);
                setenv(k, v, 1);
            }
        }

        /// <summary>A fresh engine and a first start: no save file or cloud record left by an earlier test.</summary>
        protected EngineTest()
        {
            EngineLoop.Reset();
            foreach (var f in Directory.GetFiles(Application.persistentDataPath)) File.Delete(f);
            if (Directory.Exists(Path.Combine(Dir, "cloud"))) Directory.Delete(Path.Combine(Dir, "cloud"), true);
        }

        public virtual void Dispose() { EngineLoop.Reset(); }

        /// <summary>Appends a line to the platform stand-in's control file (read on its next Core_execute).</summary>
        protected static void Control(string line) => File.AppendAllText(Ctl, line + "\n");

        protected static void Frames(int count)
        {
            for (int i = 0; i < count; i++) EngineLoop.Frame();
        }
    }
}
