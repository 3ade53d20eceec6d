/*
 * Lets the player pick a difficulty with left and right input and shows its name and area label.
 * On every enable it rebuilds the list of choosable difficulties from
 * GameDirector._GameLevelViewCallType. Mode 0 allows all three; any other mode allows only the
 * difficulties whose reach value for 5 is nonzero. Each cursor move writes
 * GameDirector._DifficultyLevel at once.
 */
using UnityEngine;
using TMPro;

public class DifficultySelectView : MonoBehaviour
{
	private GameDirector _director;
	//
	public TextMeshProUGUI _DifficultyText;
	public TextMeshProUGUI _SectionText;

	private string[] _diffText = { "VERY EASY", "EASY", "NORMAL" };
	private string[] _SectionTextType = { "AREA 2", "AREA 3", "FINAL" };

	/// <summary>
	/// Maps cursor positions to difficulty types 0 to 2; only the first _DiffEnableRange entries
	/// are valid.
	/// </summary>
	private int[] _DiffEnableList = { 0, 1, 2 };
	private int _DiffEnableRange = 3;

	float _inputBool;
	int _order;
	int _order_old;

	private void Awake()
	{
		init();
	}
	private void OnEnable()
	{
		init();
	}
	private void init()
	{
		GameObject objDirector = GameObject.Find("Director");
		if (objDirector)
		{
			_director = objDirector.GetComponent<GameDirector>();
		}
		ProcModeSetUp(GameDirector._GameLevelViewCallType);
	}


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		float _dir = InputEX.GetAxisRaw("Horizontal");
		_dir = Mathf.Floor(_dir);

		if (InputEX.isDirLeft(0))
        {
			_dir = -1;
		}
		else if(InputEX.isDirRight(0))
        {
			_dir = 1;
		}
		else
        {
			_dir = 0;
		}
		int max = _DiffEnableRange;
		// Moves only when the direction differs from last frame's, so holding a direction moves
		// the cursor once.
		if (_dir < 0 && _dir != _inputBool)
		{
			// Adding max - 1 steps back with wrap: with three choices, position 0 goes to 2.
			_order += (max - 1);
			_order %= max;

			GameDirector._DifficultyLevel = GameDirector._DiffList[_DiffEnableList[_order]];
			_director.gameObject.GetComponent<UIsound>().SE_Selectable();
		}
		else if (_dir > 0 && _dir != _inputBool)
		{
			_order++;
			_order %= max;

			GameDirector._DifficultyLevel = GameDirector._DiffList[_DiffEnableList[_order]];
			_director.gameObject.GetComponent<UIsound>().SE_Selectable();
		}
		ViewUpDate();
		_inputBool = _dir;
	}

	/// <summary>
	/// Texts change only on a cursor change or when forced, as ProcModeSetUp does after rebuilding.
	/// </summary>
	private void ViewUpDate(bool z_force = false)
	{
		if (_order != _order_old || z_force)
		{
			int type = _DiffEnableList[_order];
			_DifficultyText.text = _diffText[type];
			_SectionText.text = _SectionTextType[type];
		}
		_order_old = _order;
	}


	/// <summary>
	/// Returns the index of the current level in _DiffList, or the list's length when it is absent.
	/// </summary>
	private int GetOrder()
    {
		{
			int ret = 0;
			foreach (var uWk in GameDirector._DiffList)
            {
				if (uWk == GameDirector._DifficultyLevel)
				{
					return ret;
				}
				ret++;
			}
			return ret;
		}
	}

	public void ProcModeSetUp(int z_mode)
    {
		switch (z_mode)
        {
			case 0:
				_DiffEnableList[0] = 0;
				_DiffEnableList[1] = 1;
				_DiffEnableList[2] = 2;
				_DiffEnableRange = 3;
				_order = GetOrder();
				break;
			default:
				{
					if (_director == null)
					{
						GameObject objDirector = GameObject.Find("Director");
						_director = objDirector.GetComponent<GameDirector>();
					}
					int para0 = _director.GetEnableReachStageMax(5, GameDirector.DIFF_ST.VERY_EASY);
					int para1 = _director.GetEnableReachStageMax(5, GameDirector.DIFF_ST.EASY);
					int para2 = _director.GetEnableReachStageMax(5, GameDirector.DIFF_ST.NORMAL);

					int now = 0;
					if (para0 != 0)
					{
						_DiffEnableList[now] = 0;
						now++;
					}
					if (para1 != 0)
					{
						_DiffEnableList[now] = 1;
						now++;
					}
					if (para2 != 0)
					{
						_DiffEnableList[now] = 2;
						now++;
					}
					_DiffEnableRange = now;
					_order = GetOrder();
					bool isIn = false;
					// Turns the level index from GetOrder into a cursor position by matching it
					// with the stored difficulty types.
					for (int i = 0; i < _DiffEnableRange; i++)
					{
						if (_DiffEnableList[i] == _order && !isIn)
						{
							_order = i;
							isIn = true;
						}
					}
					// If the current level is not choosable, the last choosable one is selected
					// and written back.
					if (!isIn)
					{
						_order = _DiffEnableRange - 1;
						GameDirector._DifficultyLevel = GameDirector._DiffList[_DiffEnableList[_order]];
					}
				}
				break;

		}

	ViewUpDate(true);
	}
}
