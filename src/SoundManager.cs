using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent BGM/SE player. Clips come from the bgm00/se00 bundles once AssetBundleMN has read
/// them (or from the inspector arrays when bundles are off); BGM is picked by id, SE by clip name.
/// </summary>
public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
    public static SoundVolume volume = new SoundVolume();

    const int SE_CH_MAX = 4;

    // ID順（クリップ名順）
    public AudioClip[] _bgm;
    public AudioClip[] _se;

    private Dictionary<string, AudioClip> _seTable;
    private List<string> _seFrame = new List<string>();
    private AudioSource _bgmSource;
    private AudioSource[] _seSource;
    private bool _clipLoaded;
    private bool _bgmMute;
    private float _fadeRate = 1.0f;
    private float _fadeSpeed;

    void Awake()
    {
        // A second copy brought in by a scene removes itself, so one player keeps the BGM going.
        if (this != SingletonMonoBehaviour<SoundManager>.Instance)
        {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
        _bgmSource = gameObject.AddComponent<AudioSource>();
        _bgmSource.playOnAwake = false;
        _seSource = new AudioSource[SE_CH_MAX];
        for (int i = 0; i < SE_CH_MAX; i++)
        {
            _seSource[i] = gameObject.AddComponent<AudioSource>();
            _seSource[i].playOnAwake = false;
        }
    }

    // 音量は毎フレーム反映
    void Update()
    {
        if (_bgmSource == null)
        {
            return;
        }
        _seFrame.Clear();
        if (_fadeSpeed > 0)
        {
            _fadeRate -= _fadeSpeed * Time.deltaTime;
            if (_fadeRate <= 0)
            {
                _bgmSource.Stop();
                _fadeSpeed = 0;
            }
        }
        _bgmSource.volume = volume.bgm * Mathf.Clamp01(_fadeRate);
        _bgmSource.mute = _bgmMute || volume.mute;
        foreach (AudioSource s in _seSource)
        {
            s.volume = volume.se;
        }
    }

    /// <summary>
    /// Reads the clips once, the first time a sound is asked for after the audio bundles are in.
    /// </summary>
    void ClipLoad()
    {
        if (_clipLoaded)
        {
            return;
        }
        AssetBundleMN asb = SingletonMonoBehaviour<AssetBundleMN>.Instance;
        if (asb._UseAssetBundle)
        {
            if (!asb.isOpenReadFinish())
            {
                return;
            }
            _clipLoaded = true;
            _bgm = asb.LoadBGM();
            _se = asb.LoadSE();
            // LoadAllAssets の順は不定なので名前順をID順とする
            System.Array.Sort(_bgm, (a, b) => string.CompareOrdinal(a.name, b.name));
        }
        _clipLoaded = true;
        _seTable = new Dictionary<string, AudioClip>();
        if (_se != null)
        {
            foreach (AudioClip c in _se)
            {
                _seTable[c.name] = c;
            }
        }
    }

    /// <summary>
    /// Unknown or empty names are ignored, as is a clip already started this frame or while muted.
    /// </summary>
    public void PlaySe(string z_name, int z_ch = 0)
    {
        if (volume.mute || _seFrame.Contains(z_name))
        {
            return;
        }
        SePlay(z_name, z_ch);
    }

    // ミュート・同フレーム重複を無視して鳴らす（Aime 用）
    public void PlaySeForce(string z_name)
    {
        SePlay(z_name, 0);
    }

    void SePlay(string z_name, int z_ch)
    {
        ClipLoad();
        AudioClip clip;
        if (_seTable == null || string.IsNullOrEmpty(z_name) || !_seTable.TryGetValue(z_name, out clip))
        {
            return;
        }
        _seFrame.Add(z_name);
        _seSource[z_ch].volume = volume.se;
        _seSource[z_ch].PlayOneShot(clip);
    }

    public void PlayBgm(int z_id, bool z_loop, float z_startTime = 0)
    {
        ClipLoad();
        if (_bgm == null || z_id < 0 || z_id >= _bgm.Length)
        {
            return;
        }
        _fadeSpeed = 0;
        _fadeRate = 1.0f;
        _bgmSource.clip = _bgm[z_id];
        _bgmSource.loop = z_loop;
        _bgmSource.Play();
        _bgmSource.time = z_startTime;
    }

    /// <summary>
    /// 0 stops at once; otherwise the volume falls to 0 over z_fadeSec and the BGM then stops.
    /// </summary>
    public void StopBgm(float z_fadeSec = 0)
    {
        if (z_fadeSec <= 0)
        {
            _bgmSource.Stop();
            _fadeSpeed = 0;
            return;
        }
        _fadeSpeed = _fadeRate / z_fadeSec;
    }

    // フェード中も再生中扱い
    public bool isBGMplaying()
    {
        return _bgmSource.isPlaying;
    }

    public float GetBGMTimer()
    {
        return _bgmSource.time;
    }

    public void BGM_Mute(bool z_mute)
    {
        _bgmMute = z_mute;
    }
}
