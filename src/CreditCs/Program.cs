/*
 * Shows the credit settings and the player's credit state in a console loop that redraws from the
 * top-left corner about every 16 ms until Escape is pressed. A coin-in hook registered at startup
 * stores the time and sound of each event in static fields, and the loop prints that record once
 * and then clears it. Pressing A tries to pay a game cost of 1. The hook is released only after
 * the loop exits.
 */
using System;

namespace CreditCs
{
    internal class Program
    {
        /// <summary>
        /// クレジット加算時に呼ばれるフック関数
        /// </summary>
        /// <param name="sound">発生イベント情報</param>
        /// <returns>加算許可</returns>
        private static bool CoinInHook(ApmDll.Credit.CreditSound sound)
        {
            coinInTime = DateTime.Now;
            coinInSound = sound;

            return true;
        }

        /// <summary>
        /// None means there is no unprinted coin-in; the loop sets it back to None after printing,
        /// so each event is added to the text of a single frame.
        /// </summary>
        private static ApmDll.Credit.CreditSound coinInSound = ApmDll.Credit.CreditSound.None;

        private static DateTime coinInTime = new DateTime();

        /// <summary>
        /// Kept in a static field so the delegate given to SetCoinInHook stays referenced for the
        /// whole run.
        /// </summary>
        private static ApmDll.Credit.HookFunc func = CoinInHook;

        static void Main(string[] args)
        {
            ApmDll.Credit.SetCoinInHook(func);

            while (true)
            {
                string strViewText = "[CREDIT CONFIG]\n";
                strViewText += "FREE PLAY\t\t: ";
                // Both texts are eight characters, so redrawing over the previous frame leaves no
                // stray letters.
                strViewText += ApmDll.Credit.IsFreePlay() ? "Enabled " : "Disabled";
                strViewText += "\n";
                strViewText += "COIN CHUTE MULTIPLIER\t: " + ApmDll.Credit.GetCoinMultipliers();
                strViewText += "\n";
                strViewText += "COIN TO CREDIT\t\t: " + ApmDll.Credit.GetCoinToCredit();
                strViewText += "\n\n";

                strViewText += "[PLAYER]\n";

                strViewText += "CREDIT : ";
                strViewText += ApmDll.Credit.GetCredit();
                strViewText += " \n";

                strViewText += "REMAIN : ";
                strViewText += ApmDll.Credit.GetRemain();
                strViewText += " \n";

                strViewText += "CREDIT TO STRING : ";
                strViewText += ApmDll.Credit.IsFreePlay() ? "FREE PLAY" : ApmDll.Credit.GetCreditToString();
                strViewText += " \n";

                // Checked in this order: enough credit for one game, then zero credit, otherwise
                // some credit short of a game. All three messages are padded to 20 characters so
                // they fully overwrite each other.
                if (ApmDll.Credit.IsGameCostEnough(1))
                {
                    strViewText += "PRESS START BUTTON  \n";
                }
                else if (ApmDll.Credit.IsZero())
                {
                    strViewText += "INSERT COIN(S)      \n";
                }
                else
                {
                    strViewText += "INSERT MORE COIN(S) \n";
                }

                strViewText += "\n(ADDABLE COIN : " + ApmDll.Credit.GetAddableCoin() + ")        \n\n";

                if (coinInSound != ApmDll.Credit.CreditSound.None)
                {
                    strViewText += "\n[LAST COIN IN]\n";
                    strViewText += "Time    : " + coinInTime.ToString() + "\n";
                    // Any sound other than Coin is shown as CREDIT.
                    strViewText += "Sound   : " + (coinInSound == ApmDll.Credit.CreditSound.Coin ? "COIN" : "CREDIT") + "\n";
                    coinInSound = ApmDll.Credit.CreditSound.None;
                }

                if (Console.KeyAvailable)
                {
                    var key = Console.ReadKey(true);
                    if (key.Key.ToString() == "A")
                    {
                        // Clearing on a successful payment removes the old lines before the
                        // payment message is written.
                        if (ApmDll.Credit.PayGameCost(1) == true)
                        {
                            strViewText += "\nPAY GAME GOST\n";
                            Console.Clear();
                        }
                    }
                    if (key.Key.ToString() == "Escape")
                    {
                        // Escape is the only exit, and leaving here is the only path that reaches
                        // ResetCoinInHook.
                        break;
                    }
                }

                Console.CursorVisible = false;
                Console.WriteLine(strViewText);

                // 制御命令の実行
                ApmDll.ApmDllCore.Execute();

                // 描画待機
                System.Threading.Thread.Sleep(16);

                // 状態表示リセット
                Console.SetCursorPosition(0, 0);
            }

            // フック関数を解除する
            ApmDll.Credit.ResetCoinInHook();
        }
    }
}
