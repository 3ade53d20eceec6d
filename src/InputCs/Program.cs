/*
 * Shows the state of the system, player and Home switches and of the gamepad, redrawing from the
 * top-left corner about every 16 ms until any key is pressed. Each frame counts the on, off and
 * flip events reported for the Test and Service switches and prints those totals beside the switch
 * levels. When gamepad detection changes, it prints the gamepad's vendor id, product id and name.
 * When the Home switch changes, it sends a fixed gamepad config. Both changes are found by
 * comparing with values kept from the previous frame.
 */
using System;

namespace InputCs
{
    internal class Program
    {
        static void Main(string[] args)
        {
            // 各種通知のカウンタ
            UInt32 cntOnTest = 0;
            // These are UInt32 counters; under default unchecked arithmetic, one more increment
            // after 4294967295 wraps the value to 0.
            UInt32 cntOnSvice = 0;
            UInt32 cntOffTest = 0;
            UInt32 cntOffSvice = 0;
            UInt32 cntFlipTest = 0;
            UInt32 cntFlipSvice = 0;

            // 前回のゲームパッドの状態
            bool isDetect = false;

            // 前回のホームスイッチの状態
            bool prevUse = false;

            while (true)
            {
                // 各種通知
                if (ApmDll.Input.IsOnNow(ApmDll.Input.InputSwitch.Test))
                {
                    cntOnTest++;
                }
                if (ApmDll.Input.IsOnNow(ApmDll.Input.InputSwitch.Service))
                {
                    cntOnSvice++;
                }
                if (ApmDll.Input.IsOffNow(ApmDll.Input.InputSwitch.Test))
                {
                    cntOffTest++;
                }
                if (ApmDll.Input.IsOffNow(ApmDll.Input.InputSwitch.Service))
                {
                    cntOffSvice++;
                }
                if (ApmDll.Input.IsFlipNow(ApmDll.Input.InputSwitch.Test))
                {
                    cntFlipTest++;
                }
                if (ApmDll.Input.IsFlipNow(ApmDll.Input.InputSwitch.Service))
                {
                    cntFlipSvice++;
                }

                // システムスイッチのパラメータを文字列化
                string strViewText = "[system]\n";
                strViewText += "test    : " + (ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Test) ? "ON " : "OFF");
                strViewText += " (ON = " + cntOnTest + ", OFF = " + cntOffTest + ", FLIP = " + cntFlipTest + ")\n";
                strViewText += "service : " + (ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Service) ? "ON " : "OFF");
                strViewText += " (ON = " + cntOnSvice + ", OFF = " + cntOffSvice + ", FLIP = " + cntFlipSvice + ")\n";

                // プレイヤースイッチのパラメータを文字列化
                strViewText += "[player]\n";
                // Each direction field is five characters wide and blank when off, so the
                // directions keep fixed columns when redrawn.
                strViewText += "lever\t: " + (ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Up) ? "Up   " : "     ");
                strViewText += (ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Down) ? "Down " : "     ");
                strViewText += (ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Left) ? "Left " : "     ");
                strViewText += (ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Right) ? "Right" : "     ");
                strViewText += "\n";
                strViewText += "start\t: " + (ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Start) ? "ON " : "OFF") + "\n";
                strViewText += "push01\t: " + (ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Push01) ? "ON " : "OFF");
                // Push01 also shows this frame's flip, on and off edge results next to its level.
                strViewText += "\tflip: " + (ApmDll.Input.IsFlipNow(ApmDll.Input.InputSwitch.Push01) ? "ON " : "OFF");
                strViewText += "\tOnNow: " + (ApmDll.Input.IsOnNow(ApmDll.Input.InputSwitch.Push01) ? "ON " : "OFF");
                strViewText += "\tOffNow: " + (ApmDll.Input.IsOffNow(ApmDll.Input.InputSwitch.Push01) ? "ON " : "OFF");
                strViewText += "\n";
                strViewText += "push02\t: " + (ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Push02) ? "ON " : "OFF") + "\n";
                strViewText += "push03\t: " + (ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Push03) ? "ON " : "OFF") + "\n";
                strViewText += "push04\t: " + (ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Push04) ? "ON " : "OFF") + "\n";
                strViewText += "push05\t: " + (ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Push05) ? "ON " : "OFF") + "\n";
                strViewText += "push06\t: " + (ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Push06) ? "ON " : "OFF") + "\n";
                strViewText += "push07\t: " + (ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Push07) ? "ON " : "OFF") + "\n";
                strViewText += "push08\t: " + (ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Push08) ? "ON " : "OFF") + "\n";
                strViewText += "home\t: " + (ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Home) ? "ON " : "OFF") + "\n";
                strViewText += "[gamepad]\n";
                // Both texts are ten characters, so the shorter state never leaves letters of the
                // longer one on screen.
                strViewText += "detect\t: " + (ApmDll.Input.IsGamepadDetect() ? "CONNECT   " : "DISCONNECT") + "\n";
                strViewText += "pewview window\t: " + (ApmDll.Input.IsOpenPewviewWindow() ? "OPEN " : "CLOSE") + "\n";
                if (isDetect != ApmDll.Input.IsGamepadDetect())
                {
                    // ゲームパッドの検知状態が前回から変更となっていたら、
                    // 使用しているゲームパッドの情報を再度取得して文字列化する。
                    Console.Clear();
                    ApmDll.Input.InputGamepadInfo igi = new ApmDll.Input.InputGamepadInfo();
                    igi = ApmDll.Input.GetGamepadInfo();
                    // Ids are printed as lower-case hex padded to four digits; for example, a
                    // value of 0x1F becomes 001f.
                    strViewText += Convert.ToString(igi.Vid, 16).PadLeft(4, '0') + "\n";
                    strViewText += Convert.ToString(igi.Pid, 16).PadLeft(4, '0') + "\n";
                    strViewText += igi.Name();
                    strViewText += "\n";
                }
                isDetect = ApmDll.Input.IsGamepadDetect();

                if (prevUse != ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Home))
                {
                    // ホームスイッチの状態が前回から変化していたら、
                    // ゲームパッドのコンフィグを設定する。

                    // ゲームパッドのコンフィグに設定するパラメータを生成
                    ApmDll.Input.InputGamepadConfig igc = new ApmDll.Input.InputGamepadConfig();
                    // The fields of a new config are filled in before SetGamepadConfig is called.
                    // The button values are distinct powers of two, from 16 (bit 4) to 2048 (bit
                    // 11).
                    igc.UsingAnalogStick = false;
                    igc.AnalogThreshold = 50;
                    igc.ButtonAssign.X = 16;
                    igc.ButtonAssign.Y = 32;
                    igc.ButtonAssign.A = 64;
                    igc.ButtonAssign.B = 128;
                    igc.ButtonAssign.RB = 256;
                    igc.ButtonAssign.RT = 512;
                    igc.ButtonAssign.LB = 1024;
                    igc.ButtonAssign.LT = 2048;

                    // 引数で与えたゲームパッドのコンフィグでゲームパッドの入力を制御する
                    if (ApmDll.Input.SetGamepadConfig(igc))
                    {
                        Console.Clear();
                        strViewText += "Set Gamepad Config\n";
                    }
                }
                // Read after the config step, so the next frame compares against this frame's Home
                // level.
                prevUse = ApmDll.Input.IsOn(ApmDll.Input.InputSwitch.Home);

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
                    // Any key ends the loop; the check comes after drawing, so the last frame
                    // stays shown.
                    break;
                }
            }
        }
    }
}
