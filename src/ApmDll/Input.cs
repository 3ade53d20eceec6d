/*
 * Wraps the input API of the native apm.dll: per-switch state queries, gamepad detection and info,
 * and gamepad configuration. The gamepad info comes back by reference into native memory. Its Name
 * method copies the embedded fixed-size name into a temporary unmanaged buffer so that it can be
 * read as UTF-16 text. Button assignments are bit masks built from the ButtonAssign constants.
 */
using System;
using System.Runtime.InteropServices;

namespace ApmDll
{
	internal partial class Input
	{
		public enum InputSwitch
		{
			Test,
			Service,
			Up,
			Down,
			Left,
			Right,
			Start,
			Push01,
			Push02,
			Push03,
			Push04,
			Push05,
			Push06,
			Push07,
			Push08,
			Home,
			/// <summary>
			/// Values start at zero, so Count equals the number of real switches, 16.
			/// </summary>
			Count,
		}

		public struct InputGamepadInfo
		{
			public ushort Vid;
			public ushort Pid;
			private GamepadName padName;
			public readonly string Name()
			{
				IntPtr pName = IntPtr.Zero;
				try
				{
					// Sized for ArraySize UTF-16 characters at two bytes each.
					pName = Marshal.AllocHGlobal(NameMemory);
					// fDeleteOld is false because the buffer was just allocated and holds no
					// earlier structure to release.
					Marshal.StructureToPtr(padName, pName, false);
					string ret = Marshal.PtrToStringUni(pName, GamepadName.ArraySize);
					// The read always takes ArraySize characters, so the text is cut at the first
					// NUL, and a name that fills the whole array is returned unchanged.
					int index = ret.IndexOf('\0');
					if (index != -1)
					{
						return ret.Substring(0, index);
					}
					else
					{
						return ret;
					}
				}
				finally
				{
					if (pName != IntPtr.Zero)
					{
						Marshal.FreeHGlobal(pName);
					}
				}
			}
		}

		public struct InputGamepadButtonAssign
		{
			public ushort X;
			public ushort Y;
			public ushort A;
			public ushort B;
			public ushort RB;
			public ushort RT;
			public ushort LB;
			public ushort LT;
		}

		public struct InputGamepadConfig
		{
			/// <summary>
			/// Marshalled as one byte instead of the default four-byte Win32 BOOL, to match the
			/// native layout.
			/// </summary>
			[MarshalAs(UnmanagedType.U1)]
			public bool UsingAnalogStick;
			public byte AnalogThreshold;
			public InputGamepadButtonAssign ButtonAssign;
		}

		public const ushort ButtonAssignPush00 = 0;
		/// <summary>
		/// Push bits start at bit 4 because bits 0 to 3 hold the directions, so Push01 is 16 and
		/// Push08 is 2048. Push00 sets no bit.
		/// </summary>
		public const ushort ButtonAssignPush01 = (ushort)(1 << 4);
		public const ushort ButtonAssignPush02 = (ushort)(1 << 5);
		public const ushort ButtonAssignPush03 = (ushort)(1 << 6);
		public const ushort ButtonAssignPush04 = (ushort)(1 << 7);
		public const ushort ButtonAssignPush05 = (ushort)(1 << 8);
		public const ushort ButtonAssignPush06 = (ushort)(1 << 9);
		public const ushort ButtonAssignPush07 = (ushort)(1 << 10);
		public const ushort ButtonAssignPush08 = (ushort)(1 << 11);

		public const ushort ButtonAssignUp = (ushort)(1 << 0);
		public const ushort ButtonAssignDown = (ushort)(1 << 1);
		public const ushort ButtonAssignLeft = (ushort)(1 << 2);
		public const ushort ButtonAssignRight = (ushort)(1 << 3);

		private const int NameMemory = GamepadName.ArraySize * 2;

		private const string APMDLL = "apm.dll";

		/// <summary>
		/// Each boolean return is marshalled as a single byte, as in the config struct.
		/// </summary>
		[DllImport(APMDLL, EntryPoint = "Input_isOn")]
		[return: MarshalAs(UnmanagedType.U1)]
		public static extern bool IsOn(InputSwitch sw);

		[DllImport(APMDLL, EntryPoint = "Input_isFlipNow")]
		[return: MarshalAs(UnmanagedType.U1)]
		public static extern bool IsFlipNow(InputSwitch sw);

		[DllImport(APMDLL, EntryPoint = "Input_isOnNow")]
		[return: MarshalAs(UnmanagedType.U1)]
		public static extern bool IsOnNow(InputSwitch sw);

		[DllImport(APMDLL, EntryPoint = "Input_isOffNow")]
		[return: MarshalAs(UnmanagedType.U1)]
		public static extern bool IsOffNow(InputSwitch sw);

		[DllImport(APMDLL, EntryPoint = "Input_isGamepadDetect")]
		[return: MarshalAs(UnmanagedType.U1)]
		public static extern bool IsGamepadDetect();

		[DllImport(APMDLL, EntryPoint = "Input_getGamepadInfo")]
		public static extern ref InputGamepadInfo GetGamepadInfo();

		[DllImport(APMDLL, EntryPoint = "Input_setGamepadConfig")]
		[return: MarshalAs(UnmanagedType.U1)]
		public static extern bool SetGamepadConfig(InputGamepadConfig config);

		[DllImport(APMDLL, EntryPoint = "Input_isOpenPewviewWindow")]
		[return: MarshalAs(UnmanagedType.U1)]
		public static extern bool IsOpenPewviewWindow();
	}
}
