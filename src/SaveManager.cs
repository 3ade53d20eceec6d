/// <summary>
/// Owns the SaveDataBlock and keeps it in one binary file under persistentDataPath, written with
/// the block's own serialiser. Reading is synchronous (SetUp); writing runs on a task.
/// </summary>
public class SaveManager
{
    public bool _isInit = false;

    private static string _saveFileName = "SVdata.bin";
    private SaveDataBlock _saveBlock;
    private BinaryStream _RWinterface = new BinaryStream();
    private int[] _defaultOptions = new int[5];
    private bool _written;

    // 言語・解像度・スクリーン・BGM・SE の初期値（オプション 0〜4）
    public void SetDefaultOptions(int z_lang, int z_res, int z_full, int z_bgm, int z_se)
    {
        _defaultOptions = new int[] { z_lang, z_res, z_full, z_bgm, z_se };
    }

    /// <summary>
    /// Starts from the defaults and overlays the file when there is one (a damaged one is dropped);
    /// its key binds go back into InputEX.
    /// </summary>
    public void SetUp()
    {
        _saveBlock = MakeDefaultBlock();
        _RWinterface.SetFileName(_saveFileName);
        if (_RWinterface.ReadSync())
        {
            try
            {
                _saveBlock.RegistSaveData(_RWinterface.GetBuffer());
                _saveBlock.DataDeSerialize();
            }
            catch (System.SystemException)
            {
                // 壊れたファイルは初期状態から始める（次の保存で上書き）
                _saveBlock = MakeDefaultBlock();
            }
            _saveBlock.InputRestore();
        }
        _isInit = true;
    }

    public SaveDataBlock GetSaveBlock()
    {
        return _saveBlock;
    }

    public void UpdateHiScore(string z_name, int z_score, float z_time, int z_stage)
    {
        _saveBlock.UpdateHiScore(z_name, z_stage, z_time, z_score, GameDirector._playerBodyType, GameDirector._playerUmbleraType);
    }

    // 現在の設定・キー配置をブロックへ反映（書き込みはしない）
    public void DataUpdate()
    {
        GameDirector.SaveDataSetUp();
        _saveBlock.InputReserve();
        // 実績はセーブデータを読み終えた後だけ反映（未読の空データで上書きしない）
        AchievementManager achv = SingletonMonoBehaviour<AchievementManager>.Instance;
        if (achv.isInit())
        {
            achv.AchivementToSaveDateUpDate();
        }
    }

    public void Save()
    {
        DataUpdate();
        Write();
    }

    // 初期状態に戻して書き出す
    public void SaveDataReset()
    {
        _saveBlock = MakeDefaultBlock();
        Write();
    }

    public void SetDRMtimeNow(int z_id)
    {
        System.DateTime now = System.DateTime.Now;
        _saveBlock.SetDRMDate(z_id, now.Year, now.Month, now.Day, now.Hour, now.Minute);
    }

    // 終了前に書き込み中のデータを書き切る
    public void OnDestroyProc()
    {
        WaitWrite();
    }

    SaveDataBlock MakeDefaultBlock()
    {
        SaveDataBlock block = new SaveDataBlock();
        // The serialiser reads each name's length, so empty rows need "" rather than null.
        for (int i = 0; i < block._hiScore.Length; i++)
        {
            block._hiScore[i]._name = "";
        }
        for (int i = 0; i < _defaultOptions.Length; i++)
        {
            block.SetOptions(i, _defaultOptions[i]);
        }
        block.InputReserve();
        return block;
    }

    void Write()
    {
        // The write task reads the shared buffer, so the previous one must finish first.
        WaitWrite();
        _saveBlock.DataSerialize();
        byte[] data = _saveBlock.GetBinaryData();
        System.Array.Copy(data, _RWinterface.CreateBuffer(data.Length), data.Length);
        _RWinterface.Write();
        _written = true;
    }

    void WaitWrite()
    {
        while (_written && !_RWinterface.isCompleted())
        {
            System.Threading.Thread.Sleep(1);
        }
    }
}
