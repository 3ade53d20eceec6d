using UnityEngine;

/// <summary>
/// A spider dropped on its thread in the end credits: it lowers _dropRange at _speed, hangs for
/// _waitTime, climbs back to where it was put and is removed.
/// </summary>
public class EnemyCreditsSpider : MonoBehaviour
{
    public float _dropRange = 6.0f;
    public float _speed = 8.0f;
    public float _waitTime = 1.0f;

    float _topY;
    float _timer;
    int _seq;

    private void FixedUpdate()
    {
        Vector3 pos = transform.position;
        switch (_seq)
        {
            case 0:
                pos.y = Mathf.Max(pos.y - _speed * Time.fixedDeltaTime, _topY - _dropRange);
                if (pos.y <= _topY - _dropRange)
                {
                    _seq++;
                }
                break;
            case 1:
                _timer += Time.fixedDeltaTime;
                if (_timer >= _waitTime)
                {
                    _seq++;
                }
                break;
            default:
                pos.y += _speed * Time.fixedDeltaTime;
                if (pos.y >= _topY)
                {
                    Destroy(gameObject);
                }
                break;
        }
        transform.position = pos;
    }

    public void SetPosition(float z_x, float z_y)
    {
        transform.position = new Vector3(z_x, z_y, transform.position.z);
        _topY = z_y;
        _seq = 0;
        _timer = 0.0f;
    }
}
