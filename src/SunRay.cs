using UnityEngine;

/// <summary>
/// Each frame casts a ray from this object toward the player; if nothing on collisionMask blocks
/// it, the player dies from sunlight.
/// </summary>
public class SunRay : MonoBehaviour
{
    public LayerMask collisionMask;//LayerMask

    GameObject _target;
    Player _player;

    // Start is called before the first frame update
    void Start()
    {
        //ターゲット じぶん
        GameObject r = GameObject.Find("Player");

        if (r)
        {
            _target = r;
            _player = r.GetComponent<Player>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        //ターゲットがなければ。。。
        if (_target == null)
        {
            return;
        }

        //日光が当たったらどうする？
        if (SunShine(_target))
        {
            _player.SunLightDeath();
        }

    }

    /// <summary>
    /// Returns true when the path from here to just above the target's origin is clear of
    /// collisionMask colliders.
    /// </summary>
    public bool SunShine(GameObject z_target)
    {
        // 光発生源位置
        Vector3 pos = transform.position;

        // ターゲット
        Vector3 tg = z_target.transform.position;

        // 足長補正
        tg.y += 0.1f;

        // ベクトル
        Vector3 v = tg - pos;

        float dTmp = Mathf.Abs(v.magnitude);

        // 事前作成
        LayerMask LM = collisionMask;
        Vector3 P = pos;
        Vector3 N = v.normalized;

        // 外野チェック 当たった
        RaycastHit2D hit = Physics2D.Raycast(P, N, dTmp, LM);
        if (hit)
        {
            //線を描きたい場合
            Debug.DrawRay(P, N * hit.distance, Color.red);

            return false;
        }

        //線を描きたい場合
        Debug.DrawRay(P, N * dTmp, Color.cyan);
        return true;
    }

    //Particle 玉予備　専用作成
    public bool SunShinePT(GameObject z_target)
    {
        // 光発生源位置
        Vector3 pos = transform.position;

        // ベクトル
        Vector3 v = z_target.transform.position - pos;

        float dTmp = Mathf.Abs(v.magnitude);

        // 事前作成
        LayerMask LM = collisionMask;
        Vector3 P = pos;
        Vector3 N = v.normalized;

        // 外野チェック 当たった
        RaycastHit2D hit = Physics2D.Raycast(P, N, dTmp, LM);
        if (hit)
        {
            return true;
        }

        return false;
    }
}
