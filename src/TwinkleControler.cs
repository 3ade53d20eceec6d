/*
 * Runs a recurring falling sparkle around a set territory point. Each cycle, BaseInit picks a
 * random spot within 4 units of the point (raised by 3 on y), a random scale, delay and speeds,
 * and hides the child. FixedUpdate counts the delay down, then shows the child animation for one
 * second while sliding the object downward, and starts a new cycle when that time is spent.
 * SetTerritory re-centres the area and restarts the cycle. While the director reports a pause, the
 * animator speed is set to zero and no timer moves.
 */
using UnityEngine;
using UnityEngine.UI;

public class TwinkleControler : MonoBehaviour
{
        /// <summary>
        /// _life counts up toward _lifeMax only after _interval has run down to zero.
        /// </summary>
        float _life = 0.0f;
    float _lifeMax = 0f;
    Vector2 _territory = Vector2.zero;
    float _interval = 0.0f;
    float _speed = 1.0f;
    float _animespeed = 1.0f;
    GameDirector _director = null;
    GameObject _draw = null;
    bool _open = false;

    void Awake()
    {
        _director = GameObject.Find("Director").GetComponent<GameDirector>();
        _draw = this.transform.GetChild(0).gameObject;
        SetTerritory(0, 0);
    }

    void BaseInit()
    {
        
        // Integer Random.Range excludes its upper bound, so id is 1, 2 or 3, naming "effect1" to
        // "effect3"; the child is activated only long enough to start the state and is hidden
        // again before returning.
        int id = Random.Range(1,4);
        string effect = "effect" + id;
        _draw.SetActive(true);
        _draw.GetComponent<Animator>().Play(effect);
        _lifeMax = 1.0f;
        float scale = Random.Range(0.025f, 0.2f);
        _life = 0;
        float new_x = _territory.x + Random.Range(-4.0f,4.0f);
        float new_y = _territory.y + Random.Range(-4.0f,4.0f) + 3;

        Vector3 tmp_pos = this.transform.position;
        tmp_pos.x = new_x;
        tmp_pos.y = new_y;
        this.transform.position = tmp_pos;
        
        Vector3 scl = this.transform.localScale;
        scl.x = scale;
        scl.y = scale;
        this.transform.localScale = scl;
        _draw.SetActive(false);
        _interval = Random.Range(3.0f, 12.0f);
        _open = false;
        // Integer Range(0,3000) yields 0 to 2999, so the fall speed lies between 3.0 and 5.999
        // units per second; the animation speed below lies between 3.0 and 4.999.
        _speed = (float)Random.Range(0,3000) / 1000.0f + 3.0f;
        _animespeed = (float)Random.Range(0,2000) / 1000.0f + 3.0f;
    }

    void Start()
    {
        
    }

    private void FixedUpdate()
    {
        if(_director.isPause() == true){
            _draw.GetComponent<Animator>().speed = 0;
            return;
        }

        _draw.GetComponent<Animator>().speed = _animespeed;
        _interval -= Time.fixedDeltaTime;
        if(_interval > 0){
             _draw.SetActive(false);
             return;}

        _life += Time.fixedDeltaTime;
        if(_life >= _lifeMax){
            _draw.SetActive(false);
            BaseInit();
        }else{
            _draw.SetActive(true);
            // _open limits the random effect to one start per cycle, on its first visible step,
            // instead of restarting it every fixed step.
            if(_open == false){
                _open = true;
                int id = Random.Range(1,4);
                string effect = "effect" + id;
                _draw.GetComponent<Animator>().Play(effect);
            }

            Vector3 pos = this.transform.position;
            pos.y -= _speed * Time.fixedDeltaTime;
            this.transform.position = pos;
            Debug.Log("tw.y=" + pos.y);
        }
    }

    public void SetTerritory(float z_x,float z_y)
    {
        _territory = new Vector2(z_x, z_y);
        BaseInit();
    }
}
