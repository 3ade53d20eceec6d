/*
 * Animates a group of bat sprites as one formation, with the phase kept in _state. On the first
 * Update each bat flies in from a ring offset while fading in, then loops a randomly shaped path
 * around its rest spot, until OutPlay or DeadPlay sends them all off while fading out. Movement
 * runs in DOTween sequences, while alpha is set by hand in Update from _localTime. Each one-shot
 * sequence ends by calling CallBackStateEnd, which sets that bat's _fin flag, and Update waits for
 * every flag before moving on. The per-bat arrays are sized from _bats in Awake, so _bats must
 * already be filled then.
 */
using UnityEngine;
using DG.Tweening;

public class BatFormController : MonoBehaviour
{
    /// <summary>
    /// Seconds for the fly-in move in StartSetUp and for the state-1 fade-in.
    /// </summary>
    private float _startTime = 0.24f;

    /// <summary>
    /// Seconds for the outward move in EndSetUp and for the linear fade of state 3.
    /// </summary>
    private float _outTime = 1.24f;

    /// <summary>
    /// Time scale of the state-4 fade: alpha holds at 1 for the first 40% of it, then drops.
    /// </summary>
    private float _outFadeTime = 0.75f;
    public GameObject[] _bats;
    /// <summary>
    /// Endless idle sequences built in state 1 once every bat has landed; killed on exit or death.
    /// </summary>
    private Sequence[] _batLoop;
    /// <summary>
    /// One-shot sequences for entry, exit and death, one per bat, each ending with
    /// CallBackStateEnd.
    /// </summary>
    private Sequence[] _batSeq;
    /// <summary>
    /// Per-bat completion flags: cleared when a one-shot sequence is built and set by its final
    /// callback.
    /// </summary>
    private bool[] _fin;
    /// <summary>
    /// Rest position of each bat, recorded in StartSetUp and restored after the exit or death
    /// finishes.
    /// </summary>
    private Vector3[] _defaultPos;
    /// <summary>
    /// Seconds since the current phase began; reset to 0 on every state change and drives all alpha
    /// values.
    /// </summary>
    private float _localTime;
    /// <summary>
    /// 0 not started, 1 flying in, 2 idling, 3 exiting via OutPlay, 4 dying via DeadPlay; nothing
    /// in Update handles 2.
    /// </summary>
    private int _state;
    private void Awake()
    {
        // Every bat starts fully transparent, so nothing shows until the state-1 fade-in runs.
        foreach (GameObject g in _bats)
        {
            SpriteRenderer m_sr = g.GetComponent<SpriteRenderer>();
            Color m_c = m_sr.color;
            m_c.a = 0.0f;
            m_sr.color = m_c;
        }
        _localTime = 0.0f;
        // All four arrays share indices with _bats, so the formation size is fixed from here on.
        _batLoop = new Sequence[_bats.Length];
        _batSeq= new Sequence[_bats.Length];
        _fin = new bool[_bats.Length];
        _defaultPos= new Vector3[_bats.Length];
    }
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The fly-in starts on the first frame; StartSetUp reads each bat's current local position
        // as its rest spot.
        if(_state==0) {
            _state = 1;
            for (int i = _bats.Length, j = 0; j < i; j++)
            {
                _batSeq[j] = StartSetUp(j);
            }
            _localTime = 0;
        }
        if (_state == 1)
        {
            bool isFin = true;
            int l = _bats.Length;
            _localTime += Time.deltaTime;
            for (int i = 0; i < l; i++)
            {
                Color m_c = _bats[i].GetComponent<SpriteRenderer>().color;
                // Linear fade-in: with _startTime 0.24, at 0.12 s alpha is 0.5; a bat whose
                // sequence has finished is forced to 1.
                float alvel = _localTime / _startTime;
                if (!_fin[i]) isFin = false;
                else alvel = 1.0f;
                if (alvel > 1.0f) alvel = 1.0f;
                m_c.a = alvel;
                _bats[i].GetComponent<SpriteRenderer>().color = m_c;
            }
            // Idle looping starts only after every bat has landed, so no bat starts its idle path
            // from a mid-flight position.
            if(isFin)
            {
                for (int i = 0; i < l; i++)
                {
                    _batSeq[i].Kill(false);
                    _batLoop[i] = DOTween.Sequence();
                    // The path is built from the bat's current, landed position and always ends
                    // back there, so each repeat of the -1 (endless) loop starts where the last
                    // one stopped.
                    Sequence m_seq = CallBackBatMove(i);
                    _batLoop[i].Append(m_seq);
                    _batLoop[i].SetLoops(-1);
                }
                _localTime = 0.0f;
                _state = 2;
            }
        }
        // Runs every frame for the rest of the component's life once an exit or death has begun.
        if (_state == 3|| _state == 4)
        {
            _localTime += Time.deltaTime;
            bool isFin = true;
            int l = _bats.Length;
            for (int i = 0; i < l; i++)
            {
                // Killing the idle loops stops them from fighting the exit or death sequence for
                // the transform.
                _batLoop[i].Kill(false);
                Color m_c = _bats[i].GetComponent<SpriteRenderer>().color;
                float alvel = 0.0f;
                if (_state == 3)
                {
                    // Linear fade over _outTime: with 1.24 s, at 0.62 s alpha is 0.5.
                    alvel = 1.0f-_localTime / _outTime;
                }
                else
                {
                    // With _outFadeTime 0.75, alpha stays 1 until 0.3 s, then falls 1.8 per unit
                    // of at: at 0.6 s, at is 0.8 and alpha is 0.28, and it reaches 0 near 0.72 s.
                    float at = _localTime / _outFadeTime;
                    if (at < 0.4f) alvel = 1.0f;
                    else
                    {
                        alvel = 1.0f-((at - 0.4f) * 1.8f);
                    }
                }
                // A bat whose sequence has ended is hidden at once, whatever the fade value.
                if (!_fin[i]) isFin = false;
                else alvel = 0.0f;
                // The fade formulas go negative once time passes their end, so alpha is clamped at
                // 0.
                if (alvel < 0.0f) alvel = 0.0f;
                m_c.a = alvel;
                _bats[i].GetComponent<SpriteRenderer>().color = m_c;
            }
            // After all bats finish, they are put back at their rest spots; they stay invisible
            // because alpha is held at 0.
            if(isFin)
            {
                for (int i = 0; i < l; i++)
                {
                    _batSeq[i].Kill(false);
                    _bats[i].transform.localPosition = _defaultPos[i];
                }
            }
        }
    }
    //ランダム軌道生成
    private Sequence CallBackBatMove(int z_id)
    {
        
        Transform m_tr = _bats[z_id].transform;
        Sequence m_seq = DOTween.Sequence();
        var m_vec = m_tr.localPosition;
        Vector3 m_target = new Vector3(m_vec.x, m_vec.y, m_vec.z);
        // Random.Range with ints excludes the max, so each offset lies between -0.5 and 0.49 from
        // the current position.
        m_target.x = m_vec.x + (-0.5f) + (Random.Range(0, 100) / 100.0f);
        m_target.y = m_vec.y + (-0.5f) + (Random.Range(0, 100) / 100.0f);
        // Duration of one loop lap, from 0.7 to 1.199 seconds.
        float m_moveTime = 0.7f + (Random.Range(0, 500) / 1000.0f);
        // Picks one of four loop shapes. Each passes through a midpoint and a turning point built
        // from the target offset, and each ends at the start point. Cases 0 to 2 are smoothed with
        // CatmullRom, case 3 is linear; all path points use z 0.
        switch (Random.Range(0,4))
        {
            case 0:
                {
                    m_seq.Append(m_tr.DOLocalPath(new[] {
                            new Vector3((m_target.x-m_vec.x)/2+m_vec.x,(m_target.y-m_vec.y)/2 +m_vec.y, 0.0f),
                            new Vector3(m_vec.x, m_target.y, 0.0f),
                            new Vector3(-((m_target.x-m_vec.x)/2) +m_vec.x,(m_target.y-m_vec.y)/2+m_vec.y, 0.0f),
                            new Vector3(m_vec.x, m_vec.y, 0.0f),
                    },
                        m_moveTime, PathType.CatmullRom, PathMode.Full3D, 10));
                }
                break;
            case 1:
                {
                    m_seq.Append(m_tr.DOLocalPath(new[] {
                            new Vector3((m_target.x-m_vec.x)/2+m_vec.x,(m_target.y-m_vec.y)/2 +m_vec.y, 0.0f),
                            new Vector3(m_target.x, m_vec.y, 0.0f),
                            new Vector3((m_target.x-m_vec.x)/2+m_vec.x,-((m_target.y-m_vec.y)/2)+m_vec.y, 0.0f),
                            new Vector3(m_vec.x, m_vec.y, 0.0f),
                    },
                        m_moveTime, PathType.CatmullRom, PathMode.Full3D, 10));
                }
                break;
            case 2:
                {
                    // Same shape as case 0, but mirrored so the bat swings to the opposite side of
                    // its start in y.
                    m_seq.Append(m_tr.DOLocalPath(new[] {
                            new Vector3(-((m_target.x-m_vec.x)/2) +m_vec.x, -((m_target.y-m_vec.y)/2) +m_vec.y, 0.0f),
                            new Vector3(m_vec.x, -(m_target.y-m_vec.y) +m_vec.y, 0.0f),
                            new Vector3((m_target.x-m_vec.x)/2 +m_vec.x,-((m_target.y-m_vec.y)/2) +m_vec.y, 0.0f),
                            new Vector3(m_vec.x, m_vec.y, 0.0f),
                    },
                        m_moveTime, PathType.CatmullRom, PathMode.Full3D, 10));
                }
                break;
            case 3:
                {
                    m_seq.Append(m_tr.DOLocalPath(new[] {
                            new Vector3(-((m_target.x-m_vec.x)/2)+m_vec.x,(m_target.y-m_vec.y)/2 +m_vec.y, 0.0f),
                            new Vector3(m_vec.x, m_target.y, 0.0f),
                            new Vector3((m_target.x-m_vec.x)/2 +m_vec.x,(m_target.y-m_vec.y)/2 +m_vec.y, 0.0f),
                            new Vector3(m_vec.x, m_vec.y, 0.0f),
                    },
                        m_moveTime, PathType.Linear, PathMode.Full3D, 10));
                }
                break;
        }
        return m_seq;
    }

    /// <summary>
    /// Builds three quick random hops around the current spot and a final hop back to it. x offsets
    /// lie between -0.25 and 0.245, y offsets between -0.2 and 0.199, and each hop takes 0.1 to
    /// 0.299 s with InSine easing.
    /// </summary>
    private Sequence BatMoveRandom(int z_id)
    {

        Transform m_tr = _bats[z_id].transform;
        Sequence m_seq = DOTween.Sequence();

        var m_vec = m_tr.localPosition;
        Vector3 m_target = new Vector3(m_vec.x, m_vec.y, m_vec.z);
        m_target.x = m_vec.x + (-0.25f) + (Random.Range(0, 100) / 200.0f);
        m_target.y = m_vec.y + (-0.2f) + (Random.Range(0, 400) / 1000.0f);
        float m_moveTime = 0.1f+(Random.Range(0,200)/1000.0f);
        m_seq.Append(m_tr.DOLocalMove(m_target, m_moveTime, false).SetEase(Ease.InSine));
        m_target.x = m_vec.x + (-0.25f) + (Random.Range(0, 100) / 200.0f);
        m_target.y = m_vec.y + (-0.2f) + (Random.Range(0, 400) / 1000.0f);
        m_moveTime = 0.1f + (Random.Range(0, 200) / 1000.0f);
        m_seq.Append(m_tr.DOLocalMove(m_target, m_moveTime, false).SetEase(Ease.InSine));

        m_target.x = m_vec.x + (-0.25f) + (Random.Range(0, 100) / 200.0f);
        m_target.y = m_vec.y + (-0.2f) + (Random.Range(0, 400) / 1000.0f);
        m_moveTime = 0.1f + (Random.Range(0, 200) / 1000.0f);
        m_seq.Append(m_tr.DOLocalMove(m_target, m_moveTime, false).SetEase(Ease.InSine));

        m_target.x = m_vec.x;
        m_target.y = m_vec.y;
        m_moveTime = 0.1f + (Random.Range(0, 200) / 1000.0f);
        m_seq.Append(m_tr.DOLocalMove(m_target, m_moveTime, false).SetEase(Ease.InSine));

        return m_seq;
    }
    private Sequence StartSetUp(int z_ch)
    {
        Transform m_tr = _bats[z_ch].transform;
        Sequence m_seq = DOTween.Sequence();
        var m_vec = m_tr.localPosition;

        // The position at the moment of the fly-in is what the formation later restores after an
        // exit or death.
        _defaultPos[z_ch] = m_vec;
        Vector3 m_target = m_tr.localPosition;
        // Rotating forward about X by index×45°: x is offset by the rotated y and y by the rotated
        // z. Bat 0 therefore starts 6 units straight above its spot, and each next index is 45°
        // further round the ring.
        Vector3 m_rotate = Quaternion.Euler(new Vector3(z_ch* 45, 0f, 0f)) * Vector3.forward;
        m_target.x = m_vec.x + m_rotate.y* 6.0f;
        m_target.y = m_vec.y + m_rotate.z* 6.0f;
        // A zero-length move snaps the bat to the ring offset as the sequence starts, before it
        // flies back to its rest spot.
        m_seq.Append(m_tr.DOLocalMove(m_target, 0.0f, false));
        m_seq.Append(m_tr.DOLocalMove(m_vec, _startTime, false));
        _fin[z_ch] = false;
        // The callback marks this bat done, which state 1 in Update waits for.
        m_seq.AppendCallback(() => CallBackStateEnd(z_ch));
        return m_seq;
    }

    /// <summary>
    /// Sends a bat 8 units outward from where it is now, along the same ring direction used for its
    /// fly-in, so it leaves the way it came; InCubic makes it start slowly and speed up.
    /// </summary>
    private Sequence EndSetUp(int z_ch)
    {
        Transform m_tr = _bats[z_ch].transform;
        Sequence m_seq = DOTween.Sequence();
        var m_vec = m_tr.localPosition;
        Vector3 m_target = m_tr.localPosition;
        Vector3 m_rotate = Quaternion.Euler(new Vector3(z_ch * 45, 0f, 0f)) * Vector3.forward;
        m_target.x = m_vec.x + m_rotate.y* 8.0f;
        m_target.y = m_vec.y + m_rotate.z* 8.0f;
        m_seq.Append(m_tr.DOLocalMove(m_vec, 0.0f, false));
        m_seq.Append(m_tr.DOLocalMove(m_target, _outTime, false).SetEase(Ease.InCubic));
        _fin[z_ch] = false;
        m_seq.AppendCallback(() => CallBackStateEnd(z_ch));
        return m_seq;
    }

    /// <summary>
    /// Shakes the bat, pauses 0.3 s, then drops it 3.5 units. The shake lasts 0.1 to 0.3 s with
    /// strength 1 and vibrato 15, and fades out. The fall takes 0.2 to 0.8 s with InCirc.
    /// </summary>
    private Sequence DeadSetUp(int z_ch)
    {
        Transform m_tr = _bats[z_ch].transform;
        Sequence m_seq = DOTween.Sequence();
        var m_vec = m_tr.localPosition;
        Vector3 m_target = m_tr.localPosition;
        m_target.y = m_vec.y-3.5f;
        float m_shakeTime = 0.1f + (Random.Range(0.0f,2.0f) / 10.0f);
        // Random.Range with floats includes both ends: a draw of 6 gives 1 - 0.8 = 0.2 s, a draw
        // of 0 gives 0.8 s.
        float m_outtime = 1.0f-(0.2f + (Random.Range(0.0f, 6.0f) / 10.0f));
        m_seq.Append(m_tr.DOLocalMove(m_vec, 0.0f, false));
        m_seq.Append(m_tr.DOShakePosition(m_shakeTime, 1.0f, 15, 90f, false, true));
        m_seq.AppendInterval(0.3f);
        m_seq.Append(m_tr.DOLocalMove(m_target, m_outtime, false).SetEase(Ease.InCirc));
        _fin[z_ch] = false;
        m_seq.AppendCallback(() => CallBackStateEnd(z_ch));
        return m_seq;
    }

    /// <summary>
    /// Same as DeadSetUp except the shake passes a vibrato of 0 instead of 15; DeadPlay uses it for
    /// death type 3.
    /// </summary>
    private Sequence DeadSetUpFix(int z_ch)
    {
        Transform m_tr = _bats[z_ch].transform;
        Sequence m_seq = DOTween.Sequence();
        var m_vec = m_tr.localPosition;
        Vector3 m_target = m_tr.localPosition;
        m_target.y = m_vec.y - 3.5f;
        float m_shakeTime = 0.1f + (Random.Range(0.0f, 2.0f) / 10.0f);
        float m_outtime = 1.0f - (0.2f + (Random.Range(0.0f, 6.0f) / 10.0f));
        m_seq.Append(m_tr.DOLocalMove(m_vec, 0.0f, false));
        m_seq.Append(m_tr.DOShakePosition(m_shakeTime, 1.0f, 0, 90f, false, true));
        m_seq.AppendInterval(0.3f);
        m_seq.Append(m_tr.DOLocalMove(m_target, m_outtime, false).SetEase(Ease.InCirc));
        _fin[z_ch] = false;
        m_seq.AppendCallback(() => CallBackStateEnd(z_ch));
        return m_seq;
    }
    /// <summary>
    /// Final callback of every one-shot sequence; Update polls these flags to end a phase.
    /// </summary>
    private void CallBackStateEnd(int z_i)
    {
        _fin[z_i] = true;
    }
    /// <summary>
    /// Moves the whole formation in world x and y, keeping its current z.
    /// </summary>
    public void setPosition(float z_x,  float z_y)
    {
        Vector3 m_vec = transform.position;
        m_vec.x = z_x;
        m_vec.y = z_y;
        transform.position = m_vec;
    }
    /// <summary>
    /// Stops only the idle loops; one-shot sequences keep running.
    /// </summary>
    public void Destoroy()
    {
        for (int i = 0; i < _bats.Length; i++)
        {
            _batLoop[i].Kill(false);
        }
    }
    private void OutPlay()
    {
        // Only from the entry or idle phase, so a second exit or death request is ignored.
        if (_state < 3)
        {
            for (int i = _bats.Length, j = 0; j < i; j++)
            {
                // Entry sequences are killed before EndSetUp reads the positions, so the exit
                // starts from wherever the bat is at that moment.
                if(_batSeq[j]!=null) _batSeq[j].Kill(false);
                _batLoop[j].Kill(false);
                _batSeq[j] = EndSetUp(j);
            }
            _state = 3;
            _localTime = 0.0f;
            var soundMag = SoundManager.Instance;
            soundMag.PlaySe("habakiy");
        }
    }
    public void DeadPlay(int z_deadType)
    {
        if(_state<3)
        {
            // Type 0 is the plain fly-away exit with the state-3 fade; the other types use the
            // falling death with the state-4 fade.
            if(z_deadType==0)
            {
                OutPlay();
                return;
            }
            for (int i = _bats.Length, j = 0; j < i; j++)
            {
                if (_batSeq[j] != null) _batSeq[j].Kill(false);
                _batLoop[j].Kill(false);
                if(z_deadType==3)
                {
                    _batSeq[j] = DeadSetUpFix(j);
                }
                else
                {
                    _batSeq[j] = DeadSetUp(j);
                }
            }
            _state = 4;
            _localTime = 0.0f;
            var soundMag = SoundManager.Instance;
            soundMag.PlaySe("habakiy");
            string l_key = "dead_n";
            // Chooses the Animator clip played on every bat: types 0 and 1 and any unlisted value
            // keep dead_n; types 2, 3, 4 and 5 map to dead_f, dead_i, dead_l and dead_s.
            switch (z_deadType)
            {
                case 0: //nomal
                    break;
                case 1: //burn_无音
                    break;
                case 2: //burn
                    l_key = "dead_f";
                    break;
                case 3: //dead_f_fix
                    l_key = "dead_i";
                    break;
                case 4: //reflec
                    l_key = "dead_l";
                    break;
                case 5: //laser
                    l_key = "dead_s";
                    break;
            }

            for (int i = 0; i < _bats.Length; i++)
            {
                var anim = _bats[i].GetComponent<Animator>();
                anim.Play(l_key);
            }
        }
    }

    /// <summary>
    /// Plays the shot clip on every bat's Animator, whatever the current state.
    /// </summary>
    public void ChargePlay()
    {
        for (int i = _bats.Length, j = 0; j < i; j++)
        {
            var anim = _bats[j].GetComponent<Animator>();
            anim.Play("shot");
        }
    }

    /// <summary>
    /// Switches the bats to the burn clip without starting any exit movement; ignored once an exit
    /// or death is underway.
    /// </summary>
    public void BurnPlay()
    {
        if (_state < 3)
        {
            int l = _bats.Length;
            string l_key = "dead_f";
            for (int i = 0; i < l; i++)
            {
                var anim = _bats[i].GetComponent<Animator>();
                anim.Play(l_key);
            }
        }

    }
}
