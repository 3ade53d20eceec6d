/*
 * Runs talk events that are set off by position. SetEvent registers an event ID at a point, and
 * isEventCheck starts the first unplayed one within reach of a given position. After that, proc is
 * polled each frame to step through the event's text segments until it returns false. Segment data
 * and trigger actions come from the GameEventData00 buffer built in dataInit, which must run first
 * because it also creates the event list and flag arrays. While a stored trigger's action reports
 * active, new events are held back. Played flags and a player snapshot can be saved, so Restart
 * can put both back.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

public class GameEventManager : MonoBehaviour
{
    public Image _faceImage;
    public Sprite[] _face;

    public GameObject _eventsLayer;
    public GameObject[] _eventsObjects;
    public GameObject[] _eventsObjectsW;

    private GameObject _eventObject;
    /// <summary>
    /// A value of -1 means no event object is shown, so the next EventObject call with a valid ID
    /// creates one.
    /// </summary>
    private int _eventObjectID = -1;

    private int _workID = -1;

    private int _trigerID = -1;

    private struct EV_DATA
    {
        public int _id;
        public Vector2 _pos;
    }


    private List<EV_DATA> _evData;
    /// <summary>
    /// Indexed by event ID and set true as soon as an event starts, so GetEventID never offers it
    /// again unless EvFlagRestore puts back an older copy.
    /// </summary>
    private bool[] _evCheck;
    /// <summary>
    /// Copy taken by EvFlagBackUp and written back by Restart through EvFlagRestore; ResetData
    /// leaves it untouched.
    /// </summary>
    private bool[] _evCheckBackUp;

    private int _workSegment;

    /// <summary>
    /// When set, isEventCheck resumes the current event, and proc lets one trigger segment through
    /// instead of ending the event on it; proc clears it again after that segment.
    /// </summary>
    private bool _trigerIgnore;

    private GameEventData _evDataBuff;

    /// <summary>
    /// Step of proc: 0 shows the current segment, 1 waits for input, 10 waits for the camera, and
    /// 100 means the event has ended.
    /// </summary>
    private int _seq;


    private int _direction = 1;
    private Vector2 _restartPos;
    private int _suckCount;
    private int _bloodCount;
    private int _trigerType;

    private float _inputWait;
    private bool _WaitTimeReset;

    void Awake()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Must run before every other method, since ResetData and the event checks use the list and
    /// arrays created here.
    /// </summary>
    public void dataInit()
    {
        _evData = new List<EV_DATA>();
        _evCheck = new bool[(int)GameDirector.eventID.MAX];
        _evCheckBackUp = new bool[(int)GameDirector.eventID.MAX];

        _evDataBuff = new GameEventData00();

        _evDataBuff._director = GetComponent<GameDirector>();
        _evDataBuff._parent = this;

        ResetData();
    }

    /// <summary>
    /// Returns true while the event is still running. z_submit is this frame's confirm input, and
    /// it only counts once the input wait has run out.
    /// </summary>
    public bool proc(bool z_submit)
    {
        switch (_seq)
        {
            case 0:
                UIeventControler _UICon = GetComponent<GameDirector>()._UI_set.GetComponent<UIeventControler>();
                GameEventData.DATA_ST _evNowDat = _evDataBuff.GetData(_workID, _workSegment);
                // Keeps, swaps or removes (for ID -1) the event object for this segment before the
                // talk window is set up.
                EventObject(_evNowDat._eventID);

                // 監視カメラ用トリガーなら、会話ウィンドウを強制オフ
                if (_evNowDat._triger > 0 && _evNowDat._trigerType == (int)GameDirector.trigerID.CAMERASHAKE)
                {
                    _UICon._talk.SetActive(false);
                    _trigerID = _evNowDat._triger;
                    ActiveTriger();
                    _trigerID = -1;
                    // The camera trigger fires once and is not kept; step 10 then polls the camera
                    // and moves to the next segment when its automatic work stops.
                    _seq = 10;
                    return true;
                }

                // イベント終了処理
                if (_evNowDat._id == 100 || (_evNowDat._triger > 0 &&
                    !_trigerIgnore &&
                     _evNowDat._trigerType != (int)GameDirector.trigerID.NONE))
                {
                    // A trigger on the ending segment stays in _trigerID after the event ends, so
                    // isEventCheck's isTrigerWait keeps polling its action; isInTriger reads the
                    // stored _trigerType.
                    _trigerID = -1;
                    _trigerType = 0;
                    _seq = 100;
                    // トリガンを解除前に記憶してイベント終了後の処理にて、トリガンの起動を アクションコードに書いた場合	
                    if (_evNowDat._triger > 0)
                    {
                        _trigerID = _evNowDat._triger;
                        _trigerType = _evNowDat._trigerType;
                    }

                    Debug.Log("end event ");
                    EventObjectDestroy();
                    _UICon._talk.SetActive(false);

                    return true;
                }

                // Cleared once a segment gets past the end check, so the next trigger segment ends
                // the event again.
                _trigerIgnore = false;					// トリガー無視フラグオフ

                // 自動起動トリガーなら再生してから
                if (_evNowDat._triger > 0 && _evNowDat._trigerType == (int)GameDirector.trigerID.NONE)
                {
                    // An auto-start trigger fires once right away and is not kept for polling, and
                    // the same segment's text is still shown.
                    _trigerID = _evNowDat._triger;
                    ActiveTriger();
                    _trigerID = -1;

                }

                _UICon._talk.SetActive(true);
                _faceImage.overrideSprite = _face[GameDirector._playerBodyType];

                // 会話ウィンドウのレイアウトを変更
                Vector3 _posBuff = _UICon._talk.transform.localPosition;
                // Layout 0 puts the window at local y 0, and any other value puts it at -120.
                if (_evNowDat._windowLayout == 0) _posBuff.y = 0.0f;
                else _posBuff.y = -120.0f;
                _UICon._talk.transform.localPosition = _posBuff;

                // 立ち絵
                if (_evNowDat._face > 0)
                {
                    _UICon._face.enabled = true;
                    // A face index of 0 means no portrait, so index 0 of _faceImage is never
                    // shown.
                    _UICon._face.sprite = _UICon._faceImage[_evNowDat._face];
                }
                else
                {
                    _UICon._face.enabled = false;
                }

                // テキスト
                _UICon.SetText(_evNowDat._text, GameDirector._language);

                _inputWait = 0.0f;
                // The first segment of an event blocks input for 0.3 seconds and later segments
                // for 0.1 seconds.
                if (_evNowDat._segment == 0)
                {
                    _inputWait = 0.3f;
                }
                else
                {
                    _inputWait = 0.1f;
                }
                ++_seq;
                return true;

            case 1:
                if (_inputWait > 0.0f)
                {
                    // Counts down by frame time. For example, 0.3 seconds at 60 frames per second
                    // takes about 18 calls.
                    _inputWait -= Time.deltaTime;
                    return true;
                }
                _inputWait = 0.0f;

                if (z_submit)
                {
                    // Advancing sets the one-shot flag read by WaitTimeReset, and step 0 then
                    // draws the next segment.
                    _WaitTimeReset = true;
                    _seq = 0;
                    ++_workSegment;
                }
                return true;

            case 10:        // 監視カメラ用トリガーが終わるまで待つ
                if (!GetComponent<GameDirector>()._MainCamera.GetComponent<GameCamera>().isAutoCameraWork())
                {
                    _WaitTimeReset = true;
                    _seq = 0;
                    ++_workSegment;
                }
                return true;

            case 100:
                // Returns false on every call until isEventCheck or the ignore path sets _seq back
                // to 0.
                _WaitTimeReset = false;
                return false;
        }


        return false;
    }

    /// <summary>
    /// One-shot read: it reports true once after each segment advance, then false until the next
    /// advance.
    /// </summary>
    public bool WaitTimeReset()
    {
        if (_WaitTimeReset)
        {
            _WaitTimeReset = false;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Clears registered events and played flags and drops the current event, but leaves the backup
    /// flags as they were.
    /// </summary>
    public void ResetData()
    {
        _evData.Clear();

        for (int i = 0; i < (int)GameDirector.eventID.MAX;++i){
			_evCheck[i]=false;
		}
		_workID=-1;
    }

    /// <summary>
    /// Returns the ID of an event to play, or -1. A pending trigger is checked first, then the
    /// ignore path, then a position search.
    /// </summary>
    public int isEventCheck(Vector2 z_pos)
    {
        // 再生中のトリガがあるなら、一時停止
        if (isTrigerWait())
        {
            // No event starts while the stored trigger's action still reports active.
            return -1;
        }

        // トリガー無視しなければならない場合は、トリガ無しのイベントへ移行
        if (_trigerIgnore)
        {
            // Resumes the current event at its current segment: _workSegment is unchanged, so proc
            // redraws the same trigger segment and lets it through.
            _seq = 0;
            return _workID;
        }

        // 再生中のイベントが終了して、新たにイベントが発生するか
        int _id = GetEventID(z_pos);
        if (_id != -1)
        {
            Debug.Log("Event call " + _id);
            // The event is marked played before it plays, so standing in range does not start it
            // again.
            _evCheck[_id] = true;
            _workID = _id;
            _workSegment = 0;
            _trigerID = -1;
            _seq = 0;

            GameEventData.DATA_ST _evNowDat = _evDataBuff.GetData(_workID, _workSegment);

            // 新たに発生したイベントにトリガがあるなら、起動
            if (_evNowDat._triger > 0)
            {
                _trigerID = _evNowDat._triger;

                // An ITEM trigger fires at once and -1 is returned, even though _workID,
                // _workSegment and _seq are already set for the new event.
                if (_evNowDat._trigerType == (int)GameDirector.trigerID.ITEM)
                {
                    ActiveTriger();
                    _trigerID = -1;
                    return -1;
                }
            }
        }

        return _id;
    }

    /// <summary>
    /// Takes the first event in registration order that is unplayed and no more than 0.6 units
    /// away. For example, from (1,1), an event at (1.5,1.3) is about 0.583 away and matches.
    /// </summary>
    private int GetEventID(Vector2 z_pos)
    {
        foreach (EV_DATA _ev in _evData)
        {
            int _id = _ev._id;
            if (!_evCheck[_id])
            {
                float _dis = Vector2.Distance(z_pos, _ev._pos);
                if (_dis <= 0.6f)
                {
                    return _id;
                }
            }
        }

        return -1;
    }

    public void SetEvent(int z_id, float z_x, float z_y)
    {
        _evData.Add(new EV_DATA { _id = z_id, _pos = new Vector2(z_x, z_y) });
    }

    /// <summary>
    /// When the action stops, either the ignore flag is set and _trigerID is kept, or the trigger
    /// is cleared; both cases return false.
    /// </summary>
    private bool isTrigerWait()
    {
        if (_trigerID == -1) return false;

        if (!ActiveTriger())
        {
            if (_evDataBuff.isTrigerIgnoreProc())
            {
                _evDataBuff.TrigerIgnoreReset();
                _trigerIgnore = true;
            }
            else
            {
                _trigerID = -1;
            }
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns false when no trigger is stored, without calling into the event data.
    /// </summary>
    private bool ActiveTriger()
    {
        if (_trigerID != -1)
        {
            return _evDataBuff.ActionTrigerActive(_trigerID);
        }

        return false;
    }

    public void EvFlagBackUp()
    {
        for (int i = 0; i < (int)GameDirector.eventID.MAX; ++i)
        {
            _evCheckBackUp[i] = _evCheck[i];
        }
    }

    public void EvFlagRestore()
    {
        for (int i = 0; i < (int)GameDirector.eventID.MAX; ++i)
        {
            _evCheck[i] = _evCheckBackUp[i];
        }
    }

    // スタート地点を会話イベント等でサスペンド
    public void UpdateRestartPos()
    {
        GameDirector _GameDir = GetComponent<GameDirector>();

        Vector3 _posBuff = _GameDir._player.transform.position;
        _restartPos.x = _posBuff.x;
        // x is kept exact while y is rounded to the nearest whole unit; for example, 2.4 becomes
        // 2.
        _restartPos.y = Mathf.Round(_posBuff.y);

        _suckCount = _GameDir._player.GetComponent<Player>()._suckCount;
        _bloodCount = _GameDir._player.GetComponent<Player>().getBloodCount();
        _direction = _GameDir._player.GetComponent<Player>().GetDirection();
    }

    // スタート地点を会話イベント等の起点に初期化
    public void Restart()
    {
        GameDirector _GameDir = GetComponent<GameDirector>();

        Vector3 _posBuff = _GameDir._player.transform.position;
        _posBuff.x = _restartPos.x;
        _posBuff.y = _restartPos.y;
        _GameDir._player.transform.position = _posBuff;

        _GameDir._player.GetComponent<Player>().directionUpDate(_direction);
        _GameDir._player.GetComponent<Player>().TutrialRestart();

        // Played flags roll back to the last EvFlagBackUp copy, so events first reached after that
        // backup can play again.
        EvFlagRestore();
        _GameDir._player.GetComponent<Player>().ActionLockRestore();
        _GameDir._player.GetComponent<Player>().StateRefresh();

        _GameDir._player.GetComponent<Player>()._suckCount = _suckCount;
        _GameDir._player.GetComponent<Player>().setBloodCount(_bloodCount);
        // セグメントは0にリスタート
        _trigerID = -1;
        // With the event and trigger cleared, the next isEventCheck starts from a position search.
        _workID = -1;
        _workSegment = 0;
    }

    public bool isInTriger()
    {
        // True only while a trigger is stored whose type is INOUT; proc sets _trigerType only when
        // an event ends.
        if (_trigerID >= 0 && _trigerType == (int)GameDirector.trigerID.INOUT) return true;

        return false;
    }

    /// <summary>
    /// If the same ID is already shown, it is kept. Otherwise the old object is destroyed and the
    /// prefab at index z_id of _eventsObjectsW is created under _eventsLayer, with zero local
    /// position and unit scale.
    /// </summary>
    public void EventObject(int z_id)
    {
        if (_eventObject != null)
        {
            if (z_id == -1 || _eventObjectID != z_id)
            {
                EventObjectDestroy();
            }
        }
        // イベントが無いなら終了
        if (z_id == -1) return;

        // 違うIDなら前のを破棄して追加
        if (z_id != _eventObjectID)
        {
            GameObject _ob = Instantiate(_eventsObjectsW[z_id]);
            _ob.transform.SetParent(_eventsLayer.transform);
            Vector3 _posBuff = _ob.transform.localPosition;
            _posBuff.x = 0; _posBuff.y = 0; _posBuff.z = 0;
            _ob.transform.localPosition = _posBuff;
            Vector3 _scalBuff = _ob.transform.localScale;
            _scalBuff.x = 1.0f; _scalBuff.y = 1.0f; _scalBuff.z = 1.0f;
            _ob.transform.localScale = _scalBuff;

            _eventObject = _ob;
            _eventObjectID = z_id;
        }
    }

    /// <summary>
    /// Resets the ID to -1, so the next EventObject call creates a fresh object even for the same
    /// ID.
    /// </summary>
    public void EventObjectDestroy()
    {
        if (_eventObject != null)
        {
            Destroy(_eventObject);
            _eventObject = null;
            _eventObjectID = -1;
        }
    }
}
