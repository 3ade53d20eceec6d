using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

namespace Tests.Console
{
    /// <summary>
    /// Runs one of the console programs as its user does: under a pseudo-terminal (util-linux
    /// script), with typed keys and the stand-in's control file (APM_CTL) in a folder of its own.
    /// </summary>
    sealed class Pty : IDisposable
    {
        private readonly Process proc;
        private readonly StringBuilder output = new StringBuilder();
        private readonly Thread reader;
        private readonly bool ownDir;
        private int mark;
        public readonly string Dir;

        public Pty(string program, string dir = null, params string[] env)
        {
            ownDir = dir == null;
            Dir = dir ?? Directory.CreateTempSubdirectory("apm-test").FullName;
            File.AppendAllText(Control, "");
            var psi = new ProcessStartInfo("script", new[] { "-qec", "exec dotnet " + program + ".dll", "/dev/null" })
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            foreach (string k in new List<string>(psi.Environment.Keys))
            {
                if (k.StartsWith("APM_")) psi.Environment.Remove(k);
            }
            psi.Environment["TERM"] = "xterm";
            psi.Environment["APM_CTL"] = Control;
            psi.Environment["APM_BACKUP_DIR"] = Path.Combine(Dir, "backup");
            foreach (string e in env)
            {
                psi.Environment[e.Substring(0, e.IndexOf('='))] = e.Substring(e.IndexOf('=') + 1);
            }
            proc = Process.Start(psi);
            reader = new Thread(() =>
            {
                var buf = new char[4096];
                for (int n; (n = proc.StandardOutput.Read(buf, 0, buf.Length)) > 0;)
                {
                    lock (output) output.Append(buf, 0, n);
                    // A terminal answers the cursor-position query (.NET's console waits for it).
                    if (new string(buf, 0, n).Contains("\x1b[6n")) Type("\x1b[1;1R");
                }
            });
            reader.Start();
        }

        public string Control => Path.Combine(Dir, "apm.ctl");

        public string Output
        {
            get { lock (output) return output.ToString(); }
        }

        /// <summary>Appends a line to the control file, as a second terminal would.</summary>
        public void Send(string line) => File.AppendAllText(Control, line + "\n");

        public void Type(string keys)
        {
            proc.StandardInput.Write(keys);
            proc.StandardInput.Flush();
        }

        /// <summary>Waits for the text to be printed after the previous match, and moves past it.</summary>
        public void Wait(string text)
        {
            for (var sw = Stopwatch.StartNew(); sw.Elapsed.TotalSeconds < 30; Thread.Sleep(20))
            {
                int i = Output.IndexOf(text, mark, StringComparison.Ordinal);
                if (i >= 0)
                {
                    mark = i + text.Length;
                    return;
                }
            }
            string shown = Output.Replace("\x1b[?25l", "");
            Assert.Fail("not printed: " + text + "\n--- output ---\n" + shown.Substring(Math.Max(0, shown.Length - 3000)));
        }

        /// <summary>Waits for the program to end and returns all it printed.</summary>
        public string Exit()
        {
            Assert.True(proc.WaitForExit(30000), "still running\n" + Output);
            reader.Join();
            Assert.Equal(0, proc.ExitCode);
            return Output;
        }

        /// <summary>Runs a program that needs no input and returns what it printed.</summary>
        public static string Run(string program, string dir = null, params string[] env)
        {
            using var p = new Pty(program, dir, env);
            return p.Exit();
        }

        public void Dispose()
        {
            if (!proc.HasExited)
            {
                proc.Kill(true);
            }
            proc.Dispose();
            if (ownDir)
            {
                Directory.Delete(Dir, true);
            }
        }
    }
}
