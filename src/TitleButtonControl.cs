/*
 * Tracks the title menu buttons. OnClick records the pressed button and disables the EventSystem,
 * and a caller then polls pushButtonID. ButtonSelectable turns input back on, reselects the
 * remembered button and resets the click to -1. LinkReset enables button 1, or routes navigation
 * around it, depending on whether the director reports play data.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TitleButtonControl : MonoBehaviour
{
    /// <summary>
    /// -1 means no button has been pressed since the last ButtonSelectable.
    /// </summary>
    private int _clickButton = -1;

    public EventSystem _eventSystem;
    public Button[] _buttonList;
    private int _selectableButton;   //  次に押されるボタンID
    private GameDirector _director ;

    // Start is called before the first frame update
    void Start()
    {
        GameObject tmp = GameObject.Find("Director");
        if (tmp)
        {
            _director = tmp.GetComponent<GameDirector>();
        }

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //  ボタンが直接押された時のトリガーをセットする
    public void OnClick(int z_id)
    {
        _clickButton = z_id;
        _selectableButton = z_id;

        ButtonInSelectable();

        UIsound.SE_Exact();
    }
    public int pushButtonID()
    {
        return _clickButton;
    }

    public void ButtonSelectable()
    {
        UIsound.NextSelectSoundMute(1);
        _eventSystem.enabled = true;
        // Selects whatever _selectableButton holds, which OnClick, LinkReset or
        // SetSelectableButton may have changed.
        _buttonList[_selectableButton].Select();
        _clickButton = -1;
    }

    public void ButtonInSelectable()
    {
        _eventSystem.enabled = false;
    }
    public void LinkReset()
    {
        if (this._director == null)
        {
            GameObject tmp = GameObject.Find("Director");
            if (tmp)
            {
                this._director = tmp.GetComponent<GameDirector>();
            }
        }

        bool flag = _director.isPlayStageData();
        // The button linked upward is index 2, or index 5 when _platform is non-zero, so in that
        // case _buttonList needs at least six entries.
        int bottomID = 2;
        if (GameDirector._platform != 0)
        {
            bottomID = 5;
        }

        if (flag)
        {
            _buttonList[1].interactable = true;


            Navigation nav = _buttonList[0].navigation;
            nav.selectOnDown = _buttonList[1];
            _buttonList[0].navigation = nav;
            nav = _buttonList[bottomID].navigation;
            nav.selectOnUp = _buttonList[1];
            _buttonList[bottomID].navigation = nav;

            // With play data present, a default focus on button 0 moves to button 1.
            if (this._selectableButton == 0)
            {
                _selectableButton = 1;
            }
        }
        else
        {
            _buttonList[1].interactable = false;

            Navigation nav = _buttonList[0].navigation;
            nav.selectOnDown = _buttonList[bottomID];
            _buttonList[0].navigation = nav;
            nav = _buttonList[bottomID].navigation;
            nav.selectOnUp = _buttonList[0];
            _buttonList[bottomID].navigation = nav;
        }
    }

    public void SetSelectableButton(int z_sel)
    {
        this._selectableButton = z_sel;
    }

    public int GetSelectableButton()
    {
        return this._selectableButton;
    }
}
