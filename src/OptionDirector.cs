/*
 * Runs the options scene "LilyOption", which is loaded on top of the game and unloaded when it
 * closes. Callers set the static mode, message and language before loading; Awake then shows the
 * option menu, an OK/Cancel system message or a help page. Update polls input until the player
 * backs out, then sets _optionState to 100 for isOptionClose. Every panel and control exists once
 * per language (0 to 7), so each handler first picks the current language's copy. Handlers wired
 * to UI events switch between the main menu and the keyboard or gamepad config panels, apply
 * settings, and can reload a font before rebuilding the menu for a new language.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using System.Collections;

public class OptionDirector : MonoBehaviour
{
	public GameObject _mainCamera;
	/// <summary>
	/// Panel roots for the three modes: index 0 is the option menu, 1 + 3 × language is the system
	/// message and 2 + 3 × language is the help page (language 3 uses 10 and 11). Awake turns off
	/// indices 0 to 23, so the array needs at least 24 entries.
	/// </summary>
	public GameObject[] _currentObjs;
	/// <summary>
	/// Option controls for language 0, with fixed indices used throughout: 0 language dropdown, 1
	/// resolution dropdown, 2 full-screen toggle, 3 BGM slider, 4 SE slider, 5 keyboard-config
	/// entry, 6 and 8 gamepad entries for sides 0 and 1, 7 death-log toggle. The arrays after it
	/// hold the same layout for languages 1 to 7.
	/// </summary>
	public GameObject[] _optionList;
	public GameObject[] _optionListJP;
	public GameObject[] _optionListCH1;
	public GameObject[] _optionListCH2;		
	public GameObject[] _optionListKOR;	
	public GameObject[] _optionListESP;	
	public GameObject[] _optionListDE;	
	public GameObject[] _optionListFR;	
	/// <summary>
	/// Four objects per language, found at _objCh × language + offset: offset 0 is the main option
	/// canvas, 1 the keyboard config, 2 and 3 the gamepad config panels. For example, language 2
	/// uses indices 8 to 11.
	/// </summary>
	public GameObject[] _optionObjs;
	public GameObject[] _systemMes;
	public GameObject[] _systemMesJP;
	public GameObject[] _systemMesCH1;
	public GameObject[] _systemMesCH2;
	public GameObject[] _systemMesKOR;
	public GameObject[] _systemMesESP;
	public GameObject[] _systemMesDE;
	public GameObject[] _systemMesFR;
	/// <summary>
	/// One help-page control per language, indexed by language. Awake stores it so Update can
	/// select it on the first frame.
	/// </summary>
	public GameObject[] _help;
	/// <summary>
	/// Key-config buttons for language 0: entry 0 gets focus when the keyboard panel opens and
	/// entry 3 when the gamepad panel opens. The arrays after it hold the same layout for the other
	/// languages.
	/// </summary>
	public GameObject[] _keyButtons;
	public GameObject[] _keyButtonsJP;
	public GameObject[] _keyButtonsCH1;
	public GameObject[] _keyButtonsCH2;		
	public GameObject[] _keyButtonsKOR;	
	public GameObject[] _keyButtonsESP;	
	public GameObject[] _keyButtonsDE;	
	public GameObject[] _keyButtonsFR;	

	private GameObject _currentObj;
	private int _selectableID;

	/// <summary>
	/// Set to 100 when the scene closes itself. OptionStateReset puts it back to 0, which the
	/// caller must do before reopening, or isOptionClose stays true.
	/// </summary>
	public static int _optionState;
	/// <summary>
	/// 0 = option menu, 1 = system message with OK/Cancel, 2 = help. It is read in Awake and
	/// Update, so it must be set before the scene loads.
	/// </summary>
	public static int _optionType;
	public static string  _mess;
	/// <summary>
	/// Language index 0 to 7. It selects both the per-language arrays and the offset into
	/// _optionObjs.
	/// </summary>
	public static int _langage;
	/// <summary>
	/// Result of a system message: 0 for OK, 1 for Cancel. It is only written when the message
	/// closes the scene.
	/// </summary>
	public static int _buttonID;

	/// <summary>
	/// When true, MenuViewReset leaves the dropdown and toggle navigation as it is in the scene.
	/// </summary>
	public bool _switchMenu;
	private bool _languageChange;
	/// <summary>
	/// 0 while the main menu (or message or help page) is active and 1 inside a config panel. It
	/// decides whether Cancel closes the scene or only leaves the panel.
	/// </summary>
	private int _depth;
	/// <summary>
	/// 1 for keyboard config and 2 for gamepad config. Only 1 is handled by Cancel in Update.
	/// </summary>
	private int _subMenuType;
	private Selectable _selectable;
	private Scene _thisScene;
	/// <summary>
	/// True while LanguageLoad waits for a font; Update does nothing until it clears.
	/// </summary>
	private bool _FontLoadWorking;
	/// <summary>
	/// Stride between languages in _optionObjs. GamePadToMenu hides the offset-3 panel only when it
	/// is at least 4.
	/// </summary>
	private int _objCh = 4;
	/// <summary>
	/// Frame countdown: while it is above zero, Update only decrements it. On the frame it reaches
	/// zero, Update opens the gamepad panel for side 1 if more than one pad is present.
	/// </summary>
	private int _2pPadConfigReserve;
	/// <summary>
	/// Side passed to MenuToGamePad. GamePadToMenu uses it to choose which gamepad entry gets focus
	/// again.
	/// </summary>
	private int _configSide;
	/// <summary>
	/// Main canvas of the current language, set by MenuViewReset. OptionCanvasUpdate refreshes its
	/// pad icons each frame.
	/// </summary>
	private GameObject _optionCanvas;

	/// <summary>
	/// Turns every mode panel off, then turns on only the one for _optionType and _langage. It runs
	/// before Start, so the static mode and language must already be set when the scene loads.
	/// </summary>
	void Awake()
		{
			_depth = 0 ;
			_currentObjs[0].SetActive(false);
			_currentObjs[1].SetActive(false);
			_currentObjs[2].SetActive(false);
			_currentObjs[3].SetActive(false);
			_currentObjs[4].SetActive(false);
			_currentObjs[5].SetActive(false);
			_currentObjs[6].SetActive(false);
			_currentObjs[7].SetActive(false);
			_currentObjs[8].SetActive(false);
			_currentObjs[9].SetActive(false);
			_currentObjs[10].SetActive(false);
			_currentObjs[11].SetActive(false);
			_currentObjs[12].SetActive(false);
			_currentObjs[13].SetActive(false);
			_currentObjs[14].SetActive(false);
			_currentObjs[15].SetActive(false);
			_currentObjs[16].SetActive(false);
			_currentObjs[17].SetActive(false);
			_currentObjs[18].SetActive(false);
			_currentObjs[19].SetActive(false);
			_currentObjs[20].SetActive(false);
			_currentObjs[21].SetActive(false);
			_currentObjs[22].SetActive(false);
			_currentObjs[23].SetActive(false);

			// Option menu: MenuViewReset turns on the current language's canvas and fills in its
			// controls.
			if(_optionType == 0)
			{	_currentObjs[0].SetActive(true);
				MenuViewReset();
				return;
			}
			// System message: the panel index steps by three per language, e.g. language 5 →
			// _currentObjs[16]. The panel is kept in _currentObj so Update can poll its OK and
			// Cancel buttons.
			if(_optionType == 1)
			{	UIsound.NextSelectSoundMute(1);
				// Only languages 0 to 7 are matched here; this chain assigns _currentObj for no
				// other value.
				if(_langage == 0)
				{	_currentObj = _currentObjs[1];
				}
				else if (_langage == 1)
				{	_currentObj = _currentObjs[4];
				}
				else if (_langage == 2)
				{	_currentObj = _currentObjs[7];
				}
				else if (_langage == 3)
				{	_currentObj = _currentObjs[10];
				}
				else if (_langage == 4)
				{	_currentObj = _currentObjs[13];
				}
				else if (_langage == 5)
				{	_currentObj = _currentObjs[16];
				}
				else if (_langage == 6)
				{	_currentObj = _currentObjs[19];
				}
				else if (_langage == 7)
				{	_currentObj = _currentObjs[22];
				}
				_currentObj.SetActive(true);
				// The message is pushed into the panel after it is activated, and ActiveOK is
				// called on the same component.
				_currentObj.GetComponent<SystemMessageControl>().SetMessage(_mess);
				_currentObj.GetComponent<SystemMessageControl>().ActiveOK();
				return;
			}
			// Help page: its panel is turned on here, but its control is only selected by Update
			// on the next frame, through _selectable.
			if(_optionType == 2)
			{
				UIsound.NextSelectSoundMute(1);
				if ( _langage == 0)
				{	_currentObjs[2].SetActive(true);
					_selectable = _help[0].GetComponent<Selectable>();
				}
				else if (_langage == 1)
				{
					_currentObjs[5].SetActive(true);
					_selectable = _help[1].GetComponent<Selectable>();
				}
				else if (_langage == 2)
				{
					_currentObjs[8].SetActive(true);
					_selectable = _help[2].GetComponent<Selectable>();
				}
				else if (_langage == 3)
				{
					_currentObjs[11].SetActive(true);
					_selectable = _help[3].GetComponent<Selectable>();
				}
				else if (_langage == 4)
				{
					_currentObjs[14].SetActive(true);
					_selectable = _help[4].GetComponent<Selectable>();
				}
				else if (_langage == 5)
				{
					_currentObjs[17].SetActive(true);
					_selectable = _help[5].GetComponent<Selectable>();
				}
				else if (_langage == 6)
				{
					_currentObjs[20].SetActive(true);
					_selectable = _help[6].GetComponent<Selectable>();
				}
				else if (_langage == 7)
				{
					_currentObjs[23].SetActive(true);
					_selectable = _help[7].GetComponent<Selectable>();
				}
		}
	}


	void Start()
	{
		// Moves this scene's camera to the position GameDirector reports, so the overlay lines up
		// with the game view.
		Vector3 vtuika = GameDirector.MainCameraPos() ;
		_mainCamera.transform.position = vtuika;

	}

	void Update()
	{
		// The whole frame is skipped during a font load, so no input can act on a menu that is
		// about to be rebuilt.
		if(_FontLoadWorking)
			return ;

		// While the countdown runs, every other step of Update is skipped for that frame,
		// including input and icon updates.
		if(_2pPadConfigReserve > 0 )
		{	_2pPadConfigReserve--;
			// The gamepad panel opens only on the frame the count reaches zero, and only if
			// InputEX reports more than one pad; otherwise nothing opens.
			if(_2pPadConfigReserve == 0 && InputEX._padMax > 1 )
			{	MenuToGamePad(1);
			}
			return ;
		}

		// Refocuses the language dropdown one frame after a language switch.
		LanguageChangeCheck();

		// Deferred focus set in Awake for the help page. It is cleared after one Select so it only
		// fires once.
		if(_selectable != null)
		{	_selectable.Select();
			_selectable = null;
		}

		// At the top level the scene can close, either by a message button or by Cancel/Menu;
		// inside a config panel Cancel only leaves that panel.
		if(_depth == 0)
		{
			if(_optionType == 1 ) 
			{
				// The message panel's buttons are polled every frame, and _buttonID records which
				// one ended it before the scene unloads.
				if( _currentObj.GetComponent<SystemMessageControl>().isPushOKButton() )
				{
					_buttonID = 0;
					// State 100 is what isOptionClose reports to the caller. It is set before the
					// asynchronous unload is started.
					_optionState = 100;
					SceneManager.UnloadSceneAsync( "LilyOption" );

				}
				else if( _currentObj.GetComponent<SystemMessageControl>().isPushCancelButton() )
				{
					_buttonID = 1;
					_optionState = 100;
					SceneManager.UnloadSceneAsync( "LilyOption" );
				}
			}
			else if(  InputEX.GetButtonDown("Cancel") || InputEX.GetButtonDown("Menu") )
			{	UIsound.SE_Cancel();
				// Cancel or Menu closes the option and help modes without a button result, so
				// _buttonID keeps its previous value.
				_optionState = 100;
				SceneManager.UnloadSceneAsync( "LilyOption" );
			}
		}
		else
		{	if(  InputEX.GetButtonDown("Cancel") || InputEX.GetButtonDown("Menu") )
			{	UIsound.SE_Cancel();
				// Keyboard config is left with z_go 0, so the key bindings are restored from the
				// backup taken on entry. Case 2 (gamepad) does nothing here.
				switch(_subMenuType)
				{	case 1:
						KeyBordToMenu(0);
					break;
					case 2:
					break;				
				}
			}
		}
		
		// Runs on every frame that gets this far, including the frame the scene starts to unload.
		OptionCanvasUpdate();
	}

	/// <summary>
	/// Polled by the caller to learn that the scene has closed itself; it is true only for state
	/// 100.
	/// </summary>
	public static bool isOptionClose()
	{
		if(_optionState == 100)
			return true;
		return false;
	}
	/// <summary>
	/// Must be called before the next opening, because _optionState is static and keeps 100 after a
	/// close.
	/// </summary>
	public static void OptionStateReset()
	{	_optionState = 0;
	}
	public static void SetOptionType(int z_type)
	{	_optionType = z_type;
	}
	
	public static int GetOptionType()
	{	return _optionType;
	}
	public static int GetLanguage()
	{
		return _langage;
	}

	public static void SetLanguage(int z_lang)
	{	_langage = z_lang;
	}

	public void OnComponentSelect(int z_id)
	{
		_selectableID = z_id;
	}

	public static void SetMessage(string z_str)
	{	_mess = z_str;
	}

	/// <summary>
	/// Called by the volume sliders with 0 for BGM or 1 for SE. It reads the slider of the current
	/// language's list into SoundManager.volume.
	/// </summary>
	public void VolumeChange(int z_id)
	{
		GameObject[] tlist;
        switch (_langage)
        {
            case 1: tlist = _optionListJP; break;
            case 2: tlist = _optionListCH1; break;
            case 3: tlist = _optionListCH2; break;
            case 4: tlist = _optionListKOR; break;
            case 5: tlist = _optionListESP; break;
            case 6: tlist = _optionListDE; break;
            case 7: tlist = _optionListFR; break;
            default: tlist = _optionList;break;
        }
        // Any other id changes nothing.
        if(z_id == 0)
			SoundManager.volume.bgm = tlist[3].GetComponent<Slider>().value;
		else if(z_id == 1)
		{	SoundManager.volume.se = tlist[4].GetComponent<Slider>().value;
			// After an SE change a sample plays at the new volume so the player can hear it.
			SoundManager.Instance.PlaySe("landing",0);
		}
	}

	/// <summary>
	/// Opens the keyboard config panel for the current language. The input data for slot 0 is
	/// backed up first, so KeyBordToMenu(0) can undo the edits. For example, language 1 hides
	/// _optionObjs[4] and shows _optionObjs[5].
	/// </summary>
	public void MenuToKeyBord()
	{
		// This backup must come before any key is rebound, or cancelling would restore the edited
		// bindings.
		InputEX.InDataBackUP(0);
		UIsound.NextSelectSoundMute(1);
		int tnum = _objCh;
		// Hides this language's main canvas and shows its keyboard panel.
		_optionObjs[tnum*_langage].SetActive(false);
		_optionObjs[tnum*_langage+1].SetActive(true);
		_optionObjs[tnum*_langage+1].GetComponent<UIkeyConfigs>().ButtonTextRefresh();

		// The first key button gets focus so a pad or keyboard can move around the panel at once.
		if( _langage == 0)
		{	_keyButtons[0].GetComponent<Selectable>().Select();	
		}
		else if (_langage == 1)
		{
			_keyButtonsJP[0].GetComponent<Selectable>().Select();	
		}
		else if (_langage == 2)
		{
			_keyButtonsCH1[0].GetComponent<Selectable>().Select();	
		}
		else if (_langage == 3)
		{
			_keyButtonsCH2[0].GetComponent<Selectable>().Select();	
		}
		else if (_langage == 4)
		{
			_keyButtonsKOR[0].GetComponent<Selectable>().Select();	
		}
		else if (_langage == 5)
		{
			_keyButtonsESP[0].GetComponent<Selectable>().Select();	
		}
		else if (_langage == 6)
		{
			_keyButtonsDE[0].GetComponent<Selectable>().Select();	
		}
		else if (_langage == 7)
		{
			_keyButtonsFR[0].GetComponent<Selectable>().Select();	
		}

		// Marks the keyboard panel as open, so Cancel in Update returns through KeyBordToMenu.
		_depth = 1;
		_subMenuType = 1;
		UIsound.SE_Exact();
	}

	/// <summary>
	/// Leaves the keyboard config panel. z_go 0 cancels and restores the bindings backed up in
	/// MenuToKeyBord; any other value keeps the new bindings.
	/// </summary>
	public void KeyBordToMenu(int z_go)
	{
		if(z_go == 0)
		{	InputEX.InDataRestore(0);
			UIsound.SE_Cancel();
		}
		else
			UIsound.SE_Exact();

		UIsound.NextSelectSoundMute(1);
		int tnum = _objCh;
		// Shows the main canvas again and hides the keyboard panel.
		_optionObjs[tnum*_langage].SetActive(true);
		_optionObjs[tnum*_langage+1].SetActive(false);
		// Focus goes back to entry 5, the keyboard-config entry, in the current language's list.
		if( _langage == 0)
		{	_optionList[5].GetComponent<Selectable>().Select();	
		}
		else if (_langage == 1)
		{
			_optionListJP[5].GetComponent<Selectable>().Select();	
		}
		else if (_langage == 2)
		{	_optionListCH1[5].GetComponent<Selectable>().Select();	
		}
		else if (_langage == 3)
		{
			_optionListCH2[5].GetComponent<Selectable>().Select();	
		}
		else if (_langage == 4)
		{	_optionListKOR[5].GetComponent<Selectable>().Select();	
		}
		else if (_langage == 5)
		{
			_optionListESP[5].GetComponent<Selectable>().Select();	
		}
		else if (_langage == 6)
		{	_optionListDE[5].GetComponent<Selectable>().Select();	
		}
		else if (_langage == 7)
		{	_optionListFR[5].GetComponent<Selectable>().Select();	
		}
		// Only _depth is reset; _subMenuType keeps 1 until another panel is opened.
		_depth = 0;
	}


	/// <summary>
	/// Opens the gamepad config panel. The requested side is kept in _configSide and z_side is then
	/// set to 0, so both sides open the panel at offset 2 and focus key button 3. Input slots 0 and
	/// 1 are both backed up for GamePadToMenu.
	/// </summary>
	public void MenuToGamePad(int z_side)
	{
		_configSide = z_side;
		z_side = 0;
		InputEX.InDataBackUP(0);
		InputEX.InDataBackUP(1);
		UIsound.NextSelectSoundMute(1);
		int tnum = _objCh;
		_optionObjs[tnum*_langage].SetActive(false);
		// With z_side now 0, this is the panel at offset 2, e.g. _optionObjs[6] for language 1.
		_optionObjs[tnum*_langage+2+z_side].SetActive(true);

		_optionObjs[tnum*_langage+2+z_side].GetComponent<UIkeyConfigs>().ButtonTextRefreshPad();
		// toff stays 0 here because z_side was cleared above.
		int toff = 0;
		if(z_side != 0)	toff = 3;

		if( _langage == 0)
		{	_keyButtons[3+toff].GetComponent<Selectable>().Select();
		}
		else if (_langage == 1)
		{
			_keyButtonsJP[3+toff].GetComponent<Selectable>().Select();	
		}
		else if (_langage == 2)
		{
			_keyButtonsCH1[3+toff].GetComponent<Selectable>().Select();	
		}
		else if (_langage == 3)
		{
			_keyButtonsCH2[3+toff].GetComponent<Selectable>().Select();	
		}
		else if (_langage == 4)
		{
			_keyButtonsKOR[3+toff].GetComponent<Selectable>().Select();	
		}
		else if (_langage == 5)
		{
			_keyButtonsESP[3+toff].GetComponent<Selectable>().Select();	
		}
		else if (_langage == 6)
		{
			_keyButtonsDE[3+toff].GetComponent<Selectable>().Select();	
		}
		else if (_langage == 7)
		{
			_keyButtonsFR[3+toff].GetComponent<Selectable>().Select();	
		}
		_depth = 1;
		_subMenuType = 2;
		UIsound.SE_Exact();
	}

	/// <summary>
	/// Leaves the gamepad config panel. z_go 0 restores both input slots from the backup made in
	/// MenuToGamePad; any other value keeps the changes.
	/// </summary>
	public void GamePadToMenu(int z_go)
	{
		if(z_go == 0)
		{	InputEX.InDataRestore(0);
			InputEX.InDataRestore(1);
			UIsound.SE_Cancel();
		}
		else
			UIsound.SE_Exact();

		UIsound.NextSelectSoundMute(1);
		// Sets InputEX._forceSide to -1 before returning to the menu.
		InputEX._forceSide = -1;
		int tnum = _objCh;
		_optionObjs[tnum*_langage].SetActive(true);
		_optionObjs[tnum*_langage+2].SetActive(false);
		// Hides the second pad panel as well. With _objCh at 4, offset 3 is still inside this
		// language's block of four.
		if(_objCh >= 4)
		{	
			_optionObjs[tnum*_langage+3].SetActive(false);
		}
		int toff = 0;
		// Focus returns to the entry that opened the panel: index 6 for side 0, and 6 + 2 = 8 for
		// side 1.
		if(_configSide == 1)
			toff = 2;

		if( _langage == 0)
		{	_optionList[6+toff].GetComponent<Selectable>().Select();	
		}
		else if (_langage == 1)
		{
			_optionListJP[6+toff].GetComponent<Selectable>().Select();	
		}
		else if (_langage == 2)
		{
			_optionListCH1[6+toff].GetComponent<Selectable>().Select();	
		}
		else if (_langage == 3)
		{
			_optionListCH2[6+toff].GetComponent<Selectable>().Select();	
		}
		else if (_langage == 4)
		{
			_optionListKOR[6+toff].GetComponent<Selectable>().Select();	
		}
		else if (_langage == 5)
		{
			_optionListESP[6+toff].GetComponent<Selectable>().Select();	
		}
		else if (_langage == 6)
		{
			_optionListDE[6+toff].GetComponent<Selectable>().Select();	
		}
		else if (_langage == 7)
		{
			_optionListFR[6+toff].GetComponent<Selectable>().Select();	
		}
		_depth = 0;
	}



	/// <summary>
	/// Turns the language dropdown choice into a language index. Each language lists its own
	/// language first, so choice 0 always maps back to the current language. For example, in the
	/// language 4 list, choice 0 → 4, 1 → 0 and 3 → 2, and choices 5 to 7 keep their value.
	/// </summary>
	public void LangageTo()
	{	int toff = 0;

        switch (_langage)
        {
            // Language 0 lists the languages in index order, so the dropdown value is used as it
            // is.
            case 0: toff = _optionList[0].GetComponent<TMP_Dropdown>().value; break;
            // Only choices 0 and 1 are swapped; choices 2 to 7 map to themselves.
            case 1:
                toff = _optionListJP[0].GetComponent<TMP_Dropdown>().value;
                if (toff == 0) toff = 1;
                else if (toff == 1) toff = 0; break;
            // Languages 2 and 3 put both of them first, e.g. choice 1 here gives 3 and choice 2
            // gives 0.
            case 2:
                toff = _optionListCH1[0].GetComponent<TMP_Dropdown>().value;
                if (toff == 0)
                    toff = 2;
                else if (toff == 1)
                    toff = 3;
                else if (toff == 2)
                    toff = 0;
                else if (toff == 3)
                    toff = 1;
                else if (toff == 4)
                    toff = 4;
                else if (toff == 5)
                    toff = 5;
                else if (toff == 6)
                    toff = 6;
                else if (toff == 7)
                    toff = 7;
                break;
            case 3:
                toff = _optionListCH2[0].GetComponent<TMP_Dropdown>().value;
                if (toff == 0)
                    toff = 3;
                else if (toff == 1)
                    toff = 2;
                else if (toff == 2)
                    toff = 0;
                else if (toff == 3)
                    toff = 1;
                else if (toff == 4)
                    toff = 4;
                else if (toff == 5)
                    toff = 5;
                else if (toff == 6)
                    toff = 6;
                else if (toff == 7)
                    toff = 7;
                break;
            case 4:
                toff = _optionListKOR[0].GetComponent<TMP_Dropdown>().value;
                if (toff == 0)
                    toff = 4;
                else if (toff == 1)
                    toff = 0;
                else if (toff == 2)
                    toff = 1;
                else if (toff == 3)
                    toff = 2;
                else if (toff == 4)
                    toff = 3;
                else if (toff == 5)
                    toff = 5;
                else if (toff == 6)
                    toff = 6;
                else if (toff == 7)
                    toff = 7;
                break;
            case 5:
                toff = _optionListESP[0].GetComponent<TMP_Dropdown>().value;
                if (toff == 0)
                    toff = 5;
                else if (toff == 1)
                    toff = 0;
                else if (toff == 2)
                    toff = 1;
                else if (toff == 3)
                    toff = 2;
                else if (toff == 4)
                    toff = 3;
                else if (toff == 5)
                    toff = 4;
                else if (toff == 6)
                    toff = 6;
                else if (toff == 7)
                    toff = 7;
                break;
            case 6:
                toff = _optionListDE[0].GetComponent<TMP_Dropdown>().value;
                if (toff == 0)
                    toff = 6;
                else if (toff == 1)
                    toff = 0;
                else if (toff == 2)
                    toff = 1;
                else if (toff == 3)
                    toff = 2;
                else if (toff == 4)
                    toff = 3;
                else if (toff == 5)
                    toff = 4;
                else if (toff == 6)
                    toff = 5;
                else if (toff == 7)
                    toff = 7;
                break;
            case 7:
                toff = _optionListFR[0].GetComponent<TMP_Dropdown>().value;
                if (toff == 0)
                    toff = 7;
                else if (toff == 1)
                    toff = 0;
                else if (toff == 2)
                    toff = 1;
                else if (toff == 3)
                    toff = 2;
                else if (toff == 4)
                    toff = 3;
                else if (toff == 5)
                    toff = 4;
                else if (toff == 6)
                    toff = 5;
                else if (toff == 7)
                    toff = 6;
                break;
        }
		// Nothing happens when the choice maps to the current language. This also covers
		// MenuViewReset setting the dropdown to 0.
		if(_langage != toff)
		{
			_langage = toff;
			GameDirector._language = _langage;
			// If isLoadingFont returns true for the new language, the menu is rebuilt at once.
			// Otherwise a font load starts and the rebuild waits for it, with Update paused.
			if(AssetBundleMN.Instance.isLoadingFont(_langage))
			{	MenuViewReset();
			}
			else
			{
				_FontLoadWorking = true;
				// The coroutine is started by name, so renaming LanguageLoad would make this start
				// nothing without any compile error.
				StartCoroutine("LanguageLoad");
			}
			// Tells LanguageChangeCheck to focus the new language's dropdown on the next Update.
			_languageChange = true;
			UIsound.SE_PullDown();
		}
	}

	/// <summary>
	/// Loads the font for the current language and waits one frame at a time until AssetBundleMN
	/// reports the load finished. Only then does it rebuild the menu and let Update run again.
	/// </summary>
	private IEnumerator LanguageLoad()
	{	_FontLoadWorking = true;
	
		int _fontNo = -2 ;
		
		// The font index is the language index minus 2, e.g. language 4 → font 2.
		int t_num = _langage + _fontNo ;

		AssetBundleMN.Instance.LoadFont(t_num);

		// While this loop waits, Update returns early because _FontLoadWorking is true.
		while( !AssetBundleMN.Instance.isLocalAssetLoadFinish() )
		{
			yield return null;
		}
	
		// The canvas is rebuilt before the flag clears, so the first Update after loading already
		// sees the new language's controls.
		MenuViewReset();
		_FontLoadWorking = false;

		yield return null;
	}

	/// <summary>
	/// Shows only the current language's main canvas and fills its controls from the current
	/// settings. z_selectable is the list index that gets focus at the end, 0 (the language
	/// dropdown) by default.
	/// </summary>
	private void MenuViewReset(int z_selectable = 0)
	{
        GameObject[] tlist;

        int t_chr = _objCh;
		// Canvas 0 serves language 0 and any index outside 1 to 7; the other canvases are on only
		// for their own language.
		_optionObjs[0	].SetActive( _langage < 1 || _langage > 7);
		_optionObjs[t_chr	].SetActive( _langage == 1);
		_optionObjs[t_chr*2	].SetActive( _langage == 2);
		_optionObjs[t_chr*3	].SetActive( _langage == 3);
		_optionObjs[t_chr*4	].SetActive( _langage == 4);
		_optionObjs[t_chr*5	].SetActive( _langage == 5);
		_optionObjs[t_chr*6	].SetActive( _langage == 6);
		_optionObjs[t_chr*7	].SetActive( _langage == 7);

        // Picks the canvas whose pad icons OptionCanvasUpdate refreshes, and the control list
        // filled in below.
        switch (_langage)
		{	case 0:
				_optionObjs[0].SetActive(true);
				_optionCanvas = _optionObjs[0];
				tlist = _optionList;
			break;
			case 1:
				_optionObjs[t_chr	].SetActive( true);
				_optionCanvas = _optionObjs[t_chr];
				tlist = _optionListJP;
			break;
			case 2:
				_optionObjs[t_chr*2	].SetActive( true);	
				_optionCanvas = _optionObjs[t_chr*2];
				tlist = _optionListCH1;
			break;	
			case 3:
				_optionObjs[t_chr*3	].SetActive( true);	
				_optionCanvas = _optionObjs[t_chr*3];
				tlist = _optionListCH2;
			break;	
			case 4:
				_optionObjs[t_chr*4	].SetActive( true);	
				_optionCanvas = _optionObjs[t_chr*4];
				tlist = _optionListKOR;
			break;
			case 5:
				_optionObjs[t_chr*5 ].SetActive( true);	
				_optionCanvas = _optionObjs[t_chr*5];
				tlist = _optionListESP;
			break;
			case 6:
				_optionObjs[t_chr*6 ].SetActive( true);	
				_optionCanvas = _optionObjs[t_chr*6];
				tlist = _optionListDE;
			break;
			case 7:
				_optionObjs[t_chr*7 ].SetActive( true);	
				_optionCanvas = _optionObjs[t_chr*7];
				tlist = _optionListFR;
			break;
			default:	 
				_optionObjs[0].SetActive(true);
				_optionCanvas = _optionObjs[t_chr*5];
				tlist = _optionList;
			break;
		}
		
	
		// Shows position 0, which in every language's list maps back to the current language in
		// LangageTo.
		tlist[0].GetComponent<TMP_Dropdown>().value = 0;

        // The remaining controls are set from GameDirector and SoundManager, so reopening the menu
        // always shows the live values.
        tlist[1].GetComponent<TMP_Dropdown>().value = GameDirector.GetResolutionMode();

        tlist[2].GetComponent<Toggle>().isOn = GameDirector.isFullScreen();

        tlist[3].GetComponent<Slider>().value = SoundManager.volume.bgm;

        tlist[4].GetComponent<Slider>().value = SoundManager.volume.se;

        // In full screen the resolution dropdown is disabled and skipped: moving down from the
        // language dropdown goes straight to the full-screen toggle and back. In a window the
        // chain is language → resolution → full screen.
        if(!_switchMenu)
        {	if(GameDirector.isFullScreen()) 
        	{	Navigation tNav = tlist[0].GetComponent<Selectable>().navigation;
				tNav.selectOnDown = tlist[2].GetComponent<Selectable>();
				tlist[0].GetComponent<Selectable>().navigation = tNav;

				tNav = tlist[2].GetComponent<Selectable>().navigation;
				tNav.selectOnUp = tlist[0].GetComponent<Selectable>();
				tlist[2].GetComponent<Selectable>().navigation = tNav;
        		
        	 	tlist[1].GetComponent<TMP_Dropdown>().interactable = false;
        	} 
        	else
        	{	tlist[1].GetComponent<TMP_Dropdown>().interactable = true;
        		Navigation tNav = tlist[0].GetComponent<Selectable>().navigation;
				tNav.selectOnDown = tlist[1].GetComponent<Selectable>();
				tlist[0].GetComponent<Selectable>().navigation = tNav;

				tNav = tlist[2].GetComponent<Selectable>().navigation;
				tNav.selectOnUp = tlist[1].GetComponent<Selectable>();
				tlist[2].GetComponent<Selectable>().navigation = tNav;
        	}
        }

        // The death-log toggle at index 7 is set here as well.
        tlist[7].GetComponent<Toggle>().isOn = GameDirector.isDeathLogOn();


		UIsound.NextSelectSoundMute(1);
		// Sound for the next selection is muted first, so giving focus here plays no cursor sound.
		tlist[z_selectable].GetComponent<Selectable>().Select();
	}

	/// <summary>
	/// Runs once after a language switch. Focus goes to the new language's dropdown, because the
	/// previously selected control may belong to a canvas that was just hidden.
	/// </summary>
	private void LanguageChangeCheck()
	{
		if(_languageChange)
		{
			UIsound.NextSelectSoundMute(1);
			_languageChange = false;

            switch (_langage)
            {
                case 0:
                    _optionList[0].GetComponent<Selectable>().Select(); 
                break;
                case 1:
                    _optionListJP[0].GetComponent<Selectable>().Select(); 
                break;
                case 2:
                    _optionListCH1[0].GetComponent<Selectable>().Select(); 
                break;
                case 3:
                    _optionListCH2[0].GetComponent<Selectable>().Select(); 
                break;
                case 4:
                    _optionListKOR[0].GetComponent<Selectable>().Select(); 
                break;
                case 5:
                    _optionListESP[0].GetComponent<Selectable>().Select(); 
                break;
                case 6:
                    _optionListDE[0].GetComponent<Selectable>().Select(); 
                break;
                case 7:
                    _optionListFR[0].GetComponent<Selectable>().Select(); 
                break;
                default:
                    _optionList[0].GetComponent<Selectable>().Select(); 
                break;
            }
        }
	}

	/// <summary>
	/// Applies the toggle's full-screen state, then rebuilds the menu with MenuViewReset(2). That
	/// re-wires the navigation, enables or disables the resolution dropdown, and keeps focus on the
	/// full-screen toggle.
	/// </summary>
	public void SetFullScreen(GameObject z_obj)
	{	GameDirector.FullScreen(	z_obj.GetComponent<Toggle>().isOn );
        UIsound.NextSelectSoundMute(1);
        switch (_langage)
        {
            case 0:
                _optionList[2].GetComponent<Selectable>().Select();
                break;
            case 1:
                _optionListJP[2].GetComponent<Selectable>().Select();
                break;
            case 2:
                _optionListCH1[2].GetComponent<Selectable>().Select();
                break;
            case 3:
                _optionListCH2[2].GetComponent<Selectable>().Select();
                break;
            case 4:
                _optionListKOR[2].GetComponent<Selectable>().Select();
                break;
            case 5:
                _optionListESP[2].GetComponent<Selectable>().Select();
                break;
            case 6:
                _optionListDE[2].GetComponent<Selectable>().Select();
                break;
            case 7:
                _optionListFR[2].GetComponent<Selectable>().Select();
                break;
            default:
                _optionList[2].GetComponent<Selectable>().Select();
                break;
        }
        // This step makes the navigation and resolution dropdown match the new mode straight away.
        MenuViewReset(2);
		UIsound.SE_PullDown();
	}

	/// <summary>
	/// Applies the death-log toggle and keeps focus on it, at index 7, with the cursor sound muted.
	/// </summary>
	public void SetDeathLog(GameObject z_obj)
	{	
		GameDirector.DethLogEnable(	z_obj.GetComponent<Toggle>().isOn );
        UIsound.NextSelectSoundMute(1);
        
        switch (_langage)
        {
            case 0:
                _optionList[7].GetComponent<Selectable>().Select();
                break;
            case 1:
                _optionListJP[7].GetComponent<Selectable>().Select();
                break;
            case 2:
                _optionListCH1[7].GetComponent<Selectable>().Select();
                break;
            case 3:
                _optionListCH2[7].GetComponent<Selectable>().Select();
                break;
            case 4:
                _optionListKOR[7].GetComponent<Selectable>().Select();
                break;
            case 5:
                _optionListESP[7].GetComponent<Selectable>().Select();
                break;
            case 6:
                _optionListDE[7].GetComponent<Selectable>().Select();
                break;
            case 7:
                _optionListFR[7].GetComponent<Selectable>().Select();
                break;
            default:
                _optionList[7].GetComponent<Selectable>().Select();
                break;
        }
		UIsound.SE_PullDown();
	}

	/// <summary>
	/// Sends the dropdown value to GameDirector.Resolution and keeps focus on the resolution
	/// dropdown at index 1. The menu is not rebuilt.
	/// </summary>
	public void SetResolution( GameObject z_obj)
	{	GameDirector.Resolution(	z_obj.GetComponent<TMP_Dropdown>().value );
        UIsound.NextSelectSoundMute(1);
        switch (_langage)
        {
            case 0:
                _optionList[1].GetComponent<Selectable>().Select();
                break;
            case 1:
                _optionListJP[1].GetComponent<Selectable>().Select();
                break;
            case 2:
                _optionListCH1[1].GetComponent<Selectable>().Select();
                break;
            case 3:
                _optionListCH2[1].GetComponent<Selectable>().Select();
                break;
            case 4:
                _optionListKOR[1].GetComponent<Selectable>().Select();
                break;
            case 5:
                _optionListESP[1].GetComponent<Selectable>().Select();
                break;
            case 6:
                _optionListDE[1].GetComponent<Selectable>().Select();
                break;
            case 7:
                _optionListFR[1].GetComponent<Selectable>().Select();
                break;
            default:
                _optionList[1].GetComponent<Selectable>().Select();
                break;
        }
        UIsound.SE_PullDown();
	}

	/// <summary>
	/// Each frame, passes the active canvas's UIIconsInterface to the OptionPadIcons component on
	/// this object. Nothing is done while the canvas is unset or hidden.
	/// </summary>
	private void OptionCanvasUpdate()
	{
		if(_optionCanvas != null && _optionCanvas.activeInHierarchy)
		{
			UIIconsInterface tIntf = _optionCanvas.GetComponent<UIIconsInterface>();
			// Both components must exist: OptionPadIcons on this object and UIIconsInterface on
			// every language's main canvas.
			GetComponent<OptionPadIcons>().UpdateOptionPadIcon(tIntf);
		}
	}

}
