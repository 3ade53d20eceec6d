/*
 * Wraps ApmDll.Backup in static helpers that share one record array and slot count. The required
 * order is MakeRecordBase, MakeDataSlot for each slot, RegistRecord, then a check of
 * IsSetupSucceeded. SampleProc then reads each slot's memory with PtrToStructure and writes new
 * values with StructureToPtr. Those values are saved by slot index or by address, followed by
 * ApmDll.ApmDllCore.Execute.
 */
using System;
using System.Runtime.InteropServices;

namespace BackupCs
{
    class APMbackup {
        // Data Structures
        [StructLayout(LayoutKind.Sequential)]
        public struct Data1 {
            public DateTime Dt;
        }
        [StructLayout(LayoutKind.Sequential)]
        public struct Data2 {
            public Int32 Value;
        }
        [StructLayout(LayoutKind.Sequential)]
        public struct Data3 {
            public Int32 Value;
        }
        // Index Definition
        public enum BackupIndex : uint
        {
            Slot1 = 0,  // Data1
            Slot2,      // Data2
            Slot3,      // Data3
            Max,
        }
        // Backup Records
        private static ApmDll.Backup.BackupRecord[] _records;
        /// <summary>
        /// Stays 0 until MakeRecordBase runs; while it is 0, MakeDataSlot and UpdateData(Int32)
        /// return false for slot 0 and above.
        /// </summary>
        private static Int32 _slotMax = 0;
        // Make Record BASE
        static public void MakeRecordBase(Int32 z_num)
        {
            // The array length and _slotMax are set together; the other helpers use _slotMax as
            // the bound for slot IDs.
            _records = new ApmDll.Backup.BackupRecord[z_num];
            _slotMax = z_num;
            return;
        }
        // Make Data slot
        static public bool MakeDataSlot(Int32 z_slotID, Int32 z_size) {
            if(z_slotID < _slotMax) {
                // Size is stored first because the allocation reads it back; for Data2, a single
                // Int32, this is 4 bytes.
                _records[z_slotID].Size = (UInt64)z_size;
                _records[z_slotID].Address = Marshal.AllocCoTaskMem((Int32)_records[z_slotID].Size);
                return true;
            }
            return false;
        }
        // Get Record
        static private ApmDll.Backup.BackupRecord[] GetRecord() {
            return _records;
        }
        // Regist Record
        static public bool RegistRecord() {
            // The whole array and its length go to SetupRecords; Execute is called only when that
            // returns true, and the result is passed back unchanged.
            bool t_result = ApmDll.Backup.SetupRecords(GetRecord(), (UInt32)_slotMax);
            if(t_result == true) {
                ApmDll.ApmDllCore.Execute();
            }
            return t_result;
        }
        // Check Record
        static public bool CheckRecord() {
            UInt64 i;
            // Get Record Status
            for(i = 0; i < (UInt64)_slotMax; ++i) {
                // Each slot's status is queried in index order, but every case only breaks, so the
                // method returns true whatever the statuses are.
                switch(ApmDll.Backup.GetRecordStatus(i)) {
                case ApmDll.Backup.BackupRecordStatus.InvalidCall: {
                        break;
                }
                case ApmDll.Backup.BackupRecordStatus.Valid: {
                        break;
                }
                case ApmDll.Backup.BackupRecordStatus.DiffApp: {
                        break;
                }
                case ApmDll.Backup.BackupRecordStatus.BrokenData: {
                        break;
                }
                }
            }
            return true;
        }
        // Get Address
        static public IntPtr GetDataAddress(Int32 z_slotID) {
            // An out-of-range ID falls back to slot 0, so with three slots, ID 5 returns slot 0's
            // address.
            if(z_slotID >= _slotMax) {
                z_slotID = 0;
            }
            return _records[z_slotID].Address;
        }
        static public bool UpdateData(Int32 z_slotID) {
            bool result = false;
            if(z_slotID < _slotMax) {
                // SaveRecord is reached only for IDs below _slotMax; otherwise false is returned
                // without a call.
                result = ApmDll.Backup.SaveRecord((UInt64)z_slotID); 
            }
            return result;
        }
        static public bool UpdateData(IntPtr z_slotAddress) {
            return ApmDll.Backup.SaveRecordByAddress(z_slotAddress);
        }
        // Update Data Frash
        static public void SaveDataFlash() {
            ApmDll.ApmDllCore.Execute();
            return;
        }
        // Check Data Setup
        static public bool isSaveDataSetup() {
            return ApmDll.Backup.IsSetupSucceeded();
        }
        // サンプル処理
        private static void SampleProc() {
            // Data領域インスタンス生成
            APMbackup.Data1 t_Data1 = new APMbackup.Data1();
            // Data3 and Slot3 exist, and every slot up to Slot3 gets memory below.
            t_Data1.Dt = new DateTime();
            APMbackup.Data2 t_Data2 = new APMbackup.Data2();
            // データテーブル収容数設定
            MakeRecordBase((Int32)APMbackup.BackupIndex.Max);
            // バックアップ対象領域の指定
            MakeDataSlot((Int32)APMbackup.BackupIndex.Slot1, Marshal.SizeOf(typeof(APMbackup.Data1)));
            MakeDataSlot((Int32)APMbackup.BackupIndex.Slot2, Marshal.SizeOf(typeof(APMbackup.Data2)));
            MakeDataSlot((Int32)APMbackup.BackupIndex.Slot3, Marshal.SizeOf(typeof(APMbackup.Data3)));
            // オープン
            RegistRecord();
            // The return value of RegistRecord is not used; setup success is read separately here,
            // and the sample stops if it failed.
            if(!ApmDll.Backup.IsSetupSucceeded()) {
                System.Console.WriteLine($"Setup failed");
                return;
            }
            // ステータスチェック初期化処理
            CheckRecord();
            // バックアップ領域の取得
            IntPtr backupdata1read = GetDataAddress((int)APMbackup.BackupIndex.Slot1);
            IntPtr backupdata2read = GetDataAddress((int)APMbackup.BackupIndex.Slot2);
            // バックアップ領域に対するデータ復活処理
            APMbackup.Data1 load1 = (Marshal.PtrToStructure<APMbackup.Data1>(backupdata1read));
            APMbackup.Data2 load2 = (Marshal.PtrToStructure<APMbackup.Data2>(backupdata2read));
            Console.WriteLine("Load data1.dt : {0}", load1.Dt.ToString());
            Console.WriteLine("Load data2.value : {0}", load2.Value);
            // Save Data
            {
                t_Data1.Dt = DateTime.Now;
                IntPtr t_slotAddr = GetDataAddress((int)APMbackup.BackupIndex.Slot1);
                // Passing false means no old contents at that address are released first; Data1
                // holds no references, so none need to be.
                Marshal.StructureToPtr(t_Data1, t_slotAddr, false);
                UpdateData((int)APMbackup.BackupIndex.Slot1);
            }
            {
                Random rand = new Random();
                // Random.Next with bounds 1 and 100 yields 1 to 99, since the upper bound is
                // exclusive.
                t_Data2.Value = (Int32)(rand.Next(1, 100));
                IntPtr t_slotAddr = GetDataAddress((int)APMbackup.BackupIndex.Slot2);
                Marshal.StructureToPtr(t_Data2,t_slotAddr, false);
                UpdateData(t_slotAddr);
            }
            ApmDll.ApmDllCore.Execute();
            //確認処理
            Console.WriteLine("data1.dt : {0}", t_Data1.Dt.ToString());
            Console.WriteLine("data2.value : {0}", t_Data2.Value);
        }
    }
}
