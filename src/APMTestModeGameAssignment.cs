/*
 * A test-mode page that ties two dropdowns to save data: _buttons[0] for the game level and
 * _buttons[1] for the player stock. OpenWork loads the saved values into the dropdowns. Update
 * writes the dropdown state back every frame through ProcWork, then saves and exits when button 0
 * is pushed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using ApmDemoPlayCs;

public class APMTestModeGameAssignment : APMTestModeMenuBase
{
    // Start is called before the first frame update
    void Start()
    {
        ListReset();
    }

    // Update is called once per frame
    void Update()
    {
        ListReset();
        ProcWork();
        if (this._buttonPush == 0) {
            APMLilinorSaveData.SaveData();
            _isExit = true;
        }
    }

    public override void OpenWork()
    {
        var  dropdown00 = this._buttons[0].GetComponent<TMP_Dropdown>();
        var  dropdown01 = this._buttons[1].GetComponent<TMP_Dropdown>();
        int work = APMLilinorSaveData.GetRecode()._GameLevel;
        dropdown00.value = work;

        
        work = APMLilinorSaveData.GetRecode()._PlayerStock;
        // Stock values 3, 4 and 5 map to dropdown indices 0, 1 and 2; any other value leaves the
        // dropdown as it is.
        if(work == 3)
        {
            dropdown01.value = 0;
        }
        else if (work == 4)
        {
            dropdown01.value = 1;
        }
        else if(work == 5)
        {
            dropdown01.value = 2;
        }
            
    }

    public override void ProcWork()
    {
        var  dropdown00 = this._buttons[0].GetComponent<TMP_Dropdown>();
        var  dropdown01 = this._buttons[1].GetComponent<TMP_Dropdown>();
        
        int gamelevel = dropdown00.value;
        int playerStock = dropdown01.value;

        APMLilinorSaveData.SetGameLevel(gamelevel);

        // The inverse mapping, e.g. index 2 stores 5; other indices store nothing.
        if(playerStock == 0)
        {
            APMLilinorSaveData.SetPlayerStock(3);
        }
        else if(playerStock == 1)
        {
            APMLilinorSaveData.SetPlayerStock(4);
        }
        else if(playerStock == 2)
        {
            APMLilinorSaveData.SetPlayerStock(5);
        }

    }
    
    /// <summary>
    /// Resets both dropdowns and the stored values to the first entries: level 0 and 3 stock.
    /// </summary>
    public void PressDefoultButton()
    {
        var dropdown01 = this._buttons[1].GetComponent<TMP_Dropdown>();
        var dropdown00 = this._buttons[0].GetComponent<TMP_Dropdown>();

        dropdown01.value = 0;
        dropdown00.value = 0;

        APMLilinorSaveData.SetPlayerStock(3);
        APMLilinorSaveData.SetGameLevel(0);
    }

    public override void SelectableON()
    {
        base.SelectableON();
        // Makes ListReset focus _buttons[2] when the page opens.
        this.DefaultChannel = 2;
    }
}
