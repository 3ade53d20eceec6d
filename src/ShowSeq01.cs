/*
 * Runs a second scripted scene with fourteen characters as a time-driven state machine. init
 * creates and places them, with a group of six packed to the right and two more held in reserve.
 * Each Proc call advances _time and steps _seq through two phases. In phase00, phase00 walks
 * characters to the right while phase00_proc hops object 1 across in fixed strides. In phase01,
 * phase01 re-places most characters and sends them left, and phase01_proc rotates attack
 * animations through small groups and launches object 12 from object 11's current position. Each
 * phase method zeroes the shared _time and _phaseSeq before its _proc companion runs.
 */
using UnityEngine;
using System.Collections.Generic;
public class ShowSeq01 : ShowSeqBase
{
	public override void init ()
	{
		// Six characters are created first, and indices 0 to 5 are placed below; argument 2 is
		// passed twice.
		_objList = new List<GameObject> ();
		CreateChara (0);
		CreateChara (1);
		CreateChara (5);
		CreateChara (6);
		CreateChara (2);
		CreateChara (2);
		PlayerTextureUpdate (0);
		
		// All six start on the left, between x = -34 and x = -16, with direction 1; object 2 is
		// raised to y = 2.
		this.GetGameObject (0).GetComponent<ShowCharControl> ().SetPos (new Vector3 (-34.0f, 0, 0), 1);
		this.GetGameObject (1).GetComponent<ShowCharControl> ().SetPos (new Vector3 (-28.0f, 0, 0), 1);
		this.GetGameObject (2).GetComponent<ShowCharControl> ().SetPos (new Vector3 (-16.0f, 2.0f, 0), 1);
		this.GetGameObject (3).GetComponent<ShowCharControl> ().SetPos (new Vector3 (-25.0f, 0, 0), 1);
		this.GetGameObject (4).GetComponent<ShowCharControl> ().SetPos (new Vector3 (-19.0f, 0, 0), 1);
		this.GetGameObject (5).GetComponent<ShowCharControl> ().SetPos (new Vector3 (-16.0f, 0, 0), 1);
	
		// Six more characters are created, five from argument 2 and one from argument 3, before
		// the loop positions indices 6 to 11.
		CreateChara (2);
		CreateChara (2);
		CreateChara (2);
		CreateChara (2);
		CreateChara (2);

		CreateChara (3);

		// j runs from 6 to 11, and each character is placed 1 unit further right and one priority
		// lower: i = 0 puts object 6 at x = 22 with priority 9, and i = 5 puts object 11 at x = 27
		// with priority 4.
		for (int i = 0; i<6; i++) {
			int j = i + 6;
			this.GetGameObject (j).GetComponent<ShowCharControl> ().SetPos (new Vector3 (22.0f + i * 1.0f, 0, 0), -1);
			this.GetGameObject (j).GetComponent<ShowCharControl> ().SetPriority (9 - i);
		}
		// Lifts object 11 to priority 12, above the loop's range. This is the same priority
		// phase01_proc later gives object 12 when it launches from object 11's position.
		this.GetGameObject (11).GetComponent<ShowCharControl> ().SetPriority (12);

		// Object 12 waits at x = 22 until phase01_proc repositions it.
		CreateChara (10);
		this.GetGameObject (12).GetComponent<ShowCharControl> ().SetPos (new Vector3 (22.0f,0, 0), -1);

		CreateChara (9);
		// Object 13 starts off to the right at (31, 2) with direction 1, and phase01 later moves
		// it left.
		this.GetGameObject (13).GetComponent<ShowCharControl> ().SetPos (new Vector3 (31.0f, 2.0f, 0), 1);
	}
		
	/// <summary>
	/// Steps: 0 clears _time; 1 waits 1 s and starts phase00; 2 runs phase00_proc for 6 s; 3 starts
	/// phase01; 4 runs phase01_proc for 6 s, then either jumps to 100 or calls AreaNamePut; 5 waits
	/// 2 s; 6 advances, so the next call hits default and returns false.
	/// </summary>
	public override bool Proc()
	{
		// Time.fixedDeltaTime is the constant fixed timestep, so each call adds the same amount
		// whatever the real frame time.
		_time += Time.fixedDeltaTime;
		switch (_seq) {
		case 0:
			_time = 0.0f;
			_seq++;
			break;
		case 1:
			if (_time >= 1.0f) {
				_time = 0.0f;
				phase00();
				_seq++;
			}
			break;
		case 2:
			phase00_proc();
			if (_time >= phase00_len) {
				_time = 0.0f;
				_seq++;
			}
			break;
		case 3:
			// _time was just reset to 0 in step 2, so this condition holds on the next call and
			// phase01 starts with no pause.
			if (_time >= 0.0f) {
				phase01 ();
				_seq++;
			}
			break;
		case 4:
			phase01_proc();
			if (_time >= phase01_len) {
				// _seq = 100 matches no case, so the next call returns false without calling
				// AreaNamePut.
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

	private const float phase00_len = 6.0f;
	private const float phase01_len = 6.0f;
	
	/// <summary>
	/// Only objects 0 and 4 get a move: object 0 covers 50 units (-34 to 16) in 5.7 s, and object 4
	/// covers 38 units (-19 to 19) in 5 s. Objects 5, 2 and 3 get the walk animation without a
	/// SetMove, and object 1 is moved by phase00_proc.
	/// </summary>
	void phase00()
	{
		this.GetGameObject (0).GetComponent<ShowCharControl> ().SetMove (new Vector3 (16.0f, 0, 0), 5.7f);
		this.GetGameObject (4).GetComponent<ShowCharControl> ().SetMove (new Vector3 (19.0f, 0, 0), 5.0f);
		
		this.GetGameObject (1).GetComponent<ShowCharControl> ().SetPriority (3);
		this.GetGameObject (3).GetComponent<ShowCharControl> ().SetPriority (10);
		
		this.GetGameObject (0).GetComponent<ShowCharControl> ().SetAnime ("walk");
		this.GetGameObject (4).GetComponent<ShowCharControl> ().SetAnime ("walk");
		this.GetGameObject (5).GetComponent<ShowCharControl> ().SetAnime ("walk");
		this.GetGameObject (2).GetComponent<ShowCharControl> ().SetAnime ("walk");
		this.GetGameObject (3).GetComponent<ShowCharControl> ().SetAnime ("walk");
		
		_time = 0.0f;
		_phaseSeq = 0;
		
	}
	
	void phase00_proc()
	{
		// Hop targets are l_area plus multiples of 8.8: the first step gives -26.5 + 8.8 = -17.7,
		// and the fifth, at 4.5 s, gives -26.5 + 44.0 = 17.5. Object 1 starts at -28. Steps fire
		// one second apart from 0.5 s, at most one per call, each with a 0.5 duration.
		float l_area = -26.5f;
		
		switch (_phaseSeq) {
		case 0:
			if(_time >= 0.5f)
			{
				this.GetGameObject (1).GetComponent<ShowCharControl> ().SetStep (new Vector3 (l_area+8.8f, 0, 0), 0.5f, "wait");
				this.GetGameObject (1).GetComponent<ShowCharControl> ().SetAnime ("jump_tame");
				_phaseSeq++;
			}
			break;
		case 1:
			if(_time >= 1.5f)
			{
				this.GetGameObject (1).GetComponent<ShowCharControl> ().SetStep (new Vector3 (l_area + 17.6f, 0, 0), 0.5f, "wait");
				this.GetGameObject (1).GetComponent<ShowCharControl> ().SetAnime ("jump_tame");
				_phaseSeq++;
			}
			break;
		case 2:
			if(_time >= 2.5f)
			{
				this.GetGameObject (1).GetComponent<ShowCharControl> ().SetStep (new Vector3 (l_area + 26.4f, 0, 0), 0.5f, "wait");
				this.GetGameObject (1).GetComponent<ShowCharControl> ().SetAnime ("jump_tame");
				_phaseSeq++;
			}
			break;
		case 3:
			if(_time >= 3.5f)
			{
				this.GetGameObject (1).GetComponent<ShowCharControl> ().SetStep (new Vector3 (l_area + 35.2f, 0, 0), 0.5f, "wait");
				this.GetGameObject (1).GetComponent<ShowCharControl> ().SetAnime ("jump_tame");
				
				_phaseSeq++;
			}
			break;
			
		case 4:
			if(_time >= 4.5f)
			{
				this.GetGameObject (1).GetComponent<ShowCharControl> ().SetStep (new Vector3 (l_area + 44.0f, 0, 0), 0.5f, "wait");
				this.GetGameObject (1).GetComponent<ShowCharControl> ().SetAnime ("jump_tame");
				
				_phaseSeq++;
			}
			break;
		}
		
		return;
	}

/// <summary>
/// Re-places the cast for a right-to-left pass. Objects 0 and 1 jump to x = 16 and x = 19 facing -1
/// and walk left; object 2 only turns; object 3 is placed at x = 31 without a move. The loop
/// overwrites the init positions of objects 4 to 11. Resetting _phaseSeq matters because
/// phase00_proc left it at 5.
/// </summary>
void phase01()
	{
		
		this.GetGameObject (0).GetComponent<ShowCharControl> ().SetPos (new Vector3 (16.0f, 0, 0), -1);
		this.GetGameObject (1).GetComponent<ShowCharControl> ().SetPos (new Vector3 (19.0f, 0, 0), -1);
		this.GetGameObject (2).GetComponent<ShowCharControl> ().SetDirection (-1);
		this.GetGameObject (3).GetComponent<ShowCharControl> ().SetPos (new Vector3 (31.0f, 0, 0), -1);
		
		this.GetGameObject (0).GetComponent<ShowCharControl> ().SetMove (new Vector3 (-25.0f, 0, 0), 3.8f);
		this.GetGameObject (1).GetComponent<ShowCharControl> ().SetMove (new Vector3 (-22.0f, 0, 0), 4.0f);

		// j runs from 4 to 11 with 1.4-unit spacing. Each starts at 22 + 1.4i and targets -26 +
		// 1.4i, so every one travels 48 units in 5 s and the spacing is kept. For example, i = 7
		// places object 11 at x = 31.8 and sends it to -16.2.
		for (int i = 0; i<8; i++) {
			int j = i + 4;
			this.GetGameObject (j).GetComponent<ShowCharControl> ().SetPos (new Vector3 (22.0f + i * 1.4f, 0, 0), -1);
			this.GetGameObject (j).GetComponent<ShowCharControl> ().SetMove (new Vector3 (-26.0f + i * 1.4f, 0, 0), 5.0f);
			this.GetGameObject (j).GetComponent<ShowCharControl> ().SetAnime ("walk");
		}
		// Object 13 stays at y = 2 and travels from x = 31 to x = -17, 48 units, in 4.2 s.
		this.GetGameObject (13).GetComponent<ShowCharControl> ().SetMove (new Vector3 (-17.0f, 2.0f, 0), 4.2f);

		this.GetGameObject (3).GetComponent<ShowCharControl> ().SetPriority (10);
		this.GetGameObject (1).GetComponent<ShowCharControl> ().SetPriority (3);
		
		this.GetGameObject (0).GetComponent<ShowCharControl> ().SetAnime ("walk");
		this.GetGameObject (1).GetComponent<ShowCharControl> ().SetAnime ("walk");
		this.GetGameObject (2).GetComponent<ShowCharControl> ().SetAnime ("walk");
		this.GetGameObject (3).GetComponent<ShowCharControl> ().SetAnime ("walk");
		
		_time = 0.0f;
		_phaseSeq = 0;
	}
	/// <summary>
	/// Attack animations rotate every 0.5 s through the groups {3, 7}, {5, 8, 10}, {4, 9, 3} and
	/// {6, 11}, then {3, 7}, {5, 8, 10} and {4, 9, 3} again. Each group is switched back to walk
	/// when the next one starts, and step 7 at 4 s ends the cycle. One case runs per call, and
	/// after step 7 _phaseSeq matches no case.
	/// </summary>
	void phase01_proc()
	{
		switch (_phaseSeq) {
		case 0:
			if(_time >= 0.5f)
			{
				this.GetGameObject (3).GetComponent<ShowCharControl> ().SetAnime ("attack");

				this.GetGameObject (7).GetComponent<ShowCharControl> ().SetAnime ("attack");
				_phaseSeq++;
			}
			break;
		case 1:
			if(_time >= 1.0f)
			{
				this.GetGameObject (3).GetComponent<ShowCharControl> ().SetAnime ("walk");
				this.GetGameObject (7).GetComponent<ShowCharControl> ().SetAnime ("walk");

				this.GetGameObject (5).GetComponent<ShowCharControl> ().SetAnime ("attack");
				this.GetGameObject (8).GetComponent<ShowCharControl> ().SetAnime ("attack");
				this.GetGameObject (10).GetComponent<ShowCharControl> ().SetAnime ("attack");
				_phaseSeq++;
			}
			break;
		case 2:
			if(_time >= 1.5f)
			{
				this.GetGameObject (5).GetComponent<ShowCharControl> ().SetAnime ("walk");
				this.GetGameObject (8).GetComponent<ShowCharControl> ().SetAnime ("walk");
				this.GetGameObject (10).GetComponent<ShowCharControl> ().SetAnime ("walk");

				this.GetGameObject (4).GetComponent<ShowCharControl> ().SetAnime ("attack");
				this.GetGameObject (9).GetComponent<ShowCharControl> ().SetAnime ("attack");
				this.GetGameObject (3).GetComponent<ShowCharControl> ().SetAnime ("attack");

				_phaseSeq++;
			}
			break;
		case 3:
			if(_time >= 2.0f)
			{
				this.GetGameObject (4).GetComponent<ShowCharControl> ().SetAnime ("walk");
				this.GetGameObject (9).GetComponent<ShowCharControl> ().SetAnime ("walk");

				this.GetGameObject (3).GetComponent<ShowCharControl> ().SetAnime ("walk");

				this.GetGameObject (6).GetComponent<ShowCharControl> ().SetAnime ("attack");
				this.GetGameObject (11).GetComponent<ShowCharControl> ().SetAnime ("attack");
				_phaseSeq++;
			}
			break;
		
		case 4:
			if(_time >= 2.5f)
			{
				this.GetGameObject (6).GetComponent<ShowCharControl> ().SetAnime ("walk");
				this.GetGameObject (11).GetComponent<ShowCharControl> ().SetAnime ("walk");

				this.GetGameObject (3).GetComponent<ShowCharControl> ().SetAnime ("attack");
				this.GetGameObject (7).GetComponent<ShowCharControl> ().SetAnime ("attack");
				// Reads object 11's position at this moment, 2.5 s into its 5 s move, and lifts it
				// by 1 unit so object 12 starts just above it rather than at object 11's starting
				// point.
				Vector3 l_pos =  this.GetGameObject (11).transform.position;
				l_pos.y += 1;

				this.GetGameObject (12).GetComponent<ShowCharControl> ().SetPos (l_pos, -1);
				// Priority 12 matches the value init gave object 11. The move to (-16, 1) keeps
				// the 1-unit lift and is given 1 s, a fifth of the group's 5 s.
				this.GetGameObject (12).GetComponent<ShowCharControl> ().SetPriority (12);
				this.GetGameObject (12).GetComponent<ShowCharControl> ().SetMove (new Vector3 (-16.0f, 1.0f, 0), 1.0f);

				_phaseSeq++;
			}
			break;
			
		case 5:
			if(_time >= 3.0f)
			{
				this.GetGameObject (3).GetComponent<ShowCharControl> ().SetAnime ("walk");
				this.GetGameObject (7).GetComponent<ShowCharControl> ().SetAnime ("walk");

				this.GetGameObject (5).GetComponent<ShowCharControl> ().SetAnime ("attack");
				this.GetGameObject (8).GetComponent<ShowCharControl> ().SetAnime ("attack");
				this.GetGameObject (10).GetComponent<ShowCharControl> ().SetAnime ("attack");
				_phaseSeq++;
			}
			break;
		case 6:
			if(_time >= 3.5f)
			{
				this.GetGameObject (5).GetComponent<ShowCharControl> ().SetAnime ("walk");
				this.GetGameObject (8).GetComponent<ShowCharControl> ().SetAnime ("walk");
				this.GetGameObject (10).GetComponent<ShowCharControl> ().SetAnime ("walk");
				
				this.GetGameObject (4).GetComponent<ShowCharControl> ().SetAnime ("attack");
				this.GetGameObject (9).GetComponent<ShowCharControl> ().SetAnime ("attack");
				this.GetGameObject (3).GetComponent<ShowCharControl> ().SetAnime ("attack");
				
				_phaseSeq++;
			}
			break;
		case 7:
			// Returns the last attacking group to walk at 4 s; nothing else changes before
			// phase01_len ends step 4 at 6 s.
			if(_time >= 4.0f)
			{
				this.GetGameObject (4).GetComponent<ShowCharControl> ().SetAnime ("walk");
				this.GetGameObject (9).GetComponent<ShowCharControl> ().SetAnime ("walk");

				this.GetGameObject (3).GetComponent<ShowCharControl> ().SetAnime ("walk");
				_phaseSeq++;
			}
			
			break;
		}
		
		return;
	}
}
