using System;
using System.Diagnostics;
using Xunit;

namespace Tests.Game
{
    public class StartTests
    {
        static string Host(params string[] args)
        {
            var psi = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, WorkingDirectory = AppContext.BaseDirectory };
            psi.ArgumentList.Add("Host.dll");
            foreach (var a in args) psi.ArgumentList.Add(a);
            psi.Environment["HOST_FRAMES"] = "10";
            using var p = Process.Start(psi);
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output;
        }

        [Fact]
        public void BootLoadsTheLogoOrWithTestTheTestModeScene()
        {
            Assert.Contains("scene loaded: LilyLogo", Host());
            string test = Host("-test");
            Assert.Contains("scene loaded: APMTestMode", test);
            Assert.DoesNotContain("LilyLogo", test);
        }
    }
}
