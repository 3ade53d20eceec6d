/*
 * Moves a summoned projectile in a straight line; it damages enemies, breaks soft tiles, and ends
 * when it hits a hard block or leaves the screen. Start plays a sound, finds the "Player" object
 * and its GameDirector, and raises Player._spShotON. Finish lowers that flag, tells an active
 * second player where the shot ended, and destroys the object. FixedUpdate holds the shot still
 * while its animator is in the "sumon" state, then moves it along the axis set by setDirection.
 * OnTriggerEnter2D sorts each contact by tag and name, counts hits toward an achievement, and
 * spawns score popups.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class SPShot : MonoBehaviour
{
    private float _direction = 1;
    private float _vDirection;
    public float _speed = 10.0f;
    public Player _parent;

    private int _workState;

    private bool _onBlock;
    BoxCollider2D _colider;
    Animator _anime;
    bool _stateChange;

    int _uqID = -1;
	GameDirector _director;

    int _hitCount;

    void Awake()
    {
        _parent = null;

        // 直置き対応
        if( _parent ){
            _director = _parent.GetGameDirector();
        }
    }

    //初期化を始めるならこっちにするべき説明用のコメント
    void Start()
    {
        _workState = 0;

        _onBlock = false;
        _colider = GetComponent<BoxCollider2D>();
        _anime = GetComponent<Animator>();
        // Looks the player up by object name, replacing any reference assigned before Start.
        _parent = GameObject.Find ("Player").GetComponent<Player>();
		_director = _parent.GetGameDirector();

        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("summon");
        // The static flag stays raised until Finish runs.
        Player._spShotON = true;
    }

    void FixedUpdate()
    {
        if( _parent == null ){
            return;
        }
        if( _director == null ){
            return;
        }
        if( _director.isProggressBlock() ){
            return;
        }

        // A hard-block contact only sets _onBlock, so the shot is removed on the next physics
        // step.
        if (_onBlock)
        {
            Finish();
            return;
        }

        // While layer 0 is in "sumon" the shot stays put; _stateChange makes the "shot" sound play
        // once, on the first step after that state ends.
        if (_anime.GetCurrentAnimatorStateInfo (0).IsName ("sumon")) {
            _stateChange = true;
            return;
        } 

        if( _stateChange ){
            _stateChange = false;
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("shot");
        }

        Vector3 pos = transform.position;
        // Any nonzero _vDirection makes the shot move vertically only; with speed 10, a fixed step
        // of 0.02 and _direction -1, the shot moves 0.2 units left per step.
        if( _vDirection != 0 ){
            pos.y += _speed * Time.fixedDeltaTime * _vDirection;
        }else{
            pos.x += _speed * Time.fixedDeltaTime * _direction;
        }
        transform.position = pos;

        // Only x is bounded, so a vertical shot ends only through a block.
        if( pos.x > 16f || pos.x < -16f){
            Finish();
        }

    }

    void Finish()
    {
        Player._spShotON = false;
        // The second player is notified only while it is active in the hierarchy.
        if (_director._player2.activeInHierarchy)
        {
            PlayerZasha zp = _director._player2.GetComponent<PlayerZasha>();
            Vector3 pos = transform.position;
            zp.SummonRelease(pos.x, pos.y);
        }
        Destroy(gameObject);
    }

    void OnTriggerEnter2D(Collider2D z_collision)
    {
        if (_workState != 0)
        {
            return;
        }

        if (z_collision.tag == "Enemy")
        {
            EnemyActionE01 enemy = z_collision.GetComponent<EnemyActionE01>();
            EnemyBullet bullet = z_collision.GetComponent<EnemyBullet>();
            MapObject mapObject = z_collision.GetComponent<MapObject>();
            EnemyHead eHead = z_collision.GetComponent<EnemyHead>();
                bool hit = true;

            // An EnemyHead takes priority and ends handling; when Damage returns false, no score,
            // count or sound follows.
            if (eHead)
            {
                if (!eHead.Damage(1, _uqID))
                {
                    return;
                }
                if (_director != null && !_director.isTutorial())
                {
                    FlyScoreCreate(eHead.gameObject);
                }
                HitCountUp();
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("shothit");
                return;
            }
            // After a counted enemy hit, handling falls through to the bullet and map-object
            // checks, and the "shothit" sound plays at the end unless one of them returns; enemies
            // with a stun sound return earlier without it.
            if (enemy)
            {
                if (!enemy.Damage(1, _uqID))
                {
                    return;
                }
                if (_director != null && !_director.isTutorial())
                {
                    FlyScoreCreate(enemy.gameObject);
                }

                if( enemy.isStunSound() )
                {
                    HitCountUp();
                    return;
                }
                HitCountUp();
            }
            if (bullet)
            {
                if (!bullet.Damage(1, _uqID))
                {
                    return;
                }

                // Unlike the enemy branches, bullets get a popup without the tutorial check.
                FlyScoreCreate(bullet.gameObject);
                hit = false;
                HitCountUp();
                return;
            }
            // Map objects tagged Enemy end handling with no sound.
            if (mapObject)
            {
                return;
            }
            if (hit)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("shothit");
            }
        }
        else if (z_collision.name == ("Soft"))
        {
            if( blockBaster() ){
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("break00");
            }
        }
        else if (z_collision.name == ("Hard"))
        {
            // The hit sound plays only while the shot is below y 25, but the shot stops at the
            // block either way.
            if (transform.position.y < 25)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("shothit");
            }
            _onBlock = true;
        }
    }


    /// <summary>
    /// 弾の向きを指定
    /// </summary>
    /// <param name="z_dir">弾の向き -1なら左、1なら右</param>
    public void setDirection(float z_dir, float z_vdir)
    {
        _direction = z_dir;
        _vDirection = z_vdir;
        // The sign of the x scale follows _direction so the sprite faces its travel; a scale of 2
        // with direction -1 becomes -2.
        Vector3 tmp = transform.localScale;
        tmp.x = Mathf.Abs(tmp.x) * _direction;
        transform.localScale = tmp;
    }

    public float getDir()
    {
        return _direction;
    }

    public float getVDir()
    {
        return _vDirection;
    }

    bool blockBaster()
    {
        // ブロック破壊処理
        Tilemap tile = _parent._softTile;
        Vector3Int tmp;

        float revX = 0.55f;
        float revY = 0.55f;

		float deffX = 0.0f;
		float deffY = 0.0f;
		if (_vDirection > 0) {
			if (_direction > 0) {
				revX = 0.75f;
			} else {
				revX = 0.75f;
			}
			deffY = 1.6f;
		} else {
			deffX = _direction * 1.6f;
		}
        revX = 1.0f;
        revY = 0.75f;
        deffY = 1.2f;

        // The search box is centered 1.2 above the shot and shifted by deffX, which is 1.6 ×
        // _direction for horizontal or downward shots and 0 when _vDirection is positive.
        float posX = transform.position.x + deffX;
        float posY = transform.position.y + deffY;

		//	上のレイヤーチェック
		float minSoftX = posX - revX;
		float maxSoftY = posY + revY;
		float maxSoftX = posX + revX;
		float minSoftY = posY - revY;

		// Floor turns the box edges into cell indices; a shot at (3.3, 2.0) heading right gives x
		// cells 3 to 5 and y cells 3 down to 2, six cells in all.
		int minXi = (int)Mathf.Floor (minSoftX);
		int maxYi = (int)Mathf.Floor (maxSoftY);
		int maxXi = (int)Mathf.Floor (maxSoftX);
		int minYi = (int)Mathf.Floor (minSoftY);

        bool flag = false;

		for( int x = minXi; x <= maxXi; x ++ ){
			for( int y = maxYi; y >= minYi; y -- ){
	            tmp = new Vector3Int(x, y, 0);
				// Each occupied cell is cleared and gets a break effect from GetExObject(0) placed
				// at its integer coordinates; the method returns true if any cell was cleared.
				if (tile.GetTile(tmp) != null)
				{
	                tile.SetTile(tmp, null);

                    //ブロック破壊エフェクト
                    GameObject effect = GameObject.Instantiate(_parent.GetGameDirector().GetExObject(0));
                    Vector3 ePos = effect.transform.position;
                    ePos.x = x;
                    ePos.y = y;
                    effect.transform.position = ePos;
                    flag = true;
                }
	        }
	    }

        return flag;

    }

    // SPShot専用のユニークID用関数
    public void SetUQID( int z_id )
    {
        // The ID is passed to every Damage call made by this shot.
        _uqID = z_id;
    }
    public int GetUqID( )
    {
        return _uqID;
    }
    private void HitCountUp()
    {
        _hitCount ++;
        // The achievement call fires only when the count reaches exactly 6, so later hits do not
        // repeat it from here.
        if( _hitCount == 6 )
        {
			// flag all on
			SingletonMonoBehaviour<AchievementManager>.Instance.ZashaMulchAttack();
        }
    }

    //倒した時に得点表示するクラス
    private void FlyScoreCreate(GameObject z_enemy)
    {
        // PUBGモードではしょりしとく
        if (GameDirector._DifficultyLevel != GameDirector.DIFF_ST.NORMAL)
        {
            return;
        }

        // Popups and awards happen only on NORMAL difficulty and only when an object named
        // FlyScoreManager exists.
        GameObject flyScoreManagerObj = GameObject.Find("FlyScoreManager");
        if (flyScoreManagerObj != null)
        {
            Vector3 enemyPos = z_enemy.transform.position; //倒した敵の位置

            // With iAttackType fixed at 1, the value from CreateFlyScoreAtCounter, which receives
            // the running _hitCount and the enemy position, goes to IncrementStar.
            int iAttackType = 1;//true = 1 spAttackしてる。 false = 0 してない。
            int iScore = flyScoreManagerObj.GetComponent<FlyScoreManager>().CreateFlyScoreAtCounter(iAttackType, _hitCount, enemyPos.x, enemyPos.y);

            if (iAttackType == 0)
            {
                GameDirector.AddInGameScore(iScore);
            }
            else
            {
                GameDirector.IncrementStar(iScore);
            }
        }
    }
    
}
