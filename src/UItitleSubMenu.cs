/*
 * Runs a title-screen submenu. A click records which button was pressed, disables the EventSystem
 * so no further UI input arrives, and plays the confirm sound. A controller can poll
 * GetPushButtonID and open the matching panel (achievements, high scores or customize). Later it
 * calls OpenMenu or ButtonSelectable, which re-enables input, refocuses the last clicked button
 * and clears the recorded click back to -1.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UItitleSubMenu : MonoBehaviour
{
    public int _langType = 0;
    public EventSystem _eventSystem;
    public GameObject _current = null;
    public GameObject _hiScore = null;
    public GameObject _achivement = null;
    public GameObject _custamize = null;

    public Button[] _buttonList;
    /// <summary>
    /// Holds -1 while no click is pending. OnClick sets it and ButtonSelectable clears it.
    /// </summary>
    int _clickButton = -1;
    /// <summary>
    /// Index into _buttonList that gets focus back. It must be a valid index whenever
    /// ButtonSelectable runs.
    /// </summary>
    int _selectableButton = 0;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void OnClick(int z_id)
    {
        Debug.Log("click " + z_id + " LangType " + _langType);
        _clickButton = z_id;
        _selectableButton = z_id;
        ButtonInSelectable();
        UIsound.SE_Exact();
    }
    public int GetPushButtonID()
    {
        return _clickButton;
    }
    public void ButtonSelectable()
    {
        // Mutes exactly one selection sound, the one the Select() call below can trigger, so the
        // refocus stays silent.
        UIsound.NextSelectSoundMute();
        _eventSystem.enabled = true;
        _buttonList[_selectableButton].Select();

        // Cleared after focus is restored, so GetPushButtonID does not report the same click
        // twice.
        _clickButton = -1;
    }
    public void ButtonSelectableProc()
    {
        _eventSystem.enabled = true;

    }
    public void ButtonInSelectable()
    {
        _eventSystem.enabled = false;
    }
    public void CloseMenu( )
    {
        _current.SetActive(false);
    }
    public void OpenMenu()
    {
        _current.SetActive(true);
        ButtonSelectable();
    }

    public void OpenAchv()
    {
        _achivement.SetActive(true);
        _achivement.GetComponent<UIAchivementControl>().Open();
    }
    public void CloseAchv()
    {
        _achivement.SetActive(false);
    }

    public void OpenHiScore()
    {
        _hiScore.SetActive(true);
        _hiScore.GetComponent<HiScoreView>().UpdateHiScoreView();
    }
    public void CloseHiScore()
    {
        _hiScore.SetActive(false);
    }

    public void OpenCustam()
    {
        _custamize.SetActive(true);
        _custamize.GetComponent<UICustomizeControl>().OpenSetUp();
    }
    public void CloseCustam()
    {
        _custamize.SetActive(false);
    }
    public bool isEndCustom()
    {
        return _custamize.GetComponent<UICustomizeControl>().isExit();
    }
}
