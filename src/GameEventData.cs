using UnityEngine;


//---ゲームイベントデータ-------------------------------------------
public class GameEventData
{
    public struct DATA_ST {
        public int _id;
        public int _segment;
        public int _face;
        public int _triger;
        public int _trigerType;
        public int _windowLayout;
        public int _textID;
        public int _eventID;
        public string _text;
    };

    public GameDirector _director;   //自分が所属しているゲームディレクター

    protected bool _trigerIgnore;         //タクティカルマップ繰り返しトリガー防止


    public GameEventManager _parent;        //イベントマネージャー
    protected Vector3 _cameraStock;         //カメラ位置ストック



    //--- ゼロクリア ---
    public virtual DATA_ST GetData(int z_id, int z_segment)
    {
        // Default returns a zeroed struct with _text null, so callers must check for null text.
        return new DATA_ST();
    }

    //--- トリガーが動作するか？ ---
    public virtual bool ActionTrigerActive(int z_id)
    {
        // Base never fires any trigger; subclasses override per id.
        return false;
    }

    //--- 繰り返しトリガー防止処理浸透 ---
    public virtual bool isTrigerIgnoreProc()
    {
        // Base version only reports the flag; nothing here ever sets it true, so without an
        // override it stays false until a subclass raises it.
        return _trigerIgnore;
    }
    public void TrigerIgnoreReset()
    {
        _trigerIgnore = false;
    }
}
