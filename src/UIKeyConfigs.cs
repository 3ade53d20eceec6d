/*
 * Rebinds controls from a list of buttons for the player given by _side. Mode 0 binds keyboard
 * keys across nine buttons, and mode 1 binds gamepad buttons across five. GetObject marks a button
 * as pending. Each Update then polls InputEX for a new input and, once one arrives, binds it to
 * that button's action, refreshes the labels and clears the pending button. Pressing Menu calls
 * InputEX.CallPadApret and skips polling for that frame.
 */
using UnityEngine;
using TMPro;

#pragma warning disable 0649
public class UIkeyConfigs : MonoBehaviour
{
    public int _mode = 0;
    [SerializeField]public GameObject[] _buttons;
    GameObject _currentObj;
    public int _side = 0;

    void Start()
    {
        if(_mode == 0){ButtonTextRefresh();}
    }

    // Update is called once per frame
    void Update()
    {
        if(InputEX.GetButtonDown("Menu") == true)
        {
            InputEX.CallPadApret();
            return;
        }

        if(_currentObj != null){
            int getId = -1;
            // The pending button is found by name among the first nine or five entries, so names
            // must differ; with duplicates, the last match wins.
            int maxSearch = 9;
            if(_mode == 1){
                maxSearch = 5;
            }
            for(int i=0; i<maxSearch; i++)
            {
                if(_buttons[i].name == _currentObj.name){
                    getId = i;
                }
            }

            if(getId >= 0){
                if(_mode == 0){
                    string key = InputEX.inputKeyGet();
                    // An empty string means no input yet, so the button stays pending and polling
                    // repeats on the next frame.
                    if(key != "")
                    {
                        // Indices above 2 are shifted by one before GetNameFromID, so action ID 3
                        // is never bound: button 3 maps to ID 4 and button 8 to ID 9.
                        if(getId > 2)
                        {
                            getId++;
                        }
                        InputEX.SetKeyBind(_side, InputEX.GetNameFromID(getId), key);

                        ButtonTextRefresh();
                        UIsound.SE_PullDown();
                        _currentObj = null;
                    }
                }else{
                    string btn = InputEX.inputButtonGet(_side);
                    if(btn != "")
                    {
                        if(getId > 2)
                        {
                            getId++;
                        }
                        InputEX.SetButtonBind(_side, InputEX.GetNameFromID(getId), btn);
                        ButtonTextRefreshPad();
                        UIsound.SE_PullDown();
                        _currentObj = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Labels follow the button order: Attack, Jump, Special, L, R, and then the four directions.
    /// </summary>
    public void ButtonTextRefresh()
    {
        SetButtonText(_buttons[0], InputEX.GetBindKeyName(_side, "Attack"));
        SetButtonText(_buttons[1], InputEX.GetBindKeyName(_side, "Jump"));
        SetButtonText(_buttons[2], InputEX.GetBindKeyName(_side, "Special"));
        SetButtonText(_buttons[3], InputEX.GetBindKeyName(_side, "L"));
        SetButtonText(_buttons[4], InputEX.GetBindKeyName(_side, "R"));
        SetButtonText(_buttons[5], InputEX.GetBindKeyName(_side, "left"));
        SetButtonText(_buttons[6], InputEX.GetBindKeyName(_side, "right"));
        SetButtonText(_buttons[7], InputEX.GetBindKeyName(_side, "up"));
        SetButtonText(_buttons[8], InputEX.GetBindKeyName(_side, "down"));
    }

    /// <summary>
    /// Only the first five buttons get pad labels; the direction buttons keep their text.
    /// </summary>
    public void ButtonTextRefreshPad()
    {
        Debug.Log("Button Attack  Name = " + InputEX.GetBindButtonName(_side, "Attack"));
        Debug.Log("Button Jump    Name = " + InputEX.GetBindButtonName(_side, "Jump"));
        Debug.Log("Button Special Name = " + InputEX.GetBindButtonName(_side, "Special"));
        SetButtonText(_buttons[0], InputEX.GetBindButtonName(_side, "Attack"));
        SetButtonText(_buttons[1], InputEX.GetBindButtonName(_side, "Jump"));
        SetButtonText(_buttons[2], InputEX.GetBindButtonName(_side, "Special"));
        SetButtonText(_buttons[3], InputEX.GetBindButtonName(_side, "L"));
        SetButtonText(_buttons[4], InputEX.GetBindButtonName(_side, "R"));
    }

    void SetButtonText(GameObject z_obj, string z_name)
    {
        // The label is the button's second child.
        TextMeshProUGUI tex = z_obj.transform.GetChild(1).gameObject.GetComponent<TextMeshProUGUI>();
        tex.text = z_name;
    }

    public void GetObject(GameObject z_obj)
    {
        _currentObj = z_obj;
        UIsound.SE_SelectableST();
    }

    /// <summary>
    /// Restores the defaults for the current mode and side, then redraws that mode's labels.
    /// </summary>
    public void ToDefault()
    {
        UIsound.SE_Exact();
        if(_mode == 0){
            InputEX.DefaultKeys(_side);
            ButtonTextRefresh();
        }else
        {
            InputEX.DefaultButtons(_side);
            ButtonTextRefreshPad();
        }
    }
}
