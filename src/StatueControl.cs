/*
 * Breaks a statue when a collider tagged Enemy enters its trigger: the first _rublesNum children,
 * hidden at wake, are shown, two sounds play, the statue's own sprite is hidden, and the object is
 * destroyed one second later.
 */
using UnityEngine;

public class StatueControl : MonoBehaviour
{
    private GameObject [] _rubls;
    public int _rublesNum = 1;
    private float _timer;
    private int _seq;

    void Awake()
    {
        // Needs at least _rublesNum children, or GetChild throws.
        _rubls = new GameObject [_rublesNum];

        for (int i = 0; i < _rublesNum; i++)
        {
            _rubls[i] = transform.GetChild(i).gameObject;
            _rubls[i].SetActive(false);
        }
    }

    void Start()
    {

    }

    void Update()
    {
        // The timer runs in every state but is zeroed on breaking, so the one-second wait counts
        // from then.
        _timer += Time.deltaTime;
        switch (_seq)
        {
            case 0://待機
                break;

            case 1://破壊
                {
                    for (int i = 0; i < _rublesNum; i++)
                    {
                        _rubls[i].SetActive(true);
                    }
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("break00", 0);
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("shothit", 0);
                    GetComponent<SpriteRenderer>().enabled = false;
                    _timer = 0.0f;
                    _seq++;
                }
                break;

            case 2://消失
                {
                    if (_timer >= 1.0f)
                    {
                        Destroy(gameObject);
                    }
                }
                break;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only the idle state reacts, so repeated hits do not restart the break.
        if (_seq != 0) return;
        if (collision.tag == "Enemy")
        {
            _seq = 1;
        }
    }
}
