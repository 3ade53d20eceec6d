/*
 * Drives a treasure box whose visual is its first child. The box stays hidden until PutTreasure
 * shows it in the PUT state. On its first visible frame it checks the player's collection and
 * either keeps the treasure ID or shows the box as empty. A player touching a box still in PUT
 * opens it and records the ID that GetTresureID then returns.
 */
using UnityEngine;
using DG.Tweening;



public class TreasureBoxControl : MonoBehaviour
{
    private GameObject _box;

    public enum BoxSTATE
    {
        INVISIBLE,
        PUT,
        OPEN,
        EMPTY
    };
    private BoxSTATE _state;
    private Animator _boxAnime;

    private bool _init;
    private bool _reset;
    private int _tresureID = -1;
    private int _GetTresure = -1;

    void Awake()
    {
        ForceInit();
        // _state starts as INVISIBLE, so the child stays hidden unless PutTreasure has already
        // run.
        _box.SetActive(_state != BoxSTATE.INVISIBLE);
    }


    private void ForceInit()
    {
        if (_init)
        {
            return;
        }

        _box = this.transform.GetChild(0).gameObject;
        _boxAnime = _box.GetComponent<Animator>();

        _init = true;
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (_state == BoxSTATE.INVISIBLE)
        {
            return;
        }

        TresureReset();

    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (_state != BoxSTATE.PUT)
        {
            return;
        }

        Player player = collision.GetComponent<Player>();

        if (player)
        {
            _state = BoxSTATE.OPEN;

            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se0043");
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se0024");

            _boxAnime.Play("open");

            _GetTresure = _tresureID;
        }
    }

    public void PutTreasure()
    {
        ForceInit();
        _state = BoxSTATE.PUT;
        _box.SetActive(true);
    }

    private void TresureReset()
    {
        if (_reset)
        {
            return;
        }

        int stageID = GameDirector._stageID;

        // Four stages make one world; even worlds check _playerUmbleras and odd worlds check
        // _playerBodys, both at index 1 + worldID/2. Stage 9 gives world 2 and _playerUmbleras[2];
        // stage 13 gives world 3 and _playerBodys[2].
        int worldID = stageID / 4;  //  0起点
        if ((worldID % 2) == 0)
        {
            int id = worldID / 2;   //  0起点
            if (GameDirector._playerUmbleras[(1+id)] == 0)
            {
                _tresureID = worldID;
            }
            else
            {
                _boxAnime.Play("enpty_bak");
                _state = BoxSTATE.EMPTY;
            }
        }
        else
        {
            int id = (worldID / 2) ;
            if (GameDirector._playerBodys[(1 + id)] == 0)
            {
                _tresureID = worldID;
            }
            else
            {
                _boxAnime.Play("enpty_bak");
                _state = BoxSTATE.EMPTY;
            }
        }

        // Nothing clears _reset, so this check runs once per component.
        _reset = true;
    }

    public int GetTresureID()
    {
        return _GetTresure;
    }
}
