/*
 * Console loop that drives the reader library interactively: each pass reads one key if one is
 * waiting, advances a phase machine by one step, prints any text that step produced, pumps the
 * native core and sleeps 16 ms. Keys choose DB checks, polling, confirmation answers and cancels,
 * and Escape leaves the loop. All state lives in the local phase variable and the native library,
 * and Aime.Start must succeed before Polling, Confirm and Result are reached.
 */
using System;
using System.Threading;
using ApmDll;

namespace AimeCs
{
    class Program
    {
        #region Enum
        /// <summary>
        /// Local phases of the console loop, a subset of those in AimeProc, with no timers or
        /// windows.
        /// </summary>
        public enum MainLoopPhase
        {
            First = 0,
            Idle,
            DBAlive,
            Start,
            Polling,
            Confirm,
            Result,
            Cancel,
            Cancelling,
        }
        #endregion
        #region Main
        static void Main(string[] args)
        {
            MainLoopPhase phase = MainLoopPhase.First;
            while (true)
            {
                // エスケープキーが押されていたらループを抜ける
                string key = "";
                // ReadKey(true) consumes the key without echoing it; ConsoleKey.ToString gives
                // names such as "D", "S" or "Escape", which the phase cases compare against.
                if (Console.KeyAvailable)
                {
                    key = Console.ReadKey(true).Key.ToString();
                    if (key == "Escape") break;
                }

                string s = "";
                switch (phase)
                {
                    case MainLoopPhase.First:
                        s += "--------------------\n";
                        s += "Press [D] key to check DB alive status.\n";
                        s += "Press [S] key to start polling.\n";
                        s += "Press [C] key to cancel polling.\n";
                        s += "Press [Esc] key to exit.\n";
                        s += "--------------------\n";
                        // The menu prints once; Idle then waits for D or S, and other keys read in
                        // Idle are discarded.
                        phase = MainLoopPhase.Idle;
                        break;
                    case MainLoopPhase.Idle:
                        switch (key)
                        {
                            case "D":
                                phase = MainLoopPhase.DBAlive;
                                break;
                            case "S":
                                phase = MainLoopPhase.Start;
                                break;
                            default:
                                break;
                        }
                        break;
                    case MainLoopPhase.DBAlive:
                        s += "Aime DB : ";
                        s += (Aime.IsDBAlive()) ? "Alive" : "Dead";
                        s += "\n";
                        phase = MainLoopPhase.First;
                        break;
                    case MainLoopPhase.Start:
                        s += "Start polling.\n";
                        if (Aime.Start())
                        {
                            phase = MainLoopPhase.Polling;
                        }
                        else
                        {
                            s += "ERROR: Cannot start polling.";
                            s += "\n";
                            phase = MainLoopPhase.First;
                        }
                        break;
                    case MainLoopPhase.Polling:
                        // The reader stays busy while polling, and Result is entered only once it
                        // stops being busy.
                        if (Aime.IsBusy())
                        {
                            if (Aime.HasConfirm())
                            {
                                s += "[Confirm]\n";
                                switch (Aime.GetConfirm())
                                {
                                    case Aime.AimeConfirm.FeliCaDB:
                                        s += "May your mobile device information ";
                                        s += "be registered with a server?\n";
                                        break;

                                    case Aime.AimeConfirm.AimeDB:
                                        s += "May your Aime information ";
                                        s += "be registered with a server?\n";
                                        break;

                                    default:
                                        s += "ERROR: Invalid confirm type.\n";
                                        // This return leaves Main, so an unknown confirmation type
                                        // ends the loop and the program.
                                        return;
                                }
                                s += "[y/n]> ";
                                phase = MainLoopPhase.Confirm;
                            }

                            // Checked after the confirmation handling, so a C press in the same
                            // pass replaces Confirm with Cancel.
                            if (key == "C")
                            {
                                phase = MainLoopPhase.Cancel;
                            }
                        }
                        else
                        {
                            phase = MainLoopPhase.Result;
                        }
                        break;
                    case MainLoopPhase.Confirm:
                        // Keys other than Y, N and C leave the phase at Confirm, so the loop keeps
                        // waiting for an answer.
                        if (key == "Y")
                        {
                            s += " -> Yes\n";
                            if (!Aime.AcceptConfirm())
                            {
                                s += "ERROR: Cannot accept confirm.\n";
                            }
                            phase = MainLoopPhase.Polling;
                        }
                        else if (key == "N")
                        {
                            s += " -> No\n";
                            phase = MainLoopPhase.Cancel;
                        }
                        else if (key == "C")
                        {
                            phase = MainLoopPhase.Cancel;
                        }
                        break;
                    case MainLoopPhase.Result:
                        if (Aime.HasError())
                        {
                            Aime.AimeErrorCategory error_type = Aime.GetErrorCategory();
                            s += "[Error]\n";
                            s += "Category    : ";
                            switch (error_type)
                            {
                                case Aime.AimeErrorCategory.None:
                                    s += "None";
                                    break;
                                case Aime.AimeErrorCategory.Warning:
                                    s += "Warning";
                                    break;
                                case Aime.AimeErrorCategory.Network:
                                    s += "Network";
                                    break;
                                case Aime.AimeErrorCategory.Fatal:
                                    s += "Fatal";
                                    break;
                                case Aime.AimeErrorCategory.Unknown:
                                    s += "Unknown";
                                    break;
                            }
                            s += "\n";
                            // Only Network changes the LED here, while Warning and Fatal do
                            // nothing; a result without an error lights the success LED.
                            switch (error_type)
                            {
                                case Aime.AimeErrorCategory.Warning:
                                case Aime.AimeErrorCategory.Fatal:
                                    break;

                                case Aime.AimeErrorCategory.Network:
                                    Aime.SetLedError();
                                    break;
                            }
                        }
                        else
                        {
                            Aime.SetLedSuccess();
                        }
                        if (Aime.HasResult())
                        {
                            s += "[Result]\n";
                            s += "Reader : ";
                            s += (Aime.IsReaderDetected()) ? "Detected" : "Not detected";
                            s += "\n";
                            s += "Mobile : ";
                            s += (Aime.IsMobile()) ? "Yes" : "No";
                            s += "\n";

                            Aime.AccessCode accessCode = new Aime.AccessCode();
                            if (Aime.GetAccessCode(ref accessCode))
                            {
                                s += "Access code : ";
                                s += accessCode.ValuesStr();
                                s += "\n";
                                s += "Access code BCD : ";
                                s += BitConverter.ToString(accessCode.Values());
                                s += "\n";
                            }

                            uint uid = 0;
                            if (Aime.GetAimeId(ref uid))
                            {
                                s += "Aime UID : ";
                                s += uid;
                                s += "\n";
                                if (!Aime.SendLog(uid, Aime.AimeLogStatus.Begin, 1))
                                {
                                    s += "SendLog error\n";
                                }
                            }
                        }
                        // Every result, with or without an error, returns to the menu.
                        phase = MainLoopPhase.First;
                        break;
                    case MainLoopPhase.Cancel:
                        s += "Start cancelling.\n";
                        if (Aime.Cancel())
                        {
                            phase = MainLoopPhase.Cancelling;
                        }
                        else
                        {
                            s += "ERROR: Cannot start cancelling.\n";
                            // A failed cancel returns to Polling, where another C press retries
                            // it.
                            phase = MainLoopPhase.Polling;
                        }
                        break;
                    case MainLoopPhase.Cancelling:
                        if (!Aime.IsBusy())
                        {
                            s += "Cancelled.\n";
                            phase = MainLoopPhase.First;
                        }
                        break;
                }
                // Most passes leave s empty, so nothing is printed until a phase produces text.
                Console.CursorVisible = false;
                Console.Write(s);

                // Called on every pass so that the native library processes the requests made in
                // this step.
                ApmDllCore.Execute();

                Thread.Sleep(16);
            }
        }
        #endregion
    }
}
