/*
 * Runs the backup flow inline with a local two-record array, where each record gets a size from
 * Marshal.SizeOf and unmanaged memory. The array goes to SetupRecords followed by
 * ApmDll.ApmDllCore.Execute, and the sample stops if IsSetupSucceeded is false. It then prints
 * each slot's status, loads and prints the stored structs, and writes new values into slot memory.
 * Slot 1 is saved by index and slot 2 by address before a final Execute.
 */
using System;
using System.Runtime.InteropServices;

/**
* @brief サンプル用名前空間
* @attention サンプル動作用の名前空間です。
*/
namespace BackupCs
{
	class Program
	{
		// Backupの定義
		[StructLayout(LayoutKind.Sequential)]
		public struct Data1
		{
			public DateTime Dt;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct Data2
		{
			public Int32 Value;
		}


		// Indexの定義
		public enum BackupIndex : uint
		{
			Slot1 = 0,
			Slot2,
			/// <summary>
			/// Max equals 2, the record count passed to SetupRecords, so it must stay in step with
			/// the array length below.
			/// </summary>
			Max,
		}

		static void Main(string[] args)
		{
			//Data領域インスタンス生成
			Data1 data1 = new Data1();
			data1.Dt = new DateTime();

			Data2 data2 = new Data2();

			//バックアップ用構造体配列生成
			ApmDll.Backup.BackupRecord[] records = new ApmDll.Backup.BackupRecord[2];

			//バックアップ対象領域の指定
			records[(int)BackupIndex.Slot1].Size = (UInt64)Marshal.SizeOf(typeof(Data1));
			records[(int)BackupIndex.Slot1].Address = Marshal.AllocCoTaskMem((Int32)records[(int)BackupIndex.Slot1].Size);

			records[(int)BackupIndex.Slot2].Size = (UInt64)Marshal.SizeOf(typeof(Data2));
			records[(int)BackupIndex.Slot2].Address = Marshal.AllocCoTaskMem((Int32)records[(int)BackupIndex.Slot2].Size);

			//オープン
			ApmDll.Backup.SetupRecords(records, (uint)BackupIndex.Max);
			// Setup success is checked only after this call, through IsSetupSucceeded rather than
			// the return value of SetupRecords.
			ApmDll.ApmDllCore.Execute();

			// 初期化に失敗したら終了。
			if(!ApmDll.Backup.IsSetupSucceeded())
			{
				System.Console.WriteLine($"Setup failed");
				return;
			}

			//ステータスチェック初期化処理
			for (UInt64 index = 0; index < (UInt64)BackupIndex.Max; index++)
			{
				switch (ApmDll.Backup.GetRecordStatus(index))
				{
					// InvalidCall prints nothing; the break in the BrokenData case leaves only the
					// switch, so the loop goes on just as with continue.
					case ApmDll.Backup.BackupRecordStatus.InvalidCall:		continue;
					case ApmDll.Backup.BackupRecordStatus.Valid:			System.Console.WriteLine("records[{0}] is valid.", index); continue;
					case ApmDll.Backup.BackupRecordStatus.DiffApp:			System.Console.WriteLine("records[{0}] is other application data.", index); continue;
					case ApmDll.Backup.BackupRecordStatus.BrokenData:		System.Console.WriteLine("records[{0}] is broken.", index); break;	
				}
			}
		
			//バックアップ領域の取得
			var data1read = records[(int)BackupIndex.Slot1].Address;
			var data2read = records[(int)BackupIndex.Slot2].Address;

			//バックアップ領域に対するデータ復活処理
			data1 = (Data1)Marshal.PtrToStructure(data1read, typeof(Data1));
			data2 = (Data2)Marshal.PtrToStructure(data2read, typeof(Data2));


			//バックアップ領域の確認
			System.Console.WriteLine("Load data1.dt : {0}", data1.Dt.ToString());
			System.Console.WriteLine("Load data2.value : {0}", data2.Value);


			//データセット
			data1.Dt = DateTime.Now;

			Random rand = new Random();
			// Random.Next(1, 100) gives a value from 1 to 99.
			data2.Value = (Int32)(rand.Next(1, 100));

			//Save Data
			IntPtr slotAddr = records[(int)BackupIndex.Slot1].Address;
			// The struct is written into the slot memory before SaveRecord is called for that
			// slot.
			Marshal.StructureToPtr(data1, slotAddr, false);
			ApmDll.Backup.SaveRecord((UInt64)BackupIndex.Slot1);

			slotAddr = records[(int)BackupIndex.Slot2].Address;
			Marshal.StructureToPtr(data2, slotAddr, false);
			ApmDll.Backup.SaveRecordByAddress(slotAddr);

			ApmDll.ApmDllCore.Execute();

			//確認処理
			System.Console.WriteLine("data1.dt : {0}", data1.Dt.ToString());
			System.Console.WriteLine("data2.value : {0}", data2.Value);

		}
	}
}
