/*
 * Drives a pause menu as a small state machine polled in Update. OpneMenu moves a closed menu
 * (state 0) to state 1, whose frame shows _parent, clears the pressed ID and enables the buttons
 * before the menu waits in state 2. A click routed to ButtonDown records its ID and disables every
 * button. Any ID other than -1 or 3 then hides the menu, while 3 leaves it open with its buttons
 * off until OpneMenu enables them again. CloseMenu and ForceCloseMenu return the menu to state 0,
 * which isClose reports.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIpauseControl : MonoBehaviour
{
	//配下にUIを持ったオブジェクト
	public GameObject	_parent;
	//セレクトできるボタンのリスト
	public Button[]		_buttonList;
	//押されたボタンのID
	private int			_buttonID;
	private int			_effectiveID = 0;
	private int			_lastButton = 0;

	//状態
	private int			_state = 0;

	void Awake()
	{
	}

	// Start is called before the first frame update
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		switch(_state) {
		case 1:
			_buttonID = -1;
			_parent.SetActive(true);
			UIsound.NextSelectSoundMute(1);
			buttonActivate();
			_state++;
			break;
		case 2:
			// -1 means nothing has been pressed yet, and ID 3 keeps the menu on screen.
			if(_buttonID != -1 && _buttonID != 3) {
				_parent.SetActive(false);
				_state = 0;
			}
			break;
		case 3:
			_parent.SetActive(false);
			_state = 0;
			break;
		default:
			break;
		}
	}

	public void ButtonDown(int z_id)
	{
		_buttonID = z_id;
		_lastButton = z_id;

		foreach(Button b in _buttonList) {
			b.enabled = false;
		}

		UIsound.SE_Exact();
	}

	public void buttonActivate()
	{
		if(_parent.activeInHierarchy) {
			foreach(Button b in _buttonList) {
				b.enabled = true;
			}
			UIsound.NextSelectSoundMute(2);
			// Selecting the neighbour first makes the selection of _lastButton always a change for
			// the EventSystem, which ignores reselecting the object it already has. Example with 5
			// buttons and _lastButton 4: button 0 is selected, then button 4.
			_buttonList[(_lastButton+1)%_buttonList.Length].Select();
			_buttonList[_lastButton].Select();

			if(_buttonList.Length >= 5) {
				_buttonList[4].gameObject.GetComponent<ButtonTextIF>().ActiveText((int)GameDirector._gameMode);
			}
		}
	}

	// ボタンのテキストを更新し続ける
	public void buttonTextUpdate()
	{
		if(_parent.activeInHierarchy && _buttonList.Length >= 5) {
			_buttonList[4].gameObject.GetComponent<ButtonTextIF>().ActiveText((int)GameDirector._gameMode);
		}
	}

	public bool isClose()
	{
		if(_state == 0) return true;
		return false;
	}

	public int	GetPushButtonID() {
		return _buttonID;
	}

	public void OpneMenu()
	{
		if(_state == 0) {
			_buttonID = -1;
			_state = 1;
		} else {
			buttonActivate();
		}
	}
	public void CloseMenu()
	{
		if(_state == 2) {
			_state = 3;
		}
	}

	public void ForceCloseMenu()
	{
		_parent.SetActive(false);
		_state = 0;
	}

	void OnEnable()
	{
		// In the tutorial, buttons 0 and 1 link to each other directly and button 4 is disabled.
		// Otherwise moving down from 0 or up from 1 goes through button 4. Either way at least
		// five buttons are needed.
		if(GameDirector.isTutorialST()) {
			Navigation nav;
			nav = _buttonList[0].navigation;
			nav.selectOnDown = _buttonList[1];
			_buttonList[0].navigation = nav;
			nav = _buttonList[1].navigation;
			nav.selectOnUp = _buttonList[0];
			_buttonList[1].navigation = nav;
			_buttonList[4].interactable = false;
		} else {
			Navigation nav;
			nav = _buttonList[0].navigation;
			nav.selectOnDown = _buttonList[4];
			_buttonList[0].navigation = nav;
			nav = _buttonList[1].navigation;
			nav.selectOnUp = _buttonList[4];
			_buttonList[1].navigation = nav;
			_buttonList[4].interactable = true;
		}
	}
}
