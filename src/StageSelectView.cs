/*
 * Builds a list of stage IDs reachable at the current difficulty, lets left and right input step
 * through it with wrap-around, and shows the selected ID as chapter-stage text with the director's
 * stage name. Awake finds the GameDirector named "Director" and builds the list. Update reads
 * input, reports each new selection to the director with a select sound, refreshes the view and,
 * when APM is enabled, counts down an exit timer that isAPMTimerExit reports. SetSelectableMax
 * jumps to the furthest reachable stage, rebuilds the list and restarts the timer.
 */
using UnityEngine;
using TMPro;

public class StageSelectView : MonoBehaviour
{
    private GameDirector _director;

    public TextMeshProUGUI _place; //表示用テキスト
    public TextMeshProUGUI _text; //表示用テキスト
    public TextMeshProUGUI _WaitTimer; //表示用タイマ

    private int _stageID;
    private int _stageOrder;
    private int _stageMax;
    /// <summary>
    /// Last frame's direction (-1, 0 or 1); a step fires only when it changes, so holding a
    /// direction moves once.
    /// </summary>
    private float _inputBool;
    /// <summary>
    /// Reachable stage IDs in display order; slots past the reachable count hold -1.
    /// </summary>
    private int []_stageIDList;
    private const float _ExitTimerTarget = 30.0f;
    /// <summary>
    /// Counts down only while APM is enabled and stops at 0, where isAPMTimerExit turns true.
    /// </summary>
    private float _ExitTimer = 30.0f;

    public void Awake()
    {
        this.OnEnableProc();
    }

    private void OnEnableProc()
    {
        var Director = GameObject.Find("Director");
        if (Director)
        {
            this._director = Director.GetComponent<GameDirector>();
        }

        this._stageID = _director.GetStageNo();
        // The next step reads the stage ID back from _stageIDList at the stepped order.
        this._stageOrder = this._stageID;   //表示順は現在のステージ地点
        this._stageMax = _director.GetStageMax();

        // Sized to every stage so makeStageList can touch each slot; _stageMax is then replaced by
        // the reachable count.
        this._stageIDList = new int[this._director.GetAllStageMax()];
        _stageMax = this.makeStageList(); 
        this.ViewUpDate();
        Debug.Log("** StageSelect Awake In order = " + this._stageOrder + " / " + this._stageMax);
    }
    private void Update()
    {
        int w_stageMax = _stageMax;
        // With no reachable stage the modulus uses 1 and the ID is forced to 0, so the remainder
        // never divides by zero.
        if(w_stageMax == 0)
        {
            w_stageMax = 1;
            this._stageID = 0;
        }

        /*      user input     */
        float w_Inv = InputEX.GetAxisRaw("Horizontal");
        // The floored axis is overwritten right after: direction comes only from isDirLeft and
        // isDirRight, left taking priority.
        w_Inv = Mathf.Floor(w_Inv);
        if (InputEX.isDirLeft(ToolKit2023.Const.ControlTarget.PLAYER))
        {
            w_Inv = -1.0f;
        }
        else if (InputEX.isDirRight(ToolKit2023.Const.ControlTarget.PLAYER))
        {
            w_Inv = 1.0f;
        }
        else
        {
            w_Inv = 0.0f;
        }


        if (w_Inv < 0 && w_Inv != _inputBool) //左入力
        {
            // Steps back as (order + max - 1) % max: with 6 reachable stages, order 0 goes to 5.
            this._stageOrder += w_stageMax - 1; //reverse
            this._stageOrder %= w_stageMax; //ループ処理

            this._stageID = this._stageIDList[this._stageOrder];

            Debug.Log("order = " + this._stageOrder + " / " + w_stageMax);
            _director.SetStageNoResv(this._stageID);

            //SE
            _director.gameObject.GetComponent<UIsound>().SE_Selectable();

        }
        else if (w_Inv > 0 && w_Inv != _inputBool) //右入力
        {
            this._stageOrder += 1;
            this._stageOrder %= w_stageMax; //ループ処理

            this._stageID = this._stageIDList[this._stageOrder];
            _director.SetStageNoResv(this._stageID);

            Debug.Log("order = " + this._stageOrder + " / " + w_stageMax);

            //SE
            _director.gameObject.GetComponent<UIsound>().SE_Selectable();
        }


        this.ViewUpDate();
        this._inputBool = w_Inv;

        // The APM countdown runs every frame after input has been handled.
        this.APMproc();
    }


    private void APMproc()
    {
        if (GameDirector.isAPM_enabled())
        {
            // Clamped at 0 so the countdown stays expired instead of going negative.
            if (this._ExitTimer > 0.0f)
            {
                this._ExitTimer -= Time.deltaTime;
            }
            if (this._ExitTimer <= 0.0f)
            {
                this._ExitTimer = 0.0f;
            }

            this.WaitCountWorks();
        }


    }


    public void SetSelectableMax() //セレクト可能地点を再選択地点にして離れる
    {
        int w_max = _director.GetAllStageMax();
        int w_stageID = 0;
        // Reach count for the current difficulty, replaced by the normal-difficulty count under
        // APM; it places the order at the last reachable position.
        int w_reach = _director.GetEnableReachStageMax(_director.GetAreaMax(),GameDirector._DifficultyLevel);

        if (GameDirector.isAPM_enabled()) //APMの場合は、通常のステージ最大値に戻す
        {
            w_reach = _director.GetEnableReachStageMax(_director.GetAreaMax(), GameDirector.DIFF_ST.NORMAL);
        }

        // Scans every order and keeps the last nonzero ID CulcStageID returns, which is the
        // furthest reachable stage in display order; 0 is also the fallback.
        for (int i = 0; i < w_max; i++)
        {
            int w_No = CulcStageID(i);
            if( w_No != 0)
            {
                w_stageID = w_No;
            }
        }

        _stageID = w_stageID;
        _stageOrder = w_reach - 1; //最後尾
        _director.SetStageNoResv(_stageID);

        this._stageMax = this.makeStageList();
        this.ViewUpDate();


        //タイマ 開始
        this._ExitTimer = _ExitTimerTarget;
        this.WaitCountRESET();
    }

    private void ViewUpDate()
    {
        int w_Chapter = _stageID / 8 + 1;
        int w_StageNo = _stageID % 8 + 1;
        string w_outText;

        // Chapter 3 (IDs 16-23) is labelled 3A and chapter 5 (IDs 32-39) 3B: ID 34 shows as 3B-3.
        if(w_Chapter == 3) //AOストーリー部分のバグ回避
        {
            w_Chapter = 3;
            w_outText = w_Chapter.ToString() + "A-" + w_StageNo.ToString();
        }
        else if (w_Chapter == 5)
        {
            w_Chapter = 3;
            w_outText = w_Chapter.ToString() + "B-" + w_StageNo.ToString();
        }
        else
        {
            w_outText = w_Chapter.ToString() + "-" + w_StageNo.ToString();
        }

        _text.text = w_outText;


        string w_outTextPlace;
        w_outTextPlace = _director.GetStageName(_stageID);

        this._place.text = w_outTextPlace;



    }


    private int GetCulcStageID(int z_order)
    {
        return this.CulcStageID(z_order);
    }


    /// <summary>
    /// Walks IDs in display order and returns the z_order-th reachable one, or 0 when fewer are
    /// reachable, the same value as stage 0.
    /// </summary>
    private int CulcStageID(int z_order)
    {
        int w_MaxNum;
        w_MaxNum = _director.GetAreaMax() * 8;
        int w_OrderCount = 0;


        for (int i = 0; i < w_MaxNum; i++)
        {
            int w_convertStID = i; //IDを変換する

            // IDs 24-31 are checked as 32-39 and 32-39 as 24-31: ID 25 is checked as 33, ID 33 as
            // 25.
            if (w_convertStID >= 24 && w_convertStID < 32) //eストーリー
            {
                w_convertStID += 8;
            }
            else if (w_convertStID >= 32 && w_convertStID < 40)
            {
                w_convertStID -= 8;
            }


            if (_director.isEnableReachStage(w_convertStID, GameDirector._DifficultyLevel))
            {
                if (z_order == w_OrderCount)
                {
                    return w_convertStID;
                }
                else
                {
                    w_OrderCount++;
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// IDs 24-31 are checked as 32-39 and every ID from 32 up as 8 lower; reachable ones are packed
    /// from index 0 and their count returned.
    /// </summary>
    private int makeStageList() //リストを作る
    {
        int w_MaxNum;
        w_MaxNum = _director.GetAllStageMax();
        int w_OrderCount = 0;


        for (int i = 0; i < w_MaxNum; i++)
        {
            // Each slot is reset at its own step while writes go to the packed index, which never
            // exceeds i, so every slot past the final count stays -1.
            this._stageIDList[i] = -1;

            int w_convertStID = i; //IDを変換する

            if(w_convertStID >= 32 )//eストーリー
            {
                w_convertStID -= 8;
            }
            else if (w_convertStID >= 24)
            {
                w_convertStID += 8;
            }

            if (this._director.isEnableReachStage(w_convertStID , GameDirector._DifficultyLevel))
            {
                this._stageIDList[w_OrderCount] = w_convertStID;
                w_OrderCount++;
            }
        }

        return w_OrderCount;
    }

    public bool isAPMTimerExit()
    {
        if (_ExitTimer <= 0.0f)
        {
            return true;
        }
        return false;
    }


    private void WaitCountRESET()
    {
        if (this._WaitTimer != null)
        {
            // Whole seconds, truncated and shown with two digits: 29.7 shows as 29, 5.2 as 05.
            int w_str = (int)this._ExitTimer;
            this._WaitTimer.text = w_str.ToString("00");
        }
    }

    private void WaitCountWorks()
    {
        if (this._WaitTimer != null)
        {
            int w_str = (int)this._ExitTimer;
            this._WaitTimer.text = w_str.ToString("00");
        }
    }
}
