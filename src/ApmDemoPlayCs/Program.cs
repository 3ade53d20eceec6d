using System;
using ApmDll;

namespace ApmDemoPlayCs
{
    class Program
    {
        /// <summary>
        /// Console loop that runs the app until it reaches End.
        /// </summary>
        static void Main(string[] args)
        {
            //　カーソルの非表示
            Console.CursorVisible = false;


            App app = new App();

            //　APM毎フレーム処理実施
            while (app.IsRunning())
            {
                app.Execute();
                // EndIdle waits for the host to confirm the end: the console has no record to upload.
                if (app.isEndIdle()) app.CallEndOK();

                //　60fpsにフレームレートを抑制
                System.Threading.Thread.Sleep(16);
            }
        }
    }


}
