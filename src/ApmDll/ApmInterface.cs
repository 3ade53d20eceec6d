/*
 * Declares managed P/Invoke entry points into apm.dll, grouped into static classes for card
 * reader, accounting, system identity, errors, network, play sequence, settings, auth, backup,
 * credit and e-money, together with the structs and enums those calls pass across the boundary.
 * Many calls return a one-byte native bool marshalled with UnmanagedType.U1. Text-returning
 * imports are private and hand back a UTF-16 pointer that a public wrapper copies into a managed
 * string with Marshal.PtrToStringUni. The access-code and serial-id helpers copy a private inline
 * field into a temporary unmanaged buffer, read it back as bytes or as UTF-16 text cut at the
 * first NUL, and free the buffer in a finally block. Field order and enum values here define the
 * binary layout shared with the native side, so reordering members changes what native code reads
 * and writes.
 */
namespace ApmDll
{
    using System;
    using System.Runtime.InteropServices;

    internal partial class Aime
    {
        /// <summary>
        /// Byte size of the buffer ValuesStr marshals the access-code text into; it is read back as
        /// 21 UTF-16 characters, since 42 / 2 = 21.
        /// </summary>
        public const int DigitCount = 42;
        /// <summary>
        /// Byte size of the buffer Values marshals the raw access-code field into, and also the
        /// length of the array it returns.
        /// </summary>
        public const int ValueSize = 10;
        private const string APMDLL = "apm.dll";

        /// <summary>
        /// Like the other U1 imports, the native function returns a one-byte bool; without the
        /// attribute a bool return is marshalled as a four-byte Win32 BOOL.
        /// </summary>
        [DllImport("apm.dll", EntryPoint = "Aime_isDBAlive")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool IsDBAlive();

        [DllImport("apm.dll", EntryPoint = "Aime_start")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool Start();

        [DllImport("apm.dll", EntryPoint = "Aime_cancel")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool Cancel();

        [DllImport("apm.dll", EntryPoint = "Aime_isBusy")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool IsBusy();

        [DllImport("apm.dll", EntryPoint = "Aime_hasConfirm")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool HasConfirm();

        /// <summary>
        /// The native int result maps onto AimeConfirm by the enum's declared order.
        /// </summary>
        [DllImport("apm.dll", EntryPoint = "Aime_getConfirm")]
        public static extern Aime.AimeConfirm GetConfirm();

        [DllImport("apm.dll", EntryPoint = "Aime_acceptConfirm")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool AcceptConfirm();

        [DllImport("apm.dll", EntryPoint = "Aime_hasResult")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool HasResult();

        [DllImport("apm.dll", EntryPoint = "Aime_hasError")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool HasError();

        [DllImport("apm.dll", EntryPoint = "Aime_setLedSuccess")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool SetLedSuccess();

        [DllImport("apm.dll", EntryPoint = "Aime_setLedError")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool SetLedError();

        [DllImport("apm.dll", EntryPoint = "Aime_isReaderDetected")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool IsReaderDetected();

        [DllImport("apm.dll", EntryPoint = "Aime_isMobile")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool IsMobile();

        /// <summary>
        /// Passed by reference so the native call can fill the caller's AccessCode, whose private
        /// fields are then read back through Values and ValuesStr.
        /// </summary>
        [DllImport("apm.dll", EntryPoint = "Aime_getAccessCode")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool GetAccessCode(ref Aime.AccessCode accessCode);

        /// <summary>
        /// Passed by reference so the native call can write the id into the caller's variable.
        /// </summary>
        [DllImport("apm.dll", EntryPoint = "Aime_getAimeId")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool GetAimeId(ref uint uid);

        [DllImport("apm.dll", EntryPoint = "Aime_getErrorCategory")]
        public static extern Aime.AimeErrorCategory GetErrorCategory();

        [DllImport("apm.dll", EntryPoint = "Aime_sendLog")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool SendLog(uint uid, Aime.AimeLogStatus status, ulong count);

        /// <summary>
        /// Holds the access code twice in native layout, as a raw value field and a UTF-16 text
        /// field; both are private, so they are reachable only through the copying accessors below.
        /// </summary>
        public struct AccessCode
        {
            private Aime.AccessCodeValue values;
            private Aime.AccessCodeStr valueStr;
            /// <summary>
            /// Gets the raw bytes by marshalling values into a ValueSize-byte unmanaged buffer and
            /// copying exactly ValueSize bytes back, so the result always has 10 elements whatever
            /// the field holds.
            /// </summary>
            public byte[] Values()
            {
                IntPtr ptr = IntPtr.Zero;
                try
                {
                    ptr = Marshal.AllocHGlobal(Aime.ValueSize);

                    // fDeleteOld is false because the buffer is freshly allocated and holds no
                    // earlier structure whose contents would need releasing.
                    Marshal.StructureToPtr(this.values, ptr, false);

                    byte[] bytes = new byte[Aime.ValueSize];
                    Marshal.Copy(ptr, bytes, 0, Aime.ValueSize);
                    return bytes;
                }
                finally
                {
                    // ptr stays IntPtr.Zero if AllocHGlobal throws, so only a buffer that was
                    // actually allocated is freed.
                    if (ptr != IntPtr.Zero)
                    {
                        Marshal.FreeHGlobal(ptr);
                    }
                }
            }
            /// <summary>
            /// Gets the text by marshalling valueStr into a DigitCount-byte buffer and reading 21
            /// UTF-16 characters, then cutting at the first NUL: a buffer holding "1234" followed
            /// by NULs yields "1234", while one with no NUL in its 21 characters is returned whole.
            /// </summary>
            public string ValuesStr()
            {
                IntPtr ptr = IntPtr.Zero;
                try
                {
                    ptr = Marshal.AllocHGlobal(Aime.DigitCount);

                    Marshal.StructureToPtr(this.valueStr, ptr, false);

                    // 21 characters at 2 bytes each is 42 bytes, exactly the allocated size, so
                    // the read stays inside the buffer.
                    var str = Marshal.PtrToStringUni(ptr, 21);
                    int endIndex = str.IndexOf('\0');
                    if (endIndex != -1)
                    {
                        return str.Substring(0, endIndex);
                    }
                    return str;
                }
                finally
                {
                    if (ptr != IntPtr.Zero)
                    {
                        Marshal.FreeHGlobal(ptr);
                    }
                }
            }
        }

        /// <summary>
        /// Marshalled as int by declaration order (NoneDB = 0, FeliCaDB = 1, AimeDB = 2); inserting
        /// a member shifts every later value seen by native code.
        /// </summary>
        public enum AimeConfirm
        {
            NoneDB,
            FeliCaDB,
            AimeDB
        }
        /// <summary>
        /// Marshalled as int: None = 0 through Unknown = 4.
        /// </summary>
        public enum AimeErrorCategory
        {
            None,
            Warning,
            Network,
            Fatal,
            Unknown
        }
        /// <summary>
        /// Passed by value to SendLog as int: Begin = 0, Continue = 1, End = 2.
        /// </summary>
        public enum AimeLogStatus
        {
            Begin,
            Continue,
            End
        }
    }
    internal class Accounting
    {
        private const string APMDLL = "apm.dll";
        #region ACCOUNTING
        [DllImport("apm.dll", EntryPoint = "AllnetAccounting_beginPlay")]
        public static extern uint BeginPlay(uint kindCode);

        [DllImport("apm.dll", EntryPoint = "AllnetAccounting_endPlay")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool EndPlay(uint handle, uint kindCode, uint itemCount);

        #endregion
    }
    internal partial class ApmSystem
    {
        /// <summary>
        /// Byte size of the StandardSerialId text buffer: 34 bytes hold 17 UTF-16 characters.
        /// </summary>
        public const int StandardSerialIdLength = 34;
        /// <summary>
        /// Byte size of the ShortSerialId text buffer: 24 bytes hold 12 UTF-16 characters.
        /// </summary>
        public const int ShortSerialIdLength = 24;
        private const string APMDLL = "apm.dll";

        /// <summary>
        /// Declared as a ref return, so the caller gets a reference to a SerialId at the address
        /// the native function returns rather than a struct value.
        /// </summary>
        [DllImport("apm.dll", EntryPoint = "System_getBoardId")]
        public static extern ref ApmSystem.SerialId GetBoardId();

        [DllImport("apm.dll", EntryPoint = "System_getRegionCode")]
        public static extern ApmSystem.SystemRegionCode GetRegionCode();

        [DllImport("apm.dll", EntryPoint = "System_getKeychipId")]
        public static extern ref ApmSystem.SerialId GetKeychipId();

        [DllImport("apm.dll", EntryPoint = "System_isDevelop")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool IsDevelop();

        [DllImport("apm.dll", EntryPoint = "System_getResolution")]
        public static extern ref ApmSystem.SystemResolution GetResolution();

        [DllImport("apm.dll", EntryPoint = "System_getGameVersion")]
        public static extern ref ApmSystem.GameVersion GetGameVersion();

        /// <summary>
        /// Private because the raw pointer is exposed only through GetGameId, which turns it into a
        /// managed string.
        /// </summary>
        [DllImport("apm.dll", EntryPoint = "System_getGameId")]
        private static extern IntPtr GameId();

        [DllImport("apm.dll", EntryPoint = "System_getAppRootPath")]
        private static extern IntPtr AppRootPath();

        /// <summary>
        /// Copies the UTF-16 text up to its terminating NUL into a managed string; the native
        /// pointer is not freed here, and a null pointer gives a null string.
        /// </summary>
        public static string GetGameId()
        {
            return Marshal.PtrToStringUni(GameId());
        }

        public static string GetAppRootPath()
        {
            return Marshal.PtrToStringUni(AppRootPath());
        }

        /// <summary>
        /// Follows the same steps as AccessCode.ValuesStr with a 34-byte buffer read as 17
        /// characters; a value filling all 17 characters without a NUL comes back untrimmed.
        /// </summary>
        public struct StandardSerialId
        {
            private ApmSystem.StandardSerialIdValue standardSerialIdValue;

            public string StandardSerialIdValueStr()
            {
                IntPtr ptr = IntPtr.Zero;
                try
                {
                    ptr = Marshal.AllocHGlobal(ApmSystem.StandardSerialIdLength);

                    Marshal.StructureToPtr(this.standardSerialIdValue, ptr, false);

                    var str = Marshal.PtrToStringUni(ptr, 17);
                    int endIndex = str.IndexOf('\0');
                    if (endIndex != -1)
                    {
                        return str.Substring(0, endIndex);
                    }
                    return str;
                }
                finally
                {
                    if (ptr != IntPtr.Zero)
                    {
                        Marshal.FreeHGlobal(ptr);
                    }
                }
            }
        }

        /// <summary>
        /// Same steps with a 24-byte buffer read as 12 characters, so the longest result is 12
        /// characters.
        /// </summary>
        public struct ShortSerialId
        {
            private ApmSystem.ShortSerialIdValue shortSerialIdValue;

            public string ShortSerialIdValueStr()
            {
                IntPtr ptr = IntPtr.Zero;
                try
                {
                    ptr = Marshal.AllocHGlobal(ApmSystem.ShortSerialIdLength);

                    Marshal.StructureToPtr(this.shortSerialIdValue, ptr, false);

                    var str = Marshal.PtrToStringUni(ptr, 12);
                    int endIndex = str.IndexOf('\0');
                    if (endIndex != -1)
                    {
                        return str.Substring(0, endIndex);
                    }
                    return str;
                }
                finally
                {
                    if (ptr != IntPtr.Zero)
                    {
                        Marshal.FreeHGlobal(ptr);
                    }
                }
            }
        }

        public struct GameVersion
        {
            public uint Major;
            public uint Minor;
        }

        /// <summary>
        /// Sequential layout puts the standard id first and the short id directly after it, and
        /// this is the layout GetBoardId and GetKeychipId return.
        /// </summary>
        public struct SerialId
        {
            public ApmSystem.StandardSerialId Id;
            public ApmSystem.ShortSerialId ShortId;
        }

        /// <summary>
        /// Marshalled as int: Unknown = 0, Japan = 1, China = 2, Export = 3.
        /// </summary>
        public enum SystemRegionCode
        {
            Unknown,
            Japan,
            China,
            Export
        }

        public struct SystemResolution
        {
            public uint Width;
            public uint Height;
        }
    }
    internal class Error
    {
        private const string APMDLL = "apm.dll";
        #region ERROR
        [DllImport("apm.dll", EntryPoint = "Error_isOccurred")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool IsOccurred();

        [DllImport("apm.dll", EntryPoint = "Error_setDeviceLost")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool SetDeviceLost();
        #endregion
    }
    internal class Network
    {
        private const string APMDLL = "apm.dll";
        #region NETWORK
        [DllImport("apm.dll", EntryPoint = "NetworkProperty_getAddressValue")]
        public static extern uint GetAddressValue();

        [DllImport("apm.dll", EntryPoint = "NetworkProperty_getAddressString", CharSet = CharSet.Unicode)]
        private static extern IntPtr AddressString();

        /// <summary>
        /// Decodes the pointer the same way as ApmSystem.GetGameId.
        /// </summary>
        public static string GetAddressString()
        {
            return Marshal.PtrToStringUni(AddressString());
        }

        #endregion

    }
    internal class Sequence
    {
        private const string APMDLL = "apm.dll";
        #region SEQUENCE

        /// <summary>
        /// With U1 the bool is one byte; sequential layout then pads to offset 4 for the uint,
        /// giving an 8-byte struct passed by value to BeginPlay and ContinuePlay.
        /// </summary>
        public struct SequenceAccountingBegin
        {
            [MarshalAs(UnmanagedType.U1)] 
            public bool AccountingBeginValid;
            public uint AccountingBeginKindCode;
        }

        /// <summary>
        /// Same rule as SequenceAccountingBegin: a one-byte flag, three padding bytes, then two
        /// uints, 12 bytes in all.
        /// </summary>
        public struct SequenceAccountingEnd
        {
            [MarshalAs(UnmanagedType.U1)] 
            public bool AccountingEndValid;
            public uint AccountingEndKindCode;
            public uint AccountingEndItemCount;
        }

        /// <summary>
        /// Seven uints take 28 bytes, followed by TimeHistogram as 32 inline items of three uints
        /// each (32 × 12 = 384 bytes), so the marshalled struct is 412 bytes.
        /// </summary>
        public struct SequenceBookkeeping
        {
            /// <summary>
            /// Must stay equal to the SizeConst on TimeHistogram, which is what fixes the
            /// marshalled array length.
            /// </summary>
            public const int MaxTimeHistogramCount = 32;
            public uint NumberOfGames;
            public uint TotalTime;
            public uint PlayTime;
            public uint AveragePlayTime;
            public uint LongestPlayTime;
            public uint ShortestPlayTime;
            public uint TimeHistogramCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public SequenceTimeHistogramItem[] TimeHistogram;
        }

        public struct SequenceTimeHistogramItem
        {
            public uint TimeRangeMin;
            public uint TimeRangeMax;
            public uint Count;
        }

        /// <summary>
        /// Marshalled as int: None = 0 through AccountingEnd = 5; BeginPlay, ContinuePlay and
        /// EndPlay take it by ref so the native call can write a value back.
        /// </summary>
        public enum SequencePlayErrorId
        {
            None,
            InvalidParam,
            InvalidState,
            CreditPay,
            AccountingBegin,
            AccountingEnd
        }

        [DllImport("apm.dll", EntryPoint = "Sequence_clearBackup")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool ClearBackup();

        /// <summary>
        /// Returns a raw pointer instead of a marshalled struct, so nothing is read on the managed
        /// side until a caller converts it.
        /// </summary>
        [DllImport("apm.dll", EntryPoint = "Sequence_getBookkeeping")]
        public static extern IntPtr GetBookkeeping();

        /// <summary>
        /// beginPlay is copied by value; only errorId is passed by reference for the native side to
        /// write.
        /// </summary>
        [DllImport("apm.dll", EntryPoint = "Sequence_beginPlay")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool BeginPlay(Sequence.SequenceAccountingBegin beginPlay, uint uid, ref Sequence.SequencePlayErrorId errorId, ulong count);

        [DllImport("apm.dll", EntryPoint = "Sequence_continuePlay")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool ContinuePlay(Sequence.SequenceAccountingBegin beginPlay, Sequence.SequenceAccountingEnd endPlay, ref Sequence.SequencePlayErrorId errorId, ulong count);

        [DllImport("apm.dll", EntryPoint = "Sequence_endPlay")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool EndPlay(Sequence.SequenceAccountingEnd endPlay, ref Sequence.SequencePlayErrorId errorId);

        [DllImport("apm.dll", EntryPoint = "Sequence_isPlaying")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool IsPlaying();

        [DllImport("apm.dll", EntryPoint = "Sequence_isAccountingPlaying")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool IsAccountingPlaying();

        [DllImport("apm.dll", EntryPoint = "Sequence_getPlayingAimeId")]
        public static extern uint GetPlayingAimeId();

        [DllImport("apm.dll", EntryPoint = "Sequence_isTest")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool IsTest();

        #endregion
    }
    
    internal class ApmSystemSetting
    {
        private const string _APMDLL = "apm.dll";

        /// <summary>
        /// The flag parameter is also a one-byte bool, so both it and the return use U1; the return
        /// value and bEnable are separate results.
        /// </summary>
        [DllImport("apm.dll", EntryPoint = "ApmSystemSetting_getAdvertizeSound")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool GetAdvertizeSound([MarshalAs(UnmanagedType.U1)] ref bool bEnable);

        [DllImport("apm.dll", EntryPoint = "ApmSystemSetting_getFixedTitle")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool GetFixedTitle([MarshalAs(UnmanagedType.U1)] ref bool bEnable);

        [DllImport("apm.dll", EntryPoint = "ApmSystemSetting_getMatchingGroup")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool GetMatchingGroup(ref ApmSystemSetting.MatchingGroup matchingGroup);

        [DllImport("apm.dll", EntryPoint = "ApmSystemSetting_getClosingTimes")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool GetClosingTimes(ref ApmSystemSetting.ClosingTimes closingTimes);

        [DllImport("apm.dll", EntryPoint = "ApmSystemSetting_getTimeToClosingTime")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool GetTimeToClosingTime(ref uint sec);

        /// <summary>
        /// Two single-byte fields, so each entry is two bytes with no padding.
        /// </summary>
        public struct ClosingTime
        {
            public byte Hour;
            public byte Min;
        }

        /// <summary>
        /// Seven inline two-byte ClosingTime entries, 14 bytes in the native layout.
        /// </summary>
        public struct ClosingTimes
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
            public ApmSystemSetting.ClosingTime[] ClosingTime;
        }

        /// <summary>
        /// With the default ANSI character set for structs, Alphabet marshals as a single byte, so
        /// the struct is two bytes.
        /// </summary>
        public struct MatchingGroup
        {
            public char Alphabet;
            public byte Number;
        }

    }
    
    internal class Auth
    {
        private const string _APMDLL = "apm.dll";
        #region AUTH        
        [DllImport("apm.dll", EntryPoint = "AllnetAuth_getLocationNicknamePartCount")]
        public static extern int GetLocationNicknamePartCount();

        [DllImport("apm.dll", EntryPoint = "AllnetAuth_getRegionNamePartCount")]
        public static extern int GetRegionNamePartCount();

        [DllImport("apm.dll", EntryPoint = "AllnetAuth_isGood")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool IsGood();

        [DllImport("apm.dll", EntryPoint = "AllnetAuth_isDevelop")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool IsDevelop();

        [DllImport("apm.dll", EntryPoint = "AllnetAuth_getLocationId")]
        public static extern uint GetLocationId();

        [DllImport("apm.dll", EntryPoint = "AllnetAuth_getRegionCode")]
        public static extern int GetRegionCode();

        [DllImport("apm.dll", EntryPoint = "AllnetAuth_getAbaasGsServerName", CharSet = CharSet.Unicode)]
        private static extern IntPtr AbaasGsServerName();

        [DllImport("apm.dll", EntryPoint = "AllnetAuth_getAbaasLinkServerName", CharSet = CharSet.Unicode)]
        private static extern IntPtr AbaasLinkServerName();

        [DllImport("apm.dll", EntryPoint = "AllnetAuth_getLocationName", CharSet = CharSet.Unicode)]
        private static extern IntPtr LocationName();

        [DllImport("apm.dll", EntryPoint = "AllnetAuth_getLocationNickname", CharSet = CharSet.Unicode)]
        private static extern IntPtr LocationNickname(int partIndex);

        [DllImport("apm.dll", EntryPoint = "AllnetAuth_getRegionName", CharSet = CharSet.Unicode)]
        private static extern IntPtr RegionName(int partIndex);

        [DllImport("apm.dll", EntryPoint = "AllnetAuth_getCountryCode", CharSet = CharSet.Unicode)]
        private static extern IntPtr CountryCode();

        /// <summary>
        /// Each wrapper below decodes its pointer like ApmSystem.GetGameId: UTF-16 up to the first
        /// NUL, with the native pointer left unfreed.
        /// </summary>
        public static string GetAbaasGsServerName()
        {
            return Marshal.PtrToStringUni(AbaasGsServerName());
        }
        public static string GetAbaasLinkServerName()
        {
            return Marshal.PtrToStringUni(AbaasLinkServerName());
        }
        public static string GetLocationName()
        {
            return Marshal.PtrToStringUni(LocationName());
        }
        public static string GetLocationNickname(int partIndex)
        {
            return Marshal.PtrToStringUni(LocationNickname(partIndex));
        }
        public static string GetRegionName(int partIndex)
        {
            return Marshal.PtrToStringUni(RegionName(partIndex));
        }
        public static string GetCountryCode()
        {
            return Marshal.PtrToStringUni(CountryCode());
        }

        #endregion
    }
    internal class Backup
    {
        private const string APMDLL = "apm.dll";
        #region BACKUP
        /// <summary>
        /// A blittable array is passed as a pointer to its first element, so recordCount is the
        /// only length the native side sees; each BackupRecord is 16 bytes, since the ulong is
        /// aligned to 8 after the IntPtr on both 32- and 64-bit.
        /// </summary>
        [DllImport("apm.dll", EntryPoint = "Backup_setupRecords")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool SetupRecords(Backup.BackupRecord[] records, uint recordCount);

        [DllImport("apm.dll", EntryPoint = "Backup_saveRecord")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool SaveRecord(ulong recordIndex);

        [DllImport("apm.dll", EntryPoint = "Backup_saveRecordByAddress")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool SaveRecordByAddress(IntPtr recordAddress);

        [DllImport("apm.dll", EntryPoint = "Backup_isSetupSucceeded")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool IsSetupSucceeded();

        [DllImport("apm.dll", EntryPoint = "Backup_getRecordStatus")]
        public static extern Backup.BackupRecordStatus GetRecordStatus(ulong recordIndex);

        public struct BackupRecord
        {
            public IntPtr Address;
            public ulong Size;
        }

        /// <summary>
        /// Valid = 0, DiffApp = 1, BrokenData = 2; InvalidCall is set explicitly to -1 and so stays
        /// outside the range of the other values.
        /// </summary>
        public enum BackupRecordStatus
        {
            Valid,
            DiffApp,
            BrokenData,
            InvalidCall = -1
        }

        #endregion
    }
    internal class Credit
    {
        private const string APMDLL = "apm.dll";

        #region CREDIT

        public enum CreditSound
        {
            None,
            Coin,
            Credit
        }

        /// <summary>
        /// Marshalled to a native function pointer; the marshaller keeps the delegate alive only
        /// during SetCoinInHook, so the caller must hold a reference for as long as the hook stays
        /// installed.
        /// </summary>
        public delegate bool HookFunc(Credit.CreditSound sound);

        [DllImport("apm.dll", EntryPoint = "Credit_setCoinInHook")]
        public static extern void SetCoinInHook(Credit.HookFunc hook);

        [DllImport("apm.dll", EntryPoint = "Credit_resetCoinInHook")]
        public static extern void ResetCoinInHook();

        [DllImport("apm.dll", EntryPoint = "Credit_isFreePlay")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool IsFreePlay();

        [DllImport("apm.dll", EntryPoint = "Credit_getCoinMultipliers")]
        public static extern uint GetCoinMultipliers();

        [DllImport("apm.dll", EntryPoint = "Credit_getCoinToCredit")]
        public static extern uint GetCoinToCredit();

        [DllImport("apm.dll", EntryPoint = "Credit_getCredit")]
        public static extern uint GetCredit();

        [DllImport("apm.dll", EntryPoint = "Credit_getRemain")]
        public static extern uint GetRemain();

        [DllImport("apm.dll", EntryPoint = "Credit_isZero")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool IsZero();

        [DllImport("apm.dll", EntryPoint = "Credit_getAddableCoin")]
        public static extern uint GetAddableCoin();

        [DllImport("apm.dll", EntryPoint = "Credit_isGameCostEnough")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool IsGameCostEnough(ulong count);

        [DllImport("apm.dll", EntryPoint = "Credit_payGameCost")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool PayGameCost(ulong count);
        
        [DllImport("apm.dll", EntryPoint = "Credit_toString", CharSet = CharSet.Unicode)]
        private static extern IntPtr CreditToString();

        /// <summary>
        /// Decodes the pointer like the other string wrappers, up to the first NUL.
        /// </summary>
        public static string GetCreditToString()
        {
            return Marshal.PtrToStringUni(CreditToString());
        }
        #endregion
    }

    internal class Emoney
    {
        private const string APMDLL = "apm.dll";
        #region EMONEY
        [DllImport("apm.dll", EntryPoint = "Emoney_isOpenMainWindow")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool IsOpenMainWindow();

        /// <summary>
        /// sound is passed by reference, so a hook can change its fields, such as IsStopRequired,
        /// and have them copied back to the native caller.
        /// </summary>
        public delegate void HookFunc(ref Emoney.EmoneySound sound);

        /// <summary>
        /// The U1 bool takes one byte, and the IntPtr is aligned after it, at offset 8 on 64-bit,
        /// making 16 bytes there.
        /// </summary>
        public struct EmoneySound
        {
            [MarshalAs(UnmanagedType.U1)]
            public bool IsStopRequired;
            public IntPtr FilePath;
        }

        /// <summary>
        /// The same delegate lifetime rule as Credit.SetCoinInHook applies: the caller must keep
        /// the hook referenced while it is installed.
        /// </summary>
        [DllImport("apm.dll", EntryPoint = "Emoney_setSoundHook")]
        public static extern void SetSoundHook(Emoney.HookFunc hook);

        #endregion
    }
}
