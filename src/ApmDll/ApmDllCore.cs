/*
 * Declares P/Invoke entry points into apm.dll for running the core, checking whether an exit is
 * needed and requesting one, with booleans marshalled as single bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace ApmDll
{
    class ApmDllCore
    {
        private const String APMDLL = "apm.dll";

        // コアの実行
        [DllImport(APMDLL, EntryPoint = "Core_execute")]
        public static extern void Execute();

        // ゲームの終了状態をチェックする
        [DllImport(APMDLL, EntryPoint = "Core_isExitNeeded")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern Boolean IsExitNeeded();

        // ゲームを終了する
        [DllImport(APMDLL, EntryPoint = "Core_exitGame")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern Boolean ExitGame([MarshalAs(UnmanagedType.U1)] Boolean bTest);
    }
}
