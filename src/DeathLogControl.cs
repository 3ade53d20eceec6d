/*
 * Shows the player's past deaths on the current stage as markers. After two frames of non-tutorial
 * play it creates one _marker per log entry under this object's first child. From then on it
 * either hides that container or shows it and moves each marker's second child around a small
 * ellipse each frame. Older entries get fainter sprites.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeathLogControl : MonoBehaviour
{
	private GameDirector _director;
	public GameObject _marker;
	private GameObject _canvas;
	private int _seq;
	List<GameObject> _bats;
	private float _timer;
	/// <summary>
	/// True when the previous Proc call found the log enabled; while it is false, Proc restarts
	/// each marker's animation, so turning the log back on replays it.
	/// </summary>
	bool _beforEnable;

	void Start()
	{
		GameObject objDirector = GameObject.Find("Director");
		if (objDirector)
		{
			_director = objDirector.GetComponent<GameDirector>();
		}
		_canvas = this.transform.GetChild(0).gameObject;
		_bats = new List<GameObject>();
	}

	// Update is called once per frame
	void Update()
    {
		// _director is used without a null check here, so a "Director" object must exist; no stage
		// advances during a tutorial.
		if (_director.isTutorial()) { return; }
		
		switch (_seq)
		{
			case 0:
				_seq++;
				break;

			case 1:
				_seq++;
				break;

			case 2:
				CreateMarker();
				_seq++;
				break;

			default:
				Proc();
				break;
		}

    }


	/// <summary>
	/// Maps the body type to an animation state name: 5 counts as 0, and values from 10 up go
	/// through the Ex colour tables. After that, 0 or less gives "another", 1 to 4 give "another2"
	/// to "another5", and 5 or more give "another1"; type 3 gives "another4".
	/// </summary>
	string MakeTextureName()
    {
		string ret = "another";

		int playerCol = GameDirector._playerBodyType;
		if (playerCol == 5)
        {
			playerCol = 0;
        }
		else if (playerCol >= 10)
        {
			int type = playerCol - 10;
			playerCol = GameDirector._ExColorBatColor[GameDirector._ExColorIDTbl[type]];
        }

		if (playerCol > 0)
        {
			if (playerCol >= 5) { playerCol = 0; }
			ret = "another" + (playerCol+1).ToString();
        }

		return ret;
	}

	void CreateMarker()
    {
		if (_director.isTutorial()) { return; }


		int idx = GameDirector._stageID;
		DeathLogData logData = GameDirector._DeathLogData;
		int max = logData.GetLogMax(idx);

		float f_alpha = 1.0f;
		// Starts 0.016 low per entry so that, after the loop adds 0.016 per marker, the newest
		// reaches 1.0; with 10 entries the first gets 0.856.
		f_alpha -= max * 0.016f;
		if (f_alpha < 0) { f_alpha = 0; }

		string textureName = MakeTextureName();

		for (int i=0; i<max; i++)
        {
			// Index 0 is the oldest stored entry, so older deaths get the lower alpha.
			var log = logData.GetLog(idx, i);
			{
				GameObject wk = Instantiate(_marker);
				wk.transform.position = new Vector3(log._x,log._y,0);
				wk.transform.parent = _canvas.transform;
				_bats.Add(wk);

				f_alpha+= 0.016f;
				if (f_alpha > 1.0f) { f_alpha = 1.0f; }
				Transform child = wk.transform.GetChild(1);
				SpriteRenderer sp = child.GetComponent<SpriteRenderer>();
				Color color = sp.color;
				color.a = f_alpha;
				sp.color = color;
				child.GetComponent<Animator>().Play(textureName);
            }
        }


		if (GameDirector._deathLogEnable==0)
        {
			_canvas.SetActive(false);
		}
    }
    void Proc()
    {
		if (GameDirector._deathLogEnable==0)
        {
			_beforEnable = false;
			_canvas.SetActive(false);
			return;
        }

		string textureName = MakeTextureName();

		_canvas.SetActive(true);

		float f_circle = 0.7f;	// 周期sec

		_timer += Time.deltaTime;

		// Wraps the timer into one 0.7 s period, so f_now goes from 0 to 1 once per period.
		while (_timer> f_circle)
        {
			_timer -= f_circle;
        }

		float f_offset = 0.0f;	// 次の角度
		float f_now = _timer / f_circle;

		int offset = 1;
		foreach (var temp in _bats)
        {
			Transform child = temp.transform.GetChild(1);
			
			// Phases step by 0.755 and wrap below 1 (0.755, 0.51, 0.265, 0.02), so neighbouring
			// markers move out of step.
			f_offset += 0.755f;	
			if (f_offset >= 1.0f) { f_offset -= 1.0f; }

			float radian = f_offset + f_now;	// 合成
			if (radian >= 1.0f) { radian -= 1.0f; }

			float f_x = Mathf.Sin(radian * 3.1415927f * 2.0f) * 0.12f;
			float f_y = Mathf.Cos(radian * 3.1415927f * 2.0f) * 0.06f;

			Vector3 pos = child.localPosition;
			// offset flips sign per marker, so every second marker swings the other way
			// horizontally.
			pos.x = f_y * offset;
			pos.y = 0.75f + f_x;

			child.localPosition = pos;

			if (!_beforEnable)
            {
				child.GetComponent<Animator>().Play(textureName);
			}

			offset *= (-1);
		}

		_beforEnable = true;
	}

}
