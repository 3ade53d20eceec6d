using UnityEngine;

/// <summary>
/// A credit letter that the director keeps in its table. An enemy's touch breaks it: the letter
/// flies off under gravity, leaves the table once it falls off screen and destroys itself.
/// </summary>
public class FrexFontControl : SelbemexFontControl
{
    private EndCreditDirector _director;
    private int _id = -1;
    private bool _break;
    private Vector2 _velocity;
    private float _spin;

    void Update()
    {
        if (!_break)
        {
            return;
        }
        _velocity.y -= 30.0f * Time.deltaTime;
        transform.position += new Vector3(_velocity.x, _velocity.y, 0) * Time.deltaTime;
        transform.Rotate(0, 0, _spin * Time.deltaTime);
        // 画面下に消えたら削除
        if (transform.position.y < -14.0f)
        {
            ForceDestroyTriger();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (_break || collision.tag != "Enemy")
        {
            return;
        }
        _break = true;
        GetComponent<BoxCollider2D>().enabled = false;
        _velocity = new Vector2(Random.Range(-4.0f, 4.0f), Random.Range(8.0f, 12.0f));
        _spin = Random.Range(-720.0f, 720.0f);
    }

    public void RegistID(EndCreditDirector z_dir, int z_id)
    {
        _director = z_dir;
        _id = z_id;
    }

    public bool isBreak()
    {
        return _break;
    }

    public void ForceDestroyTriger()
    {
        if (_director != null)
        {
            _director.RemoveTextObject(_id);
        }
        Destroy(this.gameObject);
    }
}
