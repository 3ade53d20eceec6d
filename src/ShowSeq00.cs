/*
 * Runs a scripted scene of six characters as a time-driven state machine. init creates and places
 * the characters, and each Proc call adds elapsed time to _time and handles the current _seq step.
 * phase00 and phase01 each start a movement by issuing SetMove, SetAnime and SetPriority to the
 * characters' ShowCharControl components, then reset _time and _phaseSeq. phase00_proc and
 * phase01_proc run on every call during their phase and fire timed animation changes against that
 * reset _time. Proc returns true while the scene runs and false once _seq moves past its last
 * step.
 */
using UnityEngine;
using System.Collections.Generic;
public class ShowSeq00 : ShowSeqBase
{
	public override void init ()
	{
		// Six characters are created, and the later GetGameObject calls use indices 0 to 5;
		// argument 2 is passed twice, giving two characters from the same argument.
		_objList = new List<GameObject> ();
		CreateChara (0);
		CreateChara (1);
		CreateChara (2);
		CreateChara (2);
		CreateChara (5);
		CreateChara (6);
		PlayerTextureUpdate (0);

		// The second SetPos argument is 1 or -1, the same values phase01 later passes to
		// SetDirection; objects 0 and 1 start on opposite sides, at x = -16 and x = 16, with
		// opposite direction values.
		this.GetGameObject (0).GetComponent<ShowCharControl> ().SetPos (new Vector3 (-16.0f, 0, 0), 1);
		this.GetGameObject (1).GetComponent<ShowCharControl> ().SetPos (new Vector3 (16.0f, 0, 0), -1);

		// Objects 2, 3 and 4 start further left than object 0, 3 units apart, with object 4 raised
		// to y = 3; object 5 starts furthest left at x = -28.
		this.GetGameObject (2).GetComponent<ShowCharControl> ().SetPos (new Vector3 (-19.0f, 0, 0), 1);
		this.GetGameObject (3).GetComponent<ShowCharControl> ().SetPos (new Vector3 (-22.0f, 0, 0), 1);
		this.GetGameObject (4).GetComponent<ShowCharControl> ().SetPos (new Vector3 (-19.0f, 3.0f, 0), 1);

		this.GetGameObject (5).GetComponent<ShowCharControl> ().SetPos (new Vector3 (-28.0f, 0, 0), 1);
	}

	/// <summary>
	/// Steps: 0 clears _time; 1 waits 1 s, then starts phase00; 2 runs phase00_proc for
	/// phase00_len; 3 waits 1 s, then starts phase01; 4 runs phase01_proc for phase01_len; 5 waits
	/// 2 s; 6 advances once more, so the following call reaches default and returns false.
	/// </summary>
	public override bool Proc ()
	{
		// Time.deltaTime is the real time since the last frame, so the thresholds below are in
		// seconds of play.
		_time += Time.deltaTime;
		switch (_seq) {
		case 0:
			// The first call only zeroes _time, so the 1 s wait in step 1 counts from this call.
			_time = 0.0f;
			_seq++;
			break;
		case 1:
			if (_time >= 1.0f) {
				_time = 0.0f;
				// phase00 also resets _time and sets _phaseSeq to 0, which phase00_proc needs in
				// order to start its timeline from its first step.
				phase00 ();
				_seq++;
			}
			break;
		case 2:
			phase00_proc ();
			// With phase00_len = 5, this step lasts 5 s after phase00 started, which is past
			// phase00_proc's last threshold at 4 s.
			if (_time >= phase00_len) {
				_time = 0.0f;
				_seq++;
			}
			break;
		case 3:
			// _time is not reset here because phase01 zeroes it itself.
			if (_time >= 1.0f) {
				phase01 ();
				_seq++;
			}
			break;
		case 4:
			phase01_proc ();
			if (_time >= phase01_len) {
				// Setting _seq to 100 makes the default case return false on the next call, which
				// skips AreaNamePut and the 2 s wait.
				if (_enableMapWork) {
					_seq = 100;
				} else {
					_director.AreaNamePut ();
					_time = 0.0f;
					_seq++;
				}
			}
			break;
		case 5:
			if (_time >= 2.0f) {
				_seq++;
			}
			break;
		case 6:
			_seq++;
			break;
		default:
			return(false);
		}
		return(true);
	}


	private const float phase00_len = 5.0f;

	/// <summary>
	/// Four characters get a 5 s move, such as object 0 going from -16 to 28. Object 5 instead
	/// covers 44 units (from -28 to 16) in 4 s. Object 1 gets no move and stays at x = 16.
	/// </summary>
	void phase00 ()
	{
		this.GetGameObject (0).GetComponent<ShowCharControl> ().SetMove (new Vector3 (28.0f, 0, 0), 5.0f);
		this.GetGameObject (2).GetComponent<ShowCharControl> ().SetMove (new Vector3 (22.0f, 0, 0), 5.0f);
		this.GetGameObject (3).GetComponent<ShowCharControl> ().SetMove (new Vector3 (19.0f, 0, 0), 5.0f);
		this.GetGameObject (4).GetComponent<ShowCharControl> ().SetMove (new Vector3 (16.0f, 3.0f, 0), 5.0f);
		this.GetGameObject (5).GetComponent<ShowCharControl> ().SetMove (new Vector3 (16.0f, 0, 0), 4.0f);

		this.GetGameObject (5).GetComponent<ShowCharControl> ().SetPriority (10);

		this.GetGameObject (0).GetComponent<ShowCharControl> ().SetAnime ("walk");
		this.GetGameObject (2).GetComponent<ShowCharControl> ().SetAnime ("walk");
		this.GetGameObject (3).GetComponent<ShowCharControl> ().SetAnime ("walk");
		this.GetGameObject (4).GetComponent<ShowCharControl> ().SetAnime ("walk");
		this.GetGameObject (5).GetComponent<ShowCharControl> ().SetAnime ("walk");

			
		_time = 0.0f;
		_phaseSeq = 0;

	}

	/// <summary>
	/// Each call checks only the threshold of the current _phaseSeq case, so at most one step fires
	/// per call. After step 7, _phaseSeq is 8, which matches no case. Attacks rotate every 0.5 s
	/// through objects 3, 2 and 5, and each is switched back to walk at the next step; objects 0
	/// and 4 keep walking throughout.
	/// </summary>
	void phase00_proc ()
	{
		switch (_phaseSeq) {
		case 0:
			if (_time >= 0.5f) {
				this.GetGameObject (3).GetComponent<ShowCharControl> ().SetAnime ("attack");
				_phaseSeq++;
			}
			break;
		case 1:
			if (_time >= 1.0f) {
				this.GetGameObject (3).GetComponent<ShowCharControl> ().SetAnime ("walk");
				this.GetGameObject (2).GetComponent<ShowCharControl> ().SetAnime ("attack");
				_phaseSeq++;
			}
			break;
		case 2:
			if (_time >= 1.5f) {
				this.GetGameObject (2).GetComponent<ShowCharControl> ().SetAnime ("walk");
				this.GetGameObject (5).GetComponent<ShowCharControl> ().SetAnime ("attack");
				_phaseSeq++;
			}
			break;
		case 3:
			if (_time >= 2.0f) {
				this.GetGameObject (3).GetComponent<ShowCharControl> ().SetAnime ("attack");
				this.GetGameObject (5).GetComponent<ShowCharControl> ().SetAnime ("walk");
				_phaseSeq++;
			}
			break;
		case 4:
			if (_time >= 2.5f) {
				this.GetGameObject (3).GetComponent<ShowCharControl> ().SetAnime ("walk");
				this.GetGameObject (2).GetComponent<ShowCharControl> ().SetAnime ("attack");
				_phaseSeq++;
			}
			break;
		case 5:
			if (_time >= 3.0f) {
				this.GetGameObject (2).GetComponent<ShowCharControl> ().SetAnime ("walk");
				this.GetGameObject (5).GetComponent<ShowCharControl> ().SetAnime ("attack");
				_phaseSeq++;
			}
			break;
		case 6:
			if (_time >= 3.5f) {
				this.GetGameObject (3).GetComponent<ShowCharControl> ().SetAnime ("attack");
				this.GetGameObject (5).GetComponent<ShowCharControl> ().SetAnime ("walk");
				_phaseSeq++;
			}
			break;
			
		case 7:
			if (_time >= 4.0f) {
				this.GetGameObject (3).GetComponent<ShowCharControl> ().SetAnime ("walk");
				_phaseSeq++;
			}
			break;
		}
		
		return;
	}

	/// <summary>
	/// Reverses the scene. Objects 0, 2, 3 and 4 turn to direction -1 where they stand, while
	/// objects 1 and 5 are placed at x = 25 facing -1. Object 1 gets no SetMove here because
	/// phase01_proc moves it in steps. Resetting _phaseSeq is required because phase00_proc left it
	/// at 8.
	/// </summary>
	void phase01 ()
	{
		this.GetGameObject (0).GetComponent<ShowCharControl> ().SetDirection (-1);
		this.GetGameObject (1).GetComponent<ShowCharControl> ().SetPos (new Vector3 (25.0f, 0, 0), -1);
		this.GetGameObject (2).GetComponent<ShowCharControl> ().SetDirection (-1);
		this.GetGameObject (3).GetComponent<ShowCharControl> ().SetDirection (-1);
		this.GetGameObject (4).GetComponent<ShowCharControl> ().SetDirection (-1);
		this.GetGameObject (5).GetComponent<ShowCharControl> ().SetPos (new Vector3 (25.0f, 0, 0), -1);
		
		this.GetGameObject (0).GetComponent<ShowCharControl> ().SetMove (new Vector3 (-16.0f, 0, 0), 6.0f);
		this.GetGameObject (2).GetComponent<ShowCharControl> ().SetMove (new Vector3 (-22.0f, 0, 0), 5.0f);
		this.GetGameObject (3).GetComponent<ShowCharControl> ().SetMove (new Vector3 (-25.0f, 0, 0), 5.0f);
		this.GetGameObject (4).GetComponent<ShowCharControl> ().SetMove (new Vector3 (-16.0f, 3.0f, 0), 4.0f);
		this.GetGameObject (5).GetComponent<ShowCharControl> ().SetMove (new Vector3 (-19.0f, 0, 0), 4.0f);
		
		this.GetGameObject (5).GetComponent<ShowCharControl> ().SetPriority (10);
		this.GetGameObject (1).GetComponent<ShowCharControl> ().SetPriority (3);
		
		this.GetGameObject (0).GetComponent<ShowCharControl> ().SetAnime ("walk");
		this.GetGameObject (1).GetComponent<ShowCharControl> ().SetAnime ("walk");
		this.GetGameObject (2).GetComponent<ShowCharControl> ().SetAnime ("walk");
		this.GetGameObject (3).GetComponent<ShowCharControl> ().SetAnime ("walk");
		this.GetGameObject (4).GetComponent<ShowCharControl> ().SetAnime ("walk");
		this.GetGameObject (5).GetComponent<ShowCharControl> ().SetAnime ("walk");
		
		_time = 0.0f;
		_phaseSeq = 0;
	}
	private const float phase01_len = 6.0f;

	/// <summary>
	/// Moves object 1 from x = 25 in five steps one second apart, starting at 0.5 s. Each target is
	/// 8.8 less than the last: 25 - 8.8 = 16.2, then 7.4, -1.4, -10.2 and -19.0, so 7.3999996f is
	/// 7.4 within float rounding. Each step passes a 0.5 duration, half the spacing between steps.
	/// </summary>
	void phase01_proc ()
	{
		switch (_phaseSeq) {
		case 0:
			if (_time >= 0.5f) {
				this.GetGameObject (1).GetComponent<ShowCharControl> ().SetStep (new Vector3 (16.2f, 0, 0), 0.5f, "wait");
				this.GetGameObject (1).GetComponent<ShowCharControl> ().SetAnime ("jump_tame");
				_phaseSeq++;
			}
			break;
		case 1:
			if (_time >= 1.5f) {
				this.GetGameObject (1).GetComponent<ShowCharControl> ().SetStep (new Vector3 (7.3999996f, 0, 0), 0.5f, "wait");
				this.GetGameObject (1).GetComponent<ShowCharControl> ().SetAnime ("jump_tame");
				_phaseSeq++;
			}
			break;
		case 2:
			if (_time >= 2.5f) {
				this.GetGameObject (1).GetComponent<ShowCharControl> ().SetStep (new Vector3 (-1.4000015f, 0, 0), 0.5f, "wait");
				this.GetGameObject (1).GetComponent<ShowCharControl> ().SetAnime ("jump_tame");
				_phaseSeq++;
			}
			break;
		case 3:
			if (_time >= 3.5f) {
				this.GetGameObject (1).GetComponent<ShowCharControl> ().SetStep (new Vector3 (-10.200001f, 0, 0), 0.5f, "wait");
				this.GetGameObject (1).GetComponent<ShowCharControl> ().SetAnime ("jump_tame");
				
				_phaseSeq++;
			}
			break;
			
		case 4:
			// The last step starts at 4.5 s, leaving 1.5 s before Proc ends the phase at
			// phase01_len = 6.
			if (_time >= 4.5f) {
				this.GetGameObject (1).GetComponent<ShowCharControl> ().SetStep (new Vector3 (-19.0f, 0, 0), 0.5f, "wait");
				this.GetGameObject (1).GetComponent<ShowCharControl> ().SetAnime ("jump_tame");
				
				_phaseSeq++;
			}
			break;
		}
		
		return;
	}

}
