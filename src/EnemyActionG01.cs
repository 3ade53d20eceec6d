/*
 * Spawning enemy that cycles open, spawn, close and wait whenever the shared head processing lets
 * it act. It opens once _GenerateInterval seconds have passed and fewer than _childMax children
 * are counted. When the open animation ends it spawns one enemy at its own position from the stage
 * object manager's list. DeadCallBack lowers the count so spawning can resume, and SetRaceType
 * picks both the visible body and the spawned prefab.
 */
using UnityEngine;

public class EnemyActionG01 : EnemyActionE01
{
    [Header("=固有パラメータ=")]
    public float _GenerateInterval = 2f;//生み出す間隔
    public int _childMax = 2;
    private float _localActionTimer;
    private int _localState;
    private int _childCount;
    private GameObject _draw;
    private bool _raceSet;
    void Start()
    {
        base.Start();
    }

    void FixedUpdate()
    {
        RaceCheck();
        // A true result from the shared processing skips the spawn cycle for this step.
        if (CommonHeadProc00("walk") == true)
        {
            return;
        }
        //固有
        _localActionTimer += Time.fixedDeltaTime;
        switch (_localState)
        {
            case 0://開く
                if (_childCount < _childMax && _localActionTimer > _GenerateInterval)
                {
                    _localActionTimer = 0f;
                    _localState++;
                    animeSet("open");
                    Debug.Log("Open : " + _animeRange);
                    // State 1 waits for _animeRange to fall to zero from the 3 set here after the
                    // open animation starts.
                    _animeRange = 3.0f;
                }
                break;
            case 1://生み出し
                if (_animeRange <= 0.0f)
                {
                    Vector3 pos = transform.position;
                    var _list = _director.GetStageObjManager()._enemys;
                    GameObject _goe = _list[0];
                    // Race type 1 spawns list entry 5 instead of entry 0.
                    if (_RaceType == 1)
                    {
                        _goe = _list[5];
                    }
                    EnemyActionE01 _child = Instantiate(_goe).GetComponent<EnemyActionE01>();
                    _child.directionUpDate(_direction);
                    Vector3 pos2 = _child.transform.position;
                    pos2 = pos;
                    _child.transform.position = pos2;
                    // Each child is given this generator through RegistGenerateParent.
                    _child.RegistGenerateParent(this.gameObject);

                    _childCount++;
                    _localActionTimer = 0f;
                    _localState++;
                }
                break;
            case 2://閉じる
                if (_localActionTimer > 1.0f)
                {
                    _localActionTimer = 0f;
                    _localState++;
                    animeSet("close");
                }
                break;
            case 3:
                if (_animeRange <= 0.0f)
                {
                    _localActionTimer = 0f;
                    _localState = 0;
                }
                break;
        }

    }

    /// <summary>
    /// Attack type 0 never hurts it. Any other type kills it in one hit unless it is already dead
    /// or stunned, and a repeat of the same id is ignored unless that id is -1.
    /// </summary>
    public override bool Damage(int z_attackType, int z_attackID)
    {
        if (z_attackType != 0)
        {
            if ((_state != EN_STATE.ST_DEATH) && (_state != EN_STATE.ST_STUN))
            {
                //死亡していない場合
                if (_hitID == z_attackID && z_attackID != -1)
                {
                    return false;
                }
                _hitID = z_attackID;
                _life -= 1;
                _state = EN_STATE.ST_DEATH;
                animeSet("dead");
                return true;
            }
        }
        return false;
    }

    public override void DeadCallBack()
    {
        _childCount--;
    }

    public override void directionUpDate(int z_dir)
    {
        _direction = z_dir;
    }

    public override void SetRaceType(int z_type)
    {
        // Clamps the type to 0 or 1, disables the other of the first two children, and points the
        // animator and sprite at the chosen one.
        z_type = Mathf.Clamp(z_type, 0, 1);
        _raceSet = true;
        _RaceType = z_type;
        int _num = 2;
        for (int i = 0; i < _num; i++)
        {
            if (i == z_type)
            {
                continue;
            }
            transform.GetChild(i).gameObject.SetActive(false);
        }
        _draw = transform.GetChild(z_type).gameObject;
        _draw.SetActive(true);
        _animater = _draw.GetComponent<Animator>();
        _sprite = _draw.GetComponent<SpriteRenderer>();
    }

    void RaceCheck()
    {
        // Falls back to race type 0 if nothing set it before the first step.
        if(!_raceSet)
        {
            SetRaceType(0);
        }
    }
}
