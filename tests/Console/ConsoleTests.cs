/*
 * Drives each console program through Pty. Typed keys go to the pseudo-terminal's input, and
 * control-file lines sent with Send stand for platform events such as a card touch, a coin or a
 * pressed switch. Wait checks printed text in order: each match moves a mark, so later waits only
 * look past it. Programs that need no input run through Pty.Run, which returns everything they
 * printed. Tests that keep a Pty open end by typing the exit key and calling Exit, which asserts a
 * zero exit code within 30 seconds.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Tests.Console
{
    /// <summary>The seven console programs, driven by typed keys and control-file lines.</summary>
    public class ConsoleTests
    {
        /// <summary>
        /// The menu prompt is printed again each time the program is ready for a key, so waiting
        /// for it keeps typed keys from arriving early.
        /// </summary>
        private const string Menu = "Press [Esc] key to exit.";

        [Fact]
        public void Aime_CardTouchPrintsAccessCodeAndCancelStops()
        {
            // The using declaration makes Dispose kill the program and delete its folder when an
            // assertion fails before Exit.
            using var p = new Pty("AimeCs");
            p.Wait(Menu);
            p.Type("d");
            p.Wait("Aime DB : Alive");
            p.Wait(Menu);
            p.Type("s");
            p.Wait("Start polling.");
            // The expected lines show the same 20 digits three ways: plain, as BCD pairs
            // 01-23-…-90, and as a UID of the last nine digits, 234567890.
            p.Send("card 01234567891234567890");
            p.Wait("Access code : 01234567891234567890");
            p.Wait("Access code BCD : 01-23-45-67-89-12-34-56-78-90");
            p.Wait("Aime UID : 234567890");
            p.Wait(Menu);
            p.Type("s");
            p.Wait("Start polling.");
            // 'c' stops a running poll without a card.
            p.Type("c");
            p.Wait("Cancelled.");
            // "\x1b" is the Esc key that the menu names as its exit.
            p.Type("\x1b");
            p.Exit();
        }

        [Fact]
        public void Aime_ErrorShowsItsCategory()
        {
            using var p = new Pty("AimeCs");
            // The line is written before the menu shows, so the dead state is already in the
            // control file when 'd' asks for it.
            p.Send("db dead");
            p.Wait(Menu);
            p.Type("d");
            p.Wait("Aime DB : Dead");
            p.Wait(Menu);
            p.Type("s");
            p.Wait("Start polling.");
            p.Send("aime-error fatal");
            p.Wait("Category    : Fatal");
            p.Wait(Menu);
            p.Type("s");
            p.Wait("Start polling.");
            p.Send("card 01234567891234567890");
            // This card touch gives a Network category, and the whole output from Exit is then
            // checked to hold no access-code line.
            p.Wait("Category    : Network");
            p.Type("\x1b");
            Assert.DoesNotContain("Access code :", p.Exit());
        }

        [Fact]
        public void SystemSetting_PrintsSettingsAndInvalidOnes()
        {
            // Closing times run from Sunday to Saturday, one per day. A day of 0:00 prints None,
            // as Monday shows, while 1:05 keeps its single-digit hour.
            string s = Pty.Run("ApmSystemSettingCs", null, "APM_ADVERTISE_SOUND=0", "APM_FIXED_TITLE=1",
                "APM_MATCHING_GROUP=C7", "APM_CLOSING_TIMES=23:30,0:00,1:05,0:00,0:00,0:00,22:00");
            Assert.Contains("ADVERTIZE SOUND : Disable", s);
            Assert.Contains("FIXED TITLE : Enable", s);
            Assert.Contains("MATCHING GROUP(ALPHABET) : C", s);
            Assert.Contains("MATCHING GROUP(NUMBER) : 7", s);
            Assert.Contains("CLOSING TIME(SUN) : 23:30", s);
            Assert.Contains("CLOSING TIME(MON) : None", s);
            Assert.Contains("CLOSING TIME(TUE) : 1:05", s);
            Assert.Contains("CLOSING TIME(SAT) : 22:00", s);
            // The time left depends on the clock when the test runs, so either Infinity or a count
            // of seconds is accepted.
            Assert.Matches(new Regex(@"TIME TO CLOSING TIME : (Infinity|\d+ S)"), s);

            // '?' is no valid group and 25:00 no valid hour, so these fields and the time derived
            // from them print Invalid.
            s = Pty.Run("ApmSystemSettingCs", null, "APM_MATCHING_GROUP=?", "APM_CLOSING_TIMES=25:00");
            Assert.Contains("MATCHING GROUP(NUMBER) : Invalid", s);
            Assert.Contains("CLOSING TIME(SUN) : Invalid", s);
            Assert.Contains("TIME TO CLOSING TIME : Invalid", s);
        }

        [Fact]
        public void Auth_GoodPrintsTheResponseBadDoesNot()
        {
            // '|' splits a value into parts: TA|2F prints as the nickname TA2F, and Tokyo|Shibuya
            // gives Shibuya as region name 2.
            string s = Pty.Run("AuthCs", null, "APM_LOCATION_NAME=Test Arcade", "APM_LOCATION_NICKNAME=TA|2F",
                "APM_REGION_NAME=Tokyo|Shibuya", "APM_COUNTRY_CODE=JPN", "APM_LOCATION_ID=42");
            Assert.Contains("AUTH : GOOD", s);
            Assert.Contains("ABaaS GS SERVER DOMAIN NAME : 127.0.0.1", s);
            Assert.Contains("ABaaS Link SERVER DOMAIN NAME : localhost", s);
            Assert.Contains("LOCATION ID : 42", s);
            Assert.Contains("LOCATION NAME : Test Arcade", s);
            Assert.Contains("LOCATION NICKNAME : TA2F", s);
            Assert.Contains("REGION NAME 2 : Shibuya", s);
            Assert.Contains("COUNTRY CODE : JPN", s);

            s = Pty.Run("AuthCs", null, "APM_AUTH_GOOD=0");
            Assert.Contains("AUTH : BAD or incomplete", s);
            Assert.DoesNotContain("[AUTH RESPONSE]", s);
        }

        [Fact]
        public void Backup_SecondRunReadsTheFirstRunsValues()
        {
            // One folder serves all three runs. It is passed as dir, so Pty does not delete it
            // between them, and the test deletes it at the end.
            string dir = System.IO.Directory.CreateTempSubdirectory("apm-test").FullName;
            string first = Pty.Run("BackupCs", dir);
            // The folder is new, so record 0 has nothing valid yet and the loaded value is 0.
            Assert.Contains("records[0] is broken.", first);
            Assert.Contains("Load data2.value : 0", first);
            // The saved values are taken from the first run's output. The leading \n keeps the
            // match at a line start, so "Load data2.value : 0" is not picked up in place of the
            // plain line.
            string value = Regex.Match(first, @"\ndata2\.value : (\d+)").Groups[1].Value;
            string date = Regex.Match(first, @"\ndata1\.dt : ([^\r\n]+)").Groups[1].Value;

            string second = Pty.Run("BackupCs", dir);
            Assert.Contains("records[0] is valid.", second);
            Assert.Contains("records[1] is valid.", second);
            Assert.Contains("Load data2.value : " + value, second);
            Assert.Contains("Load data1.dt : " + date, second);
            // A different game id makes the same record read as another application's data.
            Assert.Contains("records[0] is other application data.", Pty.Run("BackupCs", dir, "APM_GAME_ID=OTHER"));
            System.IO.Directory.Delete(dir, true);
        }

        [Fact]
        public void Credit_CoinsRaiseCreditAndAPays()
        {
            // Two coins make one credit. The first coin asks for more and plays COIN; the second
            // gives credit 1 and plays CREDIT.
            using var p = new Pty("CreditCs", null, "APM_COIN_TO_CREDIT=2");
            p.Wait("INSERT COIN(S)");
            p.Send("coin");
            p.Wait("INSERT MORE COIN(S)");
            p.Wait("Sound   : COIN");
            p.Send("coin");
            p.Wait("CREDIT : 1");
            p.Wait("PRESS START BUTTON");
            p.Wait("Sound   : CREDIT");
            // 'a' pays for a game, taking the credit from 1 back to 0.
            p.Type("a");
            p.Wait("PAY GAME GOST");
            p.Wait("CREDIT : 0");
            p.Wait("INSERT COIN(S)");
            p.Type("\x1b");
            p.Exit();
        }

        [Fact]
        public void Emoney_ShowsWindowAndLastSoundEvent()
        {
            using var p = new Pty("EmoneyCs");
            p.Wait("Close");
            p.Send("emoney window open");
            p.Wait("Open");
            p.Send("emoney play /sounds/pay.wav");
            p.Wait("Command : Play");
            p.Wait("Path : /sounds/pay.wav");
            p.Send("emoney stop");
            p.Wait("Command : Stop");
            // This program quits on 'q' rather than Esc.
            p.Type("q");
            p.Exit();
        }

        [Fact]
        public void Input_ShowsSwitchesEdgesAndGamepad()
        {
            using var p = new Pty("InputCs");
            p.Wait("[gamepad]");
            // Each counter is checked: a press gives ON 1, OFF 0, FLIP 1, and the release then
            // raises OFF to 1 and FLIP to 2.
            p.Send("press test");
            p.Wait("test    : ON  (ON = 1, OFF = 0, FLIP = 1)");
            p.Send("release test");
            p.Wait("test    : OFF (ON = 1, OFF = 1, FLIP = 2)");
            p.Send("press up");
            p.Wait("lever\t: Up");
            // The product id 9cc is expected back as four digits, 09cc. The \r\n in the next wait
            // is the terminal's line ending.
            p.Send("gamepad connect 054c 9cc Pad One");
            p.Wait("detect\t: CONNECT");
            p.Wait("054c\r\n09cc\r\nPad One");
            p.Type("q");
            p.Exit();
        }

        [Fact]
        public void DemoPlay_ShowsSystemInfoAndEndsThroughEachExit()
        {
            // Each pair is a control line and the reason it must print. A fresh program runs for
            // each of the three ways the phase can end.
            foreach (var (line, reason) in new[] { ("tap test", "TEST Button hit"), ("exit-needed", "isExitNeeded is true"), ("error", "Error is Occurred") })
            {
                using var p = new Pty("ApmDemoPlayCs");
                p.Wait("Call Phase = IdleAdvertise");
                p.Wait("GAME ID : SXXX\r\n"); // a line of its own in the terminal
                p.Send(line);
                p.Wait("APP PHASE END : " + reason);
                p.Wait("To [ End ]");
                p.Exit();
            }
        }
    }
}
