/*
 * A persistent singleton that reads asset bundles from the WIN folder under streaming assets into
 * memory, then opens scenes, audio, stage text and fonts from them. AssetLoad_00_Start sets up the
 * list and reader, then loads the sound bundles. AssetLoad_01_Start loads the rest in sequence.
 * Every load goes through LoadAssetBundle, which sets the shared bundle name and the _loadWorking
 * flag that the sequencing coroutines poll, so loads run one at a time. With _UseAssetBundle off,
 * the loaders return at once, the readiness checks report done, and scenes load by build name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AssetBundleMN : SingletonMonoBehaviour<AssetBundleMN>
{
    /// <summary>
    /// When false, each load entry point returns at once, the readiness checks return true, and
    /// each scene loader uses a fixed build scene name instead of a bundle.
    /// </summary>
    public bool _UseAssetBundle = true;
    private string _basePath;
    private string _loadPath;
    private string _ASBName;

    string[] _FONTName = {
        "fontchs",
        "fontcht",
        "fontkor"
    };
    /// <summary>
    /// One loaded bundle: the file bytes read from disk and the AssetBundle built from them, keyed
    /// by the bundle's relative path.
    /// </summary>
    private class ASBdata
    {
        public int _size { get; set; }
        public string _AssetBundleName { get; set; }
        public byte[] _data;
        public AssetBundle _asb { get; set; }
    }
    private List<ASBdata> _ASB;
    private BinaryStream _RWinterface;
    /// <summary>
    /// _loadWorking is true while one LoadASB runs, and _packWorking while OpenLoad or FirstLoad
    /// runs. _1stOK and _2ndOK are set once the sound stage or the main stage completes.
    /// </summary>
    private bool _loadWorking;
    private bool _packWorking;
    private bool _1stOK;
    private bool _2ndOK;
    /// <summary>
    /// Holds one flag per font index, set when that font's load is requested. The three font names
    /// use indices 0–2.
    /// </summary>
    private bool []_fontsRead;

    // Start is called before the first frame update
    void Start()
    {
        // A duplicate instance destroys its own GameObject, so the first instance and its loaded
        // bundles survive scene changes.
        if (this != SingletonMonoBehaviour<AssetBundleMN>.Instance)
        {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
        _fontsRead = new bool[8];
        for(int i = 0;i < 8;i++)
        {
            _fontsRead[i] = false;

        }

    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void OnDestroy()
    {
        if(GameDirector._saveData != null)
        {
            GameDirector._saveData.OnDestroyProc();
        }
    }
    /* ローカル処理 */
    void localinit()
    {
        // Each bundle name is appended to this folder path. For example, "scenes/main" is read
        // from the streaming assets folder at WIN/scenes/main.
        _basePath = Application.streamingAssetsPath;
        _basePath += "/WIN/";
        _RWinterface = new BinaryStream();
        _ASB = new List<ASBdata>();
        _ASBName = "options";
    }
    /********************************
    * Load 専用処理 スタートアップ開始部分
    ********************************/
    public void AssetLoad_00_Start()
    {
        if(!_UseAssetBundle)
        {
            return;
        }

        // This has to run before AssetLoad_01_Start, because it creates the bundle list and reader
        // that every later load uses.
        localinit();

        //オーディオをロード
        StartCoroutine("OpenLoad");
    }
    public void AssetLoad_01_Start()
    {
        if (!_UseAssetBundle)
        {
            return;
        }

        //リソースをロードする            
        StartCoroutine("FirstLoad");
    }
    /********************************
    * Load 専用処理 情報取得
    ********************************/
    public bool isOpenReadFinish()
    {
        if (!_UseAssetBundle)
        {
            return true;
        }

        return _1stOK;
    }
    public bool isSecondReadFinish()
    {
        if (!_UseAssetBundle)
        {
            return true;
        }

        return _2ndOK;
    }

    /********************************
    * Unity Asset Load    ファイルに対してアクセスする場合これを使う
    ********************************/
    private IEnumerator LoadASB()
    {
        // This loads the bundle named by _ASBName: it reads the file asynchronously, keeps the
        // bytes and builds an AssetBundle from memory. _ASBName is read again after the waits, so
        // it must not change until _loadWorking clears.
        _loadWorking = true;

        // A name already in the list counts as loaded, and the coroutine ends at once.
        foreach (ASBdata asb in _ASB)
        {
            if(asb._AssetBundleName == _ASBName)
            {
                _loadWorking = false;
                yield break;
            }
        }

        _loadPath = _basePath + _ASBName;

        _RWinterface.SetFileNameDirect(_loadPath);
        _RWinterface.ReadASync();
        yield return null;

        while (_RWinterface.isWorking())
        {
            yield return null;
        }
        ASBdata container = null;

        byte[] _buf;
        int _sz;

        _buf = _RWinterface.GetBuffer();
        _sz = _RWinterface.GetDataSize();
        // A zero size adds no entry. The coroutine then ends with _loadWorking cleared, so the
        // waiting sequence moves on to its next bundle.
        if(_sz > 0)
        {
            container = new ASBdata();
            container._data = _buf;
            container._size = _sz;
            container._AssetBundleName = _ASBName;
            _ASB.Add(container);
        }

        Debug.Log("Load Compleate = " + _ASBName + " : " + _sz + " byte");
        if(container == null)
        {
            _loadWorking = false;
            yield break;
        }
        AssetBundleCreateRequest bundleRequest = AssetBundle.LoadFromMemoryAsync(container._data);
        yield return bundleRequest;

        if (bundleRequest == null)
        {

            Debug.Log("Load Asset Failed = " + _ASBName);
            _loadWorking = false;
            yield break;
        }

        container._asb = bundleRequest.assetBundle;

        Debug.Log("Load Asset Compleate = " + _ASBName);
        _loadWorking = false;

        yield return null;
    }

    private IEnumerator OpenLoad()
    {
        // se00 and bgm00 load one after the other, each waiting for _loadWorking to clear. _1stOK
        // is set only after both, so LoadSE and LoadBGM can find their bundles.
        _packWorking = true;

        LoadAssetBundle("se00");
        while (_loadWorking)
        {
            yield return null;
        }
        LoadAssetBundle("bgm00");
        while (_loadWorking)
        {
            yield return null;
        }

        _1stOK = true;
        _packWorking = false;
    }

    /* パッキングロード */
    private IEnumerator FirstLoad()
    {
        // Same pattern as OpenLoad for the remaining bundles, in a fixed order. The three font
        // bundles load last, and _2ndOK is set only when all of them have finished.
        _packWorking = true;

        LoadAssetBundle("font");
        while (_loadWorking)
        {
            yield return null;
        }

        LoadAssetBundle("common");
        while (_loadWorking)
        {
            yield return null;
        }

        LoadAssetBundle("stagedata");
        while (_loadWorking)
        {
            yield return null;
        }

        //OPTIONS
        LoadAssetBundle("scenes/options");
        while (_loadWorking)
        {
            yield return null;
        }

        //MAIN
        LoadAssetBundle("scenes/title");
        while (_loadWorking)
        {
            yield return null;
        }

        LoadAssetBundle("scenes/main");
        while (_loadWorking)
        {
            yield return null;
        }

        //DEMO
        LoadAssetBundle("scenes/demo");
        while (_loadWorking)
        {
            yield return null;
        }

        //STORY
        LoadAssetBundle("scenes/story");
        while (_loadWorking)
        {
            yield return null;
        }

        //SHOW
        LoadAssetBundle("scenes/show");
        while (_loadWorking)
        {
            yield return null;
        }

        //ENDSCREEN
        LoadAssetBundle("scenes/endscreen");
        while (_loadWorking)
        {
            yield return null;
        }
        LoadAssetBundle("scenes/endstory");
        while (_loadWorking)
        {
            yield return null;
        }
        LoadAssetBundle("scenes/endcredit");
        while (_loadWorking)
        {
            yield return null;
        }

        LoadAssetBundle("scenes/map");
        while (_loadWorking)
        {
            yield return null;
        }

        //FONTロード
        LoadFont(0);
        while (_loadWorking)
        {
            yield return null;
        }
        LoadFont(1);
        while (_loadWorking)
        {
            yield return null;
        }
        LoadFont(2);
        while (_loadWorking)
        {
            yield return null;
        }
        _2ndOK = true;
        _packWorking = false;
    }
    /********************************
    * Asset Load
    ********************************/
    private void LoadAssetBundle(string z_name)
    {
        // The coroutine is started by name and takes no argument, so the bundle name travels
        // through _ASBName. The flag is raised before the start and cleared by LoadASB when the
        // bundle is ready, skipped or empty.
        _ASBName = z_name;
        _loadWorking = true;
        StartCoroutine("LoadASB");
    }

    /*=============================================
     = シーン読み込み
     =============================================*/
    public void LoadSceneOption()
    {
        if (!_UseAssetBundle)
        {
            // Options open additively on top of the current scene, while every other scene loader
            // below uses LoadSceneMode.Single.
            SceneManager.LoadScene("LilyOption", LoadSceneMode.Additive);
        }
        else
        {
            // The scene is taken as entry 0 of the bundle's scene paths, and that path is passed
            // to LoadScene.
            AssetBundle asb = GetASB("scenes/options");
            SceneManager.LoadScene(GetASBSceneName(asb, 0), LoadSceneMode.Additive);
        }
    }
    public void LoadSceneMain()
    {
        if (!_UseAssetBundle)
        {
            SceneManager.LoadScene("LilyMain", LoadSceneMode.Single);
        }
        else
        {
            AssetBundle asb = GetASB("scenes/main");
            SceneManager.LoadScene(GetASBSceneName(asb, 0), LoadSceneMode.Single);
        }
    }
    public void LoadSceneTitleIn()
    {
        if (!_UseAssetBundle)
        {
            SceneManager.LoadScene("LilyTitleIn", LoadSceneMode.Single);
        }
        else
        {
            AssetBundle asb = GetASB("scenes/titleIn");
            SceneManager.LoadScene(GetASBSceneName(asb, 0), LoadSceneMode.Single);
        }
    }
    public void LoadSceneTitle()
    {
        if (!_UseAssetBundle)
        {
            SceneManager.LoadScene("LilyTitle", LoadSceneMode.Single);
        }
        else
        {
            AssetBundle asb = GetASB("scenes/title");
            SceneManager.LoadScene(GetASBSceneName(asb, 0), LoadSceneMode.Single);
        }
    }

    public void LoadSceneGMap()
    {
        if (!_UseAssetBundle)
        {
            SceneManager.LoadScene("LilyMap", LoadSceneMode.Single);
        }
        else
        {
            AssetBundle asb = GetASB("scenes/map");
            SceneManager.LoadScene(GetASBSceneName(asb, 0), LoadSceneMode.Single);
        }
    }
    public void LoadSceneStory()
    {
        if (!_UseAssetBundle)
        {
            SceneManager.LoadScene("LilyStory", LoadSceneMode.Single);
        }
        else
        {
            AssetBundle asb = GetASB("scenes/story");
            SceneManager.LoadScene(GetASBSceneName(asb, 0), LoadSceneMode.Single);
        }
    }

    public void LoadSceneStartDemo()
    {
        if (!_UseAssetBundle)
        {
            SceneManager.LoadScene("LilyDemo00", LoadSceneMode.Single);
        }
        else
        {
            AssetBundle asb = GetASB("scenes/demo");
            SceneManager.LoadScene(GetASBSceneName(asb, 0), LoadSceneMode.Single);
        }
    }
    public void LoadSceneShow()
    {
        if (!_UseAssetBundle)
        {
            SceneManager.LoadScene("LilyShow", LoadSceneMode.Single);
        }
        else
        {
            AssetBundle asb = GetASB("scenes/show");
            SceneManager.LoadScene(GetASBSceneName(asb, 0), LoadSceneMode.Single);
        }
    }
    public void LoadSceneEndStory()
    {
        if (!_UseAssetBundle)
        {
            SceneManager.LoadScene("LilyEndStory", LoadSceneMode.Single);
        }
        else
        {
            AssetBundle asb = GetASB("scenes/endstory");
            SceneManager.LoadScene(GetASBSceneName(asb, 0), LoadSceneMode.Single);
        }
    }
    public void LoadSceneEndScreen()
    {
        if (!_UseAssetBundle)
        {
            SceneManager.LoadScene("LilyEnd00", LoadSceneMode.Single);
        }
        else
        {
            AssetBundle asb = GetASB("scenes/endscreen");
            SceneManager.LoadScene(GetASBSceneName(asb, 0), LoadSceneMode.Single);
        }
    }
    public void LoadSceneEndCredit()
    {
        if (!_UseAssetBundle)
        {
            SceneManager.LoadScene("LilyEndCredit", LoadSceneMode.Single);
        }
        else
        {
            AssetBundle asb = GetASB("scenes/endcredit");
            SceneManager.LoadScene(GetASBSceneName(asb, 0), LoadSceneMode.Single);
        }
    }

    /*=============================================
     = AssetBundleサポート
     =============================================*/
    private AssetBundle GetASB(string z_name)
    {
        // A linear search by name. It returns null when the name was never loaded or its file read
        // was empty.
        foreach (ASBdata bundle in _ASB)
        {
            if (bundle._AssetBundleName == z_name)
            {
                return bundle._asb;
            }
        }
        return null;
    }
    private string GetASBSceneName(AssetBundle z_ab, int z_index)
    {
        string[] buf = z_ab.GetAllScenePaths();
        return buf[z_index];
    }

    public bool isLoadFinish()
    {
        // Reports only that no sequencing coroutine is running, so it is also true before any load
        // has started.
        return !_packWorking;
    }
    public bool isLocalAssetLoadFinish()
    {
        return !_loadWorking;
    }
    

    /********************************
    * Load 専用処理
    ********************************/
    public AudioClip[] LoadBGM()
    {
        // Every asset in bgm00 is cast to AudioClip, so the bundle must hold only audio clips. The
        // order is whatever LoadAllAssets returns.
        Object[] buf = GetASB("bgm00").LoadAllAssets();
        int max = buf.Length;
        AudioClip[] result = new AudioClip[max];
        for (int i = 0; i < max; i++)
        {
            result[i] = (AudioClip)buf[i];
        }
        return result;
    }
    public AudioClip[] LoadSE()
    {
        Object[] buf = GetASB("se00").LoadAllAssets();
        int max = buf.Length;
        AudioClip[] result = new AudioClip[max];
        for (int i = 0; i < max; i++)
        {
            result[i] = (AudioClip)buf[i];
        }
        return result;
    }
    public string GetStageData(string z_name)
    {
        // Returns the named stagedata asset as a string, which for a TextAsset is its text
        // content.
        Object asst = GetASB("stagedata").LoadAsset(z_name);
        Debug.Log("==> Load stage Name = " + z_name);
        return asst.ToString();
    }
    /* フォントロード */
    private int GetFontID(string z_name)
    {
        int no = 0;
        foreach (string _fname in _FONTName)
        {
            if (_fname == z_name)
            {
                return no;
            }
            no++;
        }
        return -1;
    }

    public bool LoadFont(string z_name)
    {
        // Returns true only when the bundle is already in the list. Otherwise it starts the load,
        // marks the font as requested and returns false.
        if(GetASB(z_name) != null)
        {
            return true;
        }
        LoadAssetBundle(z_name);

        // Only names in _FONTName are valid here. Any other name gives -1, and indexing _fontsRead
        // with -1 throws.
        int callId = GetFontID(z_name);
        _fontsRead[callId] = true;
        return false;
    }
    public bool LoadFont(int z_callId)
    {
        string fname = _FONTName[z_callId];
        return LoadFont(fname);
    }

    /// <summary>
    /// Language codes 2, 3 and 4 map to font indices 0, 1 and 2, so code 3 checks fontcht, and
    /// other codes return true. For the three font languages it returns whether the load was
    /// requested, not whether it finished.
    /// </summary>
    public bool isLoadingFont(int z_language)
    {
        if (!_UseAssetBundle)
        {
            return true;
        }
        if (z_language == 2
          || z_language == 3
          || z_language == 4)
        {
            int no = z_language - 2;
            return _fontsRead[no];
        }

        return true;
    }
}
