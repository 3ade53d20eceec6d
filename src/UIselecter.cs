/*
 * Holds the scene's UI roots in arrays by index and either hands out their control components or
 * shows and hides them, so callers address a UI by kind and number. Main menus are exclusive, and
 * the APM ranking panel is refreshed each time it is shown.
 */
using UnityEngine;

public class UIselecter : MonoBehaviour
{
	public	GameObject[]	_resultUI;
	public	GameObject[]	_pauseUI;
	public	GameObject[]	_mainMenuUI;
	public	GameObject[]	_subMenuUI;
	public	GameObject[]	_continueUI;
	public	GameObject[]	_difficultyUI;
	private int				_mainMenuNum = 1;

	void Start()
	{
		// The count is cached so that MainMenuUION and MainMenuUIOFF can wrap around every main
		// menu.
		_mainMenuNum = _mainMenuUI.Length;
	}

	// Update is called once per frame
	void Update()
	{
	
	}

	public UIresultControl	GetResultUI(int z_id) {
		return _resultUI[z_id].GetComponent<UIresultControl>();
	}
	public void ResultUION(int z_id) {
		_resultUI[z_id].SetActive(true);
	}
	public void ResultUIOFF(int z_id) {
		_resultUI[z_id].SetActive(false);
	}

	public UIpauseControl	GetPauseUI(int z_id) {
		return _pauseUI[z_id].GetComponent<UIpauseControl>();
	}
	public void PauseUION(int z_id) {
		_pauseUI[z_id].SetActive(true);
	}
	public void PauseUIOFF(int z_id) {
		_pauseUI[z_id].SetActive(false);
	}

	public GameObject GetContinueUI(int z_id) {
		return _continueUI[z_id];
	}

	public GameObject GetDifficultyUI(int z_id) {
		return _difficultyUI[z_id];
	}

	public TitleButtonControl GetMainMenuUI(int z_id) {
		return _mainMenuUI[z_id].GetComponent<TitleButtonControl>();
	}
	public void MainMenuUION(int z_id) {
		_mainMenuUI[z_id].SetActive(true);
		// The loop walks the other entries cyclically: with 3 menus and z_id 2 it hides 0 and 1,
		// leaving only menu 2 shown.
		for(int cnt = 1; cnt < _mainMenuNum; cnt++) {
			_mainMenuUI[(z_id + cnt) % _mainMenuNum].SetActive(false);
		}
	}
	public void MainMenuUIOFF(int z_id) {
		// This hides z_id and then every other main menu, so all of them end up hidden.
		_mainMenuUI[z_id].SetActive(false);
		for(int cnt = 1; cnt < _mainMenuNum; cnt++) {
			_mainMenuUI[(z_id + cnt) % _mainMenuNum].SetActive(false);
		}
	}
	public UItitleSubMenu GetSubMenuUI(int z_id) {
		return _subMenuUI[z_id].GetComponent<UItitleSubMenu>();
	}
	public void SubMenuUION(int z_id) {
		_subMenuUI[z_id].SetActive(true);
	}

	public GameObject	_APM;
	public void ViewAPMRanking()
	{
		_APM.SetActive(true);
		_APM.GetComponent<APMHiScoreView>().UpdateHiScoreView();
	}
	public void HideAPMRanking()
	{
		_APM.SetActive(false);
	}

	public void SubMenuUIOFF(int z_id) {
		_subMenuUI[z_id].SetActive(false);
	}
}
