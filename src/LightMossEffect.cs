/*
 * Pulses the sprite's alpha along a sine wave with a period of _cycle seconds. A nonzero starting
 * _time shifts the phase, and Awake applies the first value before the first frame.
 */
using UnityEngine;

public class LightMossEffect : MonoBehaviour
{
    private SpriteRenderer _sprite;
    public float _cycle=10;
    public float _time;


    private void Awake()
    {
        _sprite = GetComponent<SpriteRenderer>();
        proc();
    }
    // Update is called once per frame
    void Update()
    {
        proc();
    }

    private void proc()
    {
        _time += Time.deltaTime;
        if (_time > _cycle)
        {
            _time -= _cycle;
        }
        // With _cycle at 10, a _time of 2.5 gives alpha 1 and a _time of 7.5 gives alpha 0.
        float work = Mathf.Clamp(Mathf.Sin(_time / _cycle * 2.0f * Mathf.PI) * 0.5f + 0.5f, 0, 1);
        Color color = _sprite.color;
        color.a = work;
        _sprite.color = color;
    }
}
