/*
 * Lets horizontal input cycle a stage index with wrap-around, reports each change to the
 * GameDirector found by name, and shows the index as chapter-stage text. The range is the
 * director's stage maximum, or the reached maximum while the title continue-wait state is active.
 */
using UnityEngine;
using TMPro;

public class StageSelect : MonoBehaviour
{
    private GameDirector _director;

    public TextMeshProUGUI _text; //表示用テキスト

    private int _stageID;
    private int _stageMax;
    /// <summary>
    /// Last frame's floored axis; a step fires only when the value changes, so a held direction
    /// steps once.
    /// </summary>
    private float _inputBool;

    // Start is called before the first frame update
    void Start()
    {
        var Director = GameObject.Find("Director");
        if (Director)
        {
            this._director = Director.GetComponent<GameDirector>();
        }

        this._stageID = _director.GetStageNo();
        this._stageMax = _director.GetStageMax();

    }

    // Update is called once per frame
    void Update()
    {
        int w_stageMax = _stageMax;
        if (_director.isState(GameDirector.GAME_ST.TITLE_PROC_CONTINUE_WAIT))
        {
            w_stageMax = _director.GetReachingStageMax(); //チャプタメニューの場合は別枠
        }

        if (w_stageMax == 0) w_stageMax = 1; //まだ未チェックになってない部分がある場合

        float w_Inv = InputEX.GetAxisRaw("Horizontal");
        w_Inv = Mathf.Floor(w_Inv); // -1 / 0 / 1

        if (w_Inv < 0 && w_Inv != _inputBool) //左入力
        {
            // Adding max - 1 and taking the remainder steps back without going negative: with max
            // 5, index 0 becomes 4.
            _stageID += w_stageMax - 1; //reverse
            _stageID %= w_stageMax; //ループ処理
            _director.SetStageNoResv(_stageID);
        }
        else if (w_Inv > 0 && w_Inv != _inputBool) //右入力
        {
            _stageID += 1;
            _stageID %= w_stageMax; //ループ処理
            _director.SetStageNoResv(_stageID);
        }

        // Eight stages per chapter: index 10 shows as 2-3.
        int w_Chapter = _stageID / 8 + 1;
        int w_StageNo = _stageID % 8 + 1;
        string w_outText = w_Chapter.ToString() + "-" + w_StageNo.ToString();
        _text.text = w_outText;

        _inputBool = w_Inv;
    }

    public void SetSelectableMax() //セレクト可能地点を再選択地点にして離れる
    {
        _stageID = _director.GetReachingStageMax() - 1;//0開始になるのでマイナス
        _director.SetStageNoResv(_stageID);
    }
}
