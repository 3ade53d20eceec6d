/*
 * Opens the door the first time a living player holding the key stands in its trigger. It then
 * sets the game to the clear state, records _gateID as the exit door and starts the player's exit
 * half a unit above the door. _state keeps this to a single use; Open only swaps the sprite.
 */
using UnityEngine;

public class DoorControl : MonoBehaviour
{	
	public Sprite _close;
	public Sprite _open;
	public int _gateID;
	private int _state;
	GameDirector _director;

    // Start is called before the first frame update
    void Start()
    {
		getDirector();
	}

    // Update is called once per frame
    void Update()
    {
        
    }
	void OnTriggerStay2D(Collider2D collision)
    {
		if (_state == 0)
        {
			Player pc = collision.GetComponent<Player>();
			if (pc && pc.isPossessionKey() && !pc.isDeath())
            {
				_state = 1;
				GetComponent<SpriteRenderer>().sprite = _open;

				_director.setState(GameDirector.GAME_ST.GAME_CLARE_PROC);
				_director.SetExitDoorID(_gateID);

				Vector3 pos = this.transform.position;
 				pc.ExitStart(pos.x, pos.y+0.5f);
            }
        }
    }
    void getDirector()
    {
		GameObject director = GameObject.Find("Director");
		if (director)
		{
			_director = director.GetComponent<GameDirector>();
		}
	}

	public void Open()
    {
		GetComponent<SpriteRenderer>().sprite = _open;
	}
}
