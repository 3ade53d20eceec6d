/*
 * Displays whether the e-money main window is open and, after each sound hook call, the time, play
 * or stop command and file path of the latest event. The hook copies the event and a timestamp
 * into static fields. The loop detects a new event by comparing that timestamp with the last one
 * it printed, and it redraws every 16 ms until any key is pressed.
 */
using System;
using System.Runtime.InteropServices;

namespace EmoneyCs
{
    internal class Program
    {
        /// <summary>
        /// イーモニー再生時に呼ばれるフック関数
        /// </summary>
        /// <param name="sound">ファイルパスと再生命令を持つ構造体</param>
        private static void EmoneyPayHook(ref ApmDll.Emoney.EmoneySound sound)
        {
            emoneyPayTime = DateTime.Now;
            emoneySound = sound;
        }

        private static ApmDll.Emoney.EmoneySound emoneySound = new ApmDll.Emoney.EmoneySound();

        private static DateTime emoneyPayTime = new DateTime();

        /// <summary>
        /// Stored in a static field so the delegate passed to SetSoundHook stays referenced for the
        /// whole run.
        /// </summary>
        private static ApmDll.Emoney.HookFunc func = EmoneyPayHook;

        static void Main(string[] args)
        {
            // フック関数を登録する
            ApmDll.Emoney.SetSoundHook(func);

            // Starts equal to the default emoneyPayTime, so no event block is printed before the
            // first hook call.
            DateTime prevPayTime = new DateTime();

            while (true)
            {
                string strViewText = "[EMONEY MAIN WINDOW]\n";
                // Both texts are five characters wide, so a redraw fully covers the previous
                // state.
                strViewText += ApmDll.Emoney.IsOpenMainWindow() ? "Open " : "Close";
                strViewText += "\n";

                if (prevPayTime != emoneyPayTime)
                {
                    strViewText += "\n[LAST EMONEY EVENT]\n";
                    strViewText += "Time : ";
                    strViewText += emoneyPayTime.ToString();
                    strViewText += "\n";
                    strViewText += "Command : ";
                    strViewText += emoneySound.IsStopRequired ? "Stop" : "Play";
                    strViewText += "\n";
                    strViewText += "Path : ";
                    // Reads the UTF-16 string at FilePath when it is printed, not when the hook
                    // ran.
                    strViewText += Marshal.PtrToStringUni(emoneySound.FilePath);
                    strViewText += "\n";

                    prevPayTime = emoneyPayTime;

                    Console.Clear();
                }

                // 状態表示
                Console.CursorVisible = false;
                Console.WriteLine(strViewText);

                // 制御命令の実行
                ApmDll.ApmDllCore.Execute();

                // 描画待機
                System.Threading.Thread.Sleep(16);

                // 状態表示リセット
                Console.SetCursorPosition(0, 0);

                // キーが押されたら処理を終了
                if (Console.KeyAvailable)
                {
                    break;
                }
            }
        }
    }
}
