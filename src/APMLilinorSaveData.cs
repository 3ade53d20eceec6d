/*
 * Keeps the game's system settings in a static struct backed by a BackupCs record slot.
 * InitSaveData registers one record whose slot 0 is sized to the struct, reads it, and formats it
 * with defaults when the signature field does not match. Setters change only the in-memory copy
 * until SaveData writes it back and flushes. SaveData and GetRecode both run InitSaveData first,
 * so either can be called first.
 */
using System.Runtime.InteropServices;
using UnityEngine;


public class APMLilinorSaveData : MonoBehaviour
{
    /// <summary>
    /// Sequential layout makes the marshalled slot bytes follow field order, and Marshal.SizeOf of
    /// this struct sets the slot size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct LilinorSystemData
    {
        public int _version;
        /// <summary>
        /// Holds _Signature once the record has been formatted; any other value makes InitSaveData
        /// reset the settings.
        /// </summary>
        public int _writing;

        public int _GameLevel;
        public int _PlayerStock;
        public int _BgmVolume;
        public int _SeVolume;
    }


    private static LilinorSystemData _SystemData;
    /// <summary>
    /// Stays true until the record has been set up and read, so a failed setup is tried again on
    /// the next call.
    /// </summary>
    static private bool _init = true;
    static int _Signature = 850353565;

  

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    static public void InitSaveData()
    {

        if (_init == true)
        {
            string sss = ApmDll.ApmSystem.GetAppRootPath();
            Debug.Log("<color=cyan>APP PATH</color> = " + sss);

            PrintGameData("Entry");


            SetDefaultData();
            // Declares the record layout, with one slot for this struct, and registers it before
            // isSaveDataSetup is checked.
            BackupCs.APMbackup.MakeRecordBase(1);

            BackupCs.APMbackup.MakeDataSlot(0, Marshal.SizeOf(typeof(LilinorSystemData)));
            BackupCs.APMbackup.RegistRecord();

            // If setup fails, the defaults stay in memory and _init stays true.
            if (!BackupCs.APMbackup.isSaveDataSetup())
            {
                Debug.Log("warning!! Cant Set Up SaveData !!");
                SetDefaultData();
                PrintGameData("Error");

                return;
            }

            _SystemData = Marshal.PtrToStructure<LilinorSystemData>(BackupCs.APMbackup.GetDataAddress(0));

            if (_SystemData._writing != _Signature)
            {
                // The defaults and signature are stamped in memory only; they reach storage on the
                // next SaveData.
                SetDefaultDataWright();
                PrintGameData("Format");
            }
            else
            {
                PrintGameData("Loading");
            }


            _init = false;
        }
    }

    static private void PrintGameData(string z_type)
    {
        Debug.Log("GameData_A " + z_type + " :: _version = " + _SystemData._version + " :: _GameLevel = " + _SystemData._GameLevel);
        Debug.Log("GameData_B :: _PlayerStock = " + _SystemData._PlayerStock +
            " :: _BgmVolume = " + _SystemData._BgmVolume +
            " :: _SeVolume = " + _SystemData._SeVolume);
    }

    /// <summary>
    /// Same defaults as SetDefaultData, but it also writes the signature, which marks the data as
    /// formatted.
    /// </summary>
    static public void SetDefaultDataWright()
    {
        
        _SystemData._writing = _Signature;
        _SystemData._version = 10001;
        _SystemData._GameLevel = 0;
        _SystemData._PlayerStock = 3; 
        _SystemData._BgmVolume = 1000; 
        _SystemData._SeVolume = 1000; 
    }

    /// <summary>
    /// Leaves _writing as it is, so the signature check still sees the stored value.
    /// </summary>
    static public void SetDefaultData()
    {
        
        _SystemData._version = 10001;
        _SystemData._GameLevel = 0;
        _SystemData._PlayerStock = 3;
        _SystemData._BgmVolume = 1000;
        _SystemData._SeVolume = 1000;
    }




    static public bool SaveData()
    {

        InitSaveData();

        System.IntPtr _pnt = BackupCs.APMbackup.GetDataAddress(0);
        // Copies the struct into slot memory before UpdateData and the flash write. The method
        // returns the result of UpdateData, not that of SaveDataFlash.
        Marshal.StructureToPtr<LilinorSystemData>(_SystemData, _pnt, false);
        bool _Result = BackupCs.APMbackup.UpdateData(_pnt);
        BackupCs.APMbackup.SaveDataFlash();
        return (_Result);
    }
    /// <summary>
    /// Returns a copy because the struct is a value type, so changes to it do not reach the stored
    /// settings.
    /// </summary>
    static public LilinorSystemData GetRecode()
    {
        
        InitSaveData();

        return (_SystemData);
    }

    /// <summary>
    /// This and the setters below change only the in-memory copy until SaveData is called.
    /// </summary>
    static public void SetBGMVolume(int z_vol)
    {
        _SystemData._BgmVolume = z_vol;
    }
    static public void SetSEVolume(int z_vol)
    {
        _SystemData._SeVolume = z_vol;
    }

    static public void SetPlayerStock(int z_count)
    {
        _SystemData._PlayerStock = z_count;
    }

    static public void SetGameLevel(int z_count)
    {
        _SystemData._GameLevel = z_count;
    }

    static public void SetGameVersion(int z_count)
    {
        _SystemData._version = z_count;
    }
}
