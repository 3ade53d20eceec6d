/*
 * A test-mode page for two sliders, BGM and SE. Each slider runs 0–1 and maps to a saved volume of
 * 0–1000 in steps of 10. OpenWork loads the saved values, ProcWork writes the sliders back every
 * frame, and button 0 saves and exits.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using ApmDemoPlayCs;

public class APMTestModeSoundSettings : APMTestModeMenuBase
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
        var slider00	 = this._buttons[0].GetComponent<Slider>();
        var slider01	 = this._buttons[1].GetComponent<Slider>();
        // Example: 755 becomes 75.5, then rounds to 76, then 0.76.
        float work = APMLilinorSaveData.GetRecode()._BgmVolume / 10.0f;
        work = Mathf.Round(work) / 100.0f;
        slider00.value = work;
        work = APMLilinorSaveData.GetRecode()._SeVolume / 10.0f;
        work = Mathf.Round(work) / 100.0f;
        slider01.value = work;
    }
    
    public override void ProcWork()
    {
        var slider00	 = this._buttons[0].GetComponent<Slider>();
        var slider01	 = this._buttons[1].GetComponent<Slider>();

        float bgm = slider00.value;
        float se  = slider01.value;

        // Example: 0.76 becomes 76, then 760.
        bgm = Mathf.Round(bgm * 100.0f) * 10.0f;
        se  = Mathf.Round(se * 100.0f) * 10.0f;

        APMLilinorSaveData.SetBGMVolume((int)bgm);
        APMLilinorSaveData.SetSEVolume((int)se);

    }
    
    public void PressDefaultButton()
    {
        var slider00	 = this._buttons[0].GetComponent<Slider>();
        var slider01	 = this._buttons[1].GetComponent<Slider>();

        slider00.value = 1.0f;
        slider01.value = 1.0f;

        APMLilinorSaveData.SetBGMVolume(1000);
        APMLilinorSaveData.SetSEVolume(1000);

    }

    public override void SelectableON()
    {
        base.SelectableON();
        // Makes ListReset focus _buttons[2] when the page opens.
        this.DefaultChannel = 2;
    }
    
}
