/*
 * Runs one servant bat owned by a Player. FixedUpdate counts its life; when that runs out, the bat
 * plays an exit, turns its collider off and destroys itself 0.75 s later. Charge time comes in
 * through ChargeEnable, and reaching _chargeTimeTarget moves it to the charged state 20. If a
 * prefab was handed over through ChargrTriger, the charged bat spawns that ChargeBat shot and
 * destroys itself. Visuals go through an Animator or a BatFormController, chosen by _animeMode.
 */
using UnityEngine;

//Batを制御する
public class BatServant : MonoBehaviour
{
    [SerializeField]
    private float _bornTime;
    //生存時間　これが尽きると消滅
    public float _lifeTime = 3.0f;

    //事前チャージ完了時間
    public float _chargeTimeTarget = 1.0f;
    //アニメーションコントロール
    private Animator _animator;
    //制御用
    private BatFormController _batAnime;
    //アニメを行うかどうか
    [SerializeField]
    public bool _animeMode = true;
    //コライダー制御用
    private Collider2D _colider;
    //親プレイヤーを取得
    public Player _parent;
    //state
    [SerializeField]
    public int _state;
    //上方攻撃してるかどうか
    [SerializeField]
    public bool _topAttack;
    //進行方向
    private float _direction = 1.0f;
    //チャージ時間
    private float _chargeTime;
    //チャージバトプレハブ
    private GameObject _chargeBat;
    //サウンドマネージャ
    private SoundManager _sound;
    //ディレクター
    private GameDirector _director;
    //退場タイプ
    int _outType;
    /// <summary>
    /// Set when a tutorial event holds back the shot; the shot then fires on the following
    /// FixedUpdate.
    /// </summary>
    private bool _delayShot;
    public static int _batID=0;
    public int _myID;
    private float _seTimer;
    /// <summary>
    /// _animeMode must be set before Awake, since only one of _animator or _batAnime is fetched
    /// here and the other stays null.
    /// </summary>
    private void Awake()
    {
        _bornTime = 0.0f;
        if (_animeMode)
        {
            _animator = GetComponent<Animator>();
        }
        else
        {
            _batAnime = GetComponent<BatFormController>();
        }
        _colider = GetComponent<Collider2D>();
        _sound = SoundManager.Instance;
        _state = 0;
        // IDs come from a shared counter that wraps at 10000: after 9999 the next bat gets 0.
        _myID =_batID;
        _batID++;
        _batID %= 10000;

        getDirector();
    }

    public void PlayCounterSE()
    {
        // Limits the counter sound to one play per 0.05 s; FixedUpdate counts _seTimer down.
        if(_seTimer<=0.0f)
        {
            SoundManager.Instance.PlaySe("se0040");
            _seTimer = 0.05f;
        }
    }
    public void PlayCounterSE_Compo()
    {
        // Plays the sound only while the bat is in the charged state.
        if(isUnbreakable())
        {
            PlayCounterSE();
        }
    }
    void FixedUpdate()
    {
        if(_director.isTutrialRestart())
        {
            // Clears the owner's reference before destroying, so the Player is not left pointing
            // at a destroyed object.
            if(_parent._activeSarvant==gameObject)
            {
                _parent._activeSarvant = null;
            }
            Destroy(this.gameObject);
            return;
        }
        if(_director.isProggressBlock())
        {
            return;
        }
        // A fired or pending charge shot skips everything else this step.
        if (ChargeShotActivate()) return;
        Vector3 m_size = transform.localScale;
        float m_sizeVel = Mathf.Abs(m_size.x);
        if(_direction>0)
        {
            m_size.x = m_sizeVel;
        }
        else
        {
            m_size.x = -m_sizeVel;
        }
        // Life time advances only while progress is not blocked.
        _bornTime += Time.fixedDeltaTime;

        if(_seTimer>0.0f)
        {
            _seTimer -= Time.fixedDeltaTime;
        }
        else
        {
            _seTimer = 0.0f;
        }
        switch (_state)
        {
            case 0:
                // Charging is checked before expiry, so a bat that reaches full charge stops
                // ageing out.
                if(isCharge())
                {
                    _state = 20;
                    if (_animeMode)
                    {
                    }
                    else
                    {
                        _batAnime.ChargePlay();
                    }
                }
                else if(_bornTime >= _lifeTime)
                {
                    if (_animeMode)
                    {
                        _animator.Play("bat_03out");
                    }
                    else
                    {
                        // _outType is nonzero only after Damage, which sets it to 2; that is what
                        // adds the fire effect and the burn death.
                        if(_outType!=0)
                        {
                            AchievementManager.Instance.BatShieldCountUp();
                        }
                        if(_outType==2)
                        {
                            FireEffect();
                        }
                        _batAnime.DeadPlay(_outType);
                    }
                    _colider.enabled = false;
                    _state = 10;
                    // Restarting the count lets state 10 wait 0.75 s before destroying the object.
                    _bornTime = 0.0f;
                }
                break;
            case 10:
                if (_bornTime >= 0.75)
                {
                    Destroy(this.gameObject);
                }
                break;
            case 20:
                // Returns to normal only when the charge has been reset through ChargeEnable(0).
                if(_chargeTime==0)
                {
                    _state = 0;
                }
                    break;
            default:
                break;
        }
    }

    /// <summary>
    /// Starts a forced death only while the bat is in the normal state; returns false when it is
    /// charged or already leaving. Types 4 and 2 add electric and fire effects, but only when a
    /// BatFormController drives the visuals.
    /// </summary>
    public bool DestroyTriger(int z_deadType = 0)
    {
        if(_state==0)//通常時に削除
        {
            _bornTime = 0.0f;
            if(_animeMode)
            {
                _animator.Play("bat_03out");
            }
            else
            {
                if(z_deadType==4)
                {
                    ElectricEffect();
                }
                else if (z_deadType == 2)
                {
                        FireEffect();
                }
                _batAnime.DeadPlay(z_deadType);
            }
            if(_parent._activeSarvant==gameObject)
            {
                _parent._activeSarvant = null;
            }
            AchievementManager.Instance.BatShieldCountUp();
            _colider.enabled = false;
            _state = 10;
            return true;
        }
        return false;
    }
    //チャージ更新
    public void ChargeEnable(float z_timePlus)
    {
        // Adds to the charge; passing 0 resets it instead. Example: 0.5 then 0.6 gives 1.1, which
        // meets the default target of 1.0.
        _chargeTime += z_timePlus;
        if(z_timePlus==0.0f)
        {
            _chargeTime = 0.0f;
        }
    }
    public bool isCharge()
    {
        if (_chargeTime >= this._chargeTimeTarget) return true;
        return false;
    }

    public bool isDestroy()//削除判定
    {
        if (_state == 10) return true;
        return false;
    }

    private void getDirector()
    {
        GameObject l_g = GameObject.Find("Director");
        // If no object named Director exists, _director stays null.
        if(l_g) _director = l_g.GetComponent<GameDirector>();
    }
    public void setDirection(float z_dir)
    {
        _direction = z_dir;
    }
    public void ChargrTriger(GameObject z_obj)
    {
        // Stores the shot prefab; the shot fires on a later FixedUpdate once the bat is charged.
        _chargeBat = z_obj;
    }

    private bool ChargeShotActivate()
    {
        if(_delayShot)
        {
            _delayShot = false;
            ChargeShot();
            return true;
        }
        if (_chargeBat!=null && _state >= 20)
        {
            // The tutorial flag is consumed here. This step sets _delayShot and fires nothing, so
            // the shot happens one step later.
            if (_director._tutrialEvent00)
            {
                _director._tutrialEvent00 = false;
                _director._shotActive = true;
                _delayShot = true;
            }
            else
            {
                ChargeShot();
            }
            return true;
        }
        return false;
    }

    private void ChargeShot()
    {
        GameObject m_spt;
        m_spt = Instantiate(_chargeBat);
        Vector3 m_pos = transform.position;
        m_spt.transform.position = new Vector3(m_pos.x, m_pos.y, m_pos.z);
        if (_topAttack)
        {
            // The second argument is 1 for an upward attack and 0 for a forward one.
            m_spt.GetComponent<ChargeBat>().setDirection(_direction, 1.0f);
        }
        else
        {
            m_spt.GetComponent<ChargeBat>().setDirection(_direction, 0.0f);
        }
        m_spt.GetComponent<ChargeBat>()._parent = _parent;
        // The shot takes the owner's current attack ID, which is then incremented so the next
        // attack gets a new one.
        m_spt.GetComponent<ChargeBat>().SetUQID(_parent.GetComponent<Player>().GetAttackID());
        _parent.GetComponent<Player>().incAttackID();
        _sound.PlaySe("shot");
        _director._shotActive = true;
        Destroy(this.gameObject);
    }
    public void Damage(float z_damage)
    {
        // Shortens the remaining life to z_damage seconds if more than that is left. Example:
        // _lifeTime 3, _bornTime 1, damage 0.5 gives _bornTime 2.5, leaving 0.5 s. The expiry then
        // uses death type 2.
        if (_state == 0 && _bornTime < _lifeTime - z_damage)
        {
            _bornTime = _lifeTime - z_damage;
            FireEffect();
            _outType = 2;
        }
    }

    private void FireEffect()
    {
        // Spawns the director's extra object 5 at the bat's x and y, keeping the prefab's own z;
        // ElectricEffect does the same with object 4.
        var mount = Instantiate(_director.GetExObject(5));
        Vector3 l_batPos=transform.position;
        Vector3 m_vec;
        m_vec=mount.transform.position;
        m_vec.x = l_batPos.x;
        m_vec.y = l_batPos.y;
        mount.transform.position = m_vec;
    }
    private void ElectricEffect()
    {
        var mount = Instantiate(_director.GetExObject(4));
        Vector3 l_batPos = transform.position;
        Vector3 m_vec;
        m_vec = mount.transform.position;
        m_vec.x = l_batPos.x;
        m_vec.y = l_batPos.y;
        mount.transform.position = m_vec;
    }

    /// <summary>
    /// Only the charged state counts as unbreakable.
    /// </summary>
    public bool isUnbreakable()
    {
        if (_state == 20) return true;
        return false;
    }
}
