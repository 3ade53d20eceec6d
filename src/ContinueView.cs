/*
 * A state machine driven by Update shows a continue countdown or a game-over message.
 * SetUpContinue enters state 1, where the count starts at 10 and drops once per second. Once the
 * count drops below 0, state 2 hides the text and returns to idle state 0. Without APM mode,
 * Submit chooses continue (state 10). SetUpGameOver enters state 11, which ends after 2 seconds or
 * a button press. Callers poll isWorkEnd and isContinue.
 */
using UnityEngine;
using TMPro;

public class ContinueView : MonoBehaviour
{
	public TextMeshProUGUI _Continue;
	public TextMeshProUGUI _ContinueNumber;
	public TextMeshProUGUI _GameOver;
	float _timer;
	int _continueCount;
	int _state = 0;

	float _inputWait;

	// Start is called before the first frame update
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		switch (_state)
		{
			case 1:
				// APM_Update may itself restart the countdown or jump to state 10, so the state is
				// checked again afterwards.
				bool match = APM_Update();

				if (_state != 1)
				{
					break;
				}
				_timer += Time.deltaTime;
				if( _inputWait > 0 )
				{
					_inputWait -= Time.deltaTime;
				}

				// In APM mode with a count of 7 or more, only time lowers the count. Otherwise a
				// Cancel or Submit press lowers it too, after a 0.2 s wait. The wait gates only
				// the presses, because && binds tighter than ||.
				if( match == true && _continueCount >= 7 )
				{
					if (_timer >= 1.0f )
					{
						_continueCount--;
						_timer = 0.0f;
					}
				}
				else if ( _timer >= 1.0f || (InputEX.GetButtonDown("Cancel") || InputEX.GetButtonDown("Submit")) && (_inputWait <= 0))
				{
					_continueCount--;
					_timer = 0.0f;
					_inputWait = 0.2f;
				}

				int cn = _continueCount;
				if (cn < 0)
					cn = 0;
				_ContinueNumber.text = cn.ToString("00");

				// The count has to reach -1 to finish; the display clamps it to 00.
				if (_continueCount < 0)
				{
					_timer = 0;
					_state++;
				}
				else if (InputEX.GetButtonDown("Submit") && match == false)
				{
					_state = 10;
				}
				break;
			case 2:
				_Continue.enabled = false;
				_ContinueNumber.enabled = false;
				_state = 0;
				break;

			case 11:
				_timer += Time.deltaTime;
				if (_timer >= 2.0f || InputEX.GetButtonDown("Cancel") || InputEX.GetButtonDown("Submit"))
				{
					_state = 0;
				}
				break;

			default:
				break;
		}
	}

	public void SetUpContinue()
	{
		_timer = 0.0f;
		_continueCount = 10;
		_Continue.enabled = true;
		_ContinueNumber.enabled = true;
		_GameOver.enabled = false;
		_ContinueNumber.text = "10";

		GameDirector.CreditsFlagClear();
		_state = 1;
	}
	public bool isWorkEnd()
	{
		// State 0 means idle, either after the countdown ran out or after game over was dismissed;
		// state 10 means continue was chosen.
		if (_state == 0 || _state == 10)
		{
			return true;
		}
		return false;
	}
	public bool isContinue()
	{
		if (_state == 10)
		{
			return true;
		}
		return false;
	}

	public void SetUpGameOver()
	{
		_timer = 0.0f;
		_Continue.enabled = false;
		_ContinueNumber.enabled = false;
		_GameOver.enabled = true;
		_state = 11;
	}

	/// <summary>
	/// Returns true whenever APM mode is on, which disables the Submit-to-continue branch. Added
	/// credits restart the countdown at 10; enough credits plus the start button pick continue.
	/// </summary>
	bool APM_Update()
	{
		if (GameDirector.isAPM_enabled() == false)
		{
			return false;
		}
		if (GameDirector.isCreditsAdd())
		{
			Debug.Log("** Continue in Credits Add ");
			SetUpContinue();
		}
		else if (GameDirector.isContinueCreditsEnough() && GameDirector.isPressStartButton())
		{
			UIsound.SE_Exact();
			Debug.Log("** Continue in Press Start Button");
			_state = 10;
		}
		return true;
	}

}
