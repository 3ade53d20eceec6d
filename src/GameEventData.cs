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
    // _trigerType: GameEventManager handles it by GameDirector.trigerID. CHARGE only keeps the
    // event closed until its trigger reports done.
    public static class TRIGER { public static class TYPE {
        public const int ACTION_LOCK = (int)GameDirector.trigerID.NONE, SP_KARI = (int)GameDirector.trigerID.ITEM,
            SP_MIST = (int)GameDirector.trigerID.INOUT, NON_ACTION = (int)GameDirector.trigerID.CAMERASHAKE, CHARGE = 4; } }
    // _face indexes UIeventControler._faceImage; 0 hides the face.
    public static class FACE { public static class ID { public const int FACE_NULL = 0, FACE_RI_00 = 1; } }
    // _windowLayout: 0 centres the talk window, any other value lowers it.
    public static class WINDOW { public static class LAYOUT { public const int LEFT0 = 0, LEFT4 = 4; } }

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
