/*
 * Spawns a BatServant for its Player once more than one fixed step has passed, then removes
 * itself. Touching a bat servant, touching hard terrain, or breaking soft tiles removes it first,
 * with no servant. blockBaster clears the soft tiles in a box around the seed.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class AttackSeed : MonoBehaviour
{
    public float _direction = 1;
    public Player _parent;
    public bool _topAttack;
    public bool _withServant = true;
    protected float _time;
    private int _workState;
    private bool _onBlock;
    private int _counter;

    private float _SummonHight;
    private AttackSeedBody _body;

    void Awake()
    {
        _time = 0.0f;
        _workState = 0;
        _onBlock = false;
        _body = transform.GetChild(0).gameObject.GetComponent<AttackSeedBody>();
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // With no parent nothing happens at all, including self-removal, and the trigger handler
        // also ignores contacts.
        if (_parent == null)
        {
            return;
        }

        // This runs before the timer check, so a seed that hit something is removed without
        // spawning a servant.
        if (_workState != 0 || _onBlock)
        {
            Destroy(this.gameObject);
            return;
        }

        if(_body._hitBody)
        {
            Destroy(this.gameObject);
            return;
        }

        // _time starts at 0 and grows by one step per tick, so the test first passes on the third
        // tick: 0, then one step (equal, not greater), then two steps.
        if (_time > Time.fixedDeltaTime)
        {
            if (_withServant)
            {
                float x;
                if (_topAttack)
                {
                    x = 0.0f;
                }
                else
                {
                    x = _direction * 0.55f;
                }
                x = this.transform.position.x + x;
                float y = _SummonHight;
                GameObject servant = Instantiate(_parent._prehubSarvant);
                servant.transform.position = new Vector3(x, y, 0.0f);

                servant.GetComponent<BatServant>().setDirection(_direction);
                servant.GetComponent<BatServant>()._topAttack = _topAttack;
                servant.GetComponent<BatServant>()._parent = _parent;
                _parent._activeSarvant = servant;
            }
            Destroy(this.gameObject);
        }
        _time += Time.fixedDeltaTime;

        _counter++;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (_workState != 0)
        {
            return;
        }
        if (_parent == null)
        {
            return;
        }
        if (collision.name == "BatCompo(Clone)")
        {
            _workState = 1;
            collision.GetComponent<BatServant>().DestroyTriger(0);
            return;
        }

        if (collision.name == "Soft")
        {
            // State 2 blocks re-entry while tiles are broken. If no tile was removed, the state
            // returns to 0 and the seed carries on.
            _workState = 2;
            if (!blockBaster())
            {
                _workState = 0;
                return;
            }
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("break00", 0);
            _onBlock = true;
            return;
        }
    }

    protected bool blockBaster()
    {
        Tilemap myTile = _parent._softTile;

        // The break box has a half-width of 0.8 (0.75 for top attacks) and reaches 0.55 above and
        // below the seed, floored to whole cells. For example, a seed at (3.2, 5.0) gives x cells
        // 2..4 and y cells 4..5.
        float subh = 0.8f;
        float subV = 0.55f;
        float x = 0.0f;
        if (_topAttack)
        {
            subh = 0.75f;
        }

        float basex = this.transform.position.x + x;
        float basey = this.transform.position.y;

        float left = basex - subh;
        float top = basey + 0.55f;
        float right = basex + subh;
        float bottom = basey - subV;
        int tileLeft = (int)System.Math.Floor(left);
        int tileTop = (int)System.Math.Floor(top);
        int tileRight = (int)System.Math.Floor(right);
        int tileBottom = (int)System.Math.Floor(bottom);

        bool blockFlag = false;

        for (int x0 = tileLeft; x0 <= tileRight; x0++)
        {
            for (int y0 = tileTop; y0 >= tileBottom; y0--)
            {
                Vector3Int tp;
                tp = new Vector3Int(x0, y0, 0);
                // Each occupied cell is cleared, and an effect from the director's GetExObject(0)
                // is placed at the cell's integer coordinates.
                if (myTile.GetTile(tp))
                {
                    myTile.SetTile(tp, null);
                    blockFlag = true;

                    GameObject eff = Instantiate(_parent.GetGameDirector().GetExObject(0));
                    Vector3 effPos = eff.transform.position;
                    effPos.x = x0;
                    effPos.y = y0;
                    eff.transform.position = effPos;
                }
            }
        }
        return blockFlag;
    }

    public void SetSummonHight(float z_h)
    {
        _SummonHight = z_h;
    }
}
