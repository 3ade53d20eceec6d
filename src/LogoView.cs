/*
 * Shows the logo splash. On first entry it sets up input bindings and default save data, warms up
 * the shader variants, then runs a timed fade sequence before loading _nextSceneName. Update
 * starts asset stage 00, waits 3 s, fades in over 1.5 s, holds 2 s and fades out over 1.5 s. It
 * then waits for AssetBundleMN's open-read to finish, so the logo lasts at least about 8 s.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LogoView : MonoBehaviour
{
    [DllImport("user32.dll")]
    public static extern bool SetCursorPos(int x, int y);

    public string _nextSceneName;
    public FadeScreen _fade;
    public ShaderVariantCollection _val;

    private int _state;
    float _time;

    void Awake()
    {
        APMController._SystemMessageLock = true;
        // Runs only while GameDirector._saveData is null. The language is set to 1 before the
        // defaults are built from it, together with the stored resolution, the full-screen flag
        // and the values 200, 200.
        if (GameDirector._saveData == null)
        {
            InputEX.BindInit();
            GameDirector._language = 1;
            GameDirector._saveData = new SaveManager();
            GameDirector._saveData.SetDefaultOptions(GameDirector._language, GameDirector._resolutions, GameDirector._fullScreen, 200, 200);
            GameDirector._saveData.SetUp();
        }
        // The warm-up happens once, and the collection is kept in GameDirector._Shader so later
        // visits skip it.
        if(GameDirector._Shader==null)
        {
            GameDirector._Shader = _val;
            GameDirector._Shader.WarmUp();
        }
    }

    private void Start()
    {
        // カーソルをリセット
        SetCursorPos(1, 1);
        // Hides the cursor just after SetCursorPos, a Windows user32 call, has moved it to screen
        // point (1, 1).
        Cursor.visible = false;
    }

    // Update is called once per frame
    void Update()
    {
        _time += Time.deltaTime;
        switch (_state)
        {
            case 0:
                SingletonMonoBehaviour<AssetBundleMN>.Instance.AssetLoad_00_Start();
                _time = 0;
                _state++;
                break;

            case 1:
                if(_time>=3.0f)
                {
                    _time = 0;
                    _state++;
                }
                break;

            case 2:
                _fade.FedeIn(1.5f);
                _state++;
                break;

            case 3:
                if (_fade.isFadeWork() == false)
                {
                    _time = 0;
                    _state++;
                }
                break;

            case 4:
                if (_time >= 2.0f)
                {
                    _fade.FedeOut(1.5f);
                    _time = 0;
                    _state++;
                }
                break;

            case 5:
                if (_fade.isFadeWork() == false)
                {
                    _time = 0;
                    _state++;
                }
                break;

            case 6:
                // 読み込み終わるまで待つ
                if (SingletonMonoBehaviour<AssetBundleMN>.Instance.isOpenReadFinish())
                {
                    _state++;
                }
                break;

            case 7:
                // The state moves to 8, which has no case, so the load is requested only once.
                SceneManager.LoadScene(_nextSceneName);
                _state++;
                break;
        }
    }
}
