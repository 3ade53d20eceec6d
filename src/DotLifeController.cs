/*
 * Darkens the sprite's colour channels from white towards black over _lifeTime seconds, leaving
 * alpha as it is, then destroys the object. With _lifeTime 1, after 0.25 s the channels are 0.75.
 */
using UnityEngine;

public class DotLifeController : MonoBehaviour
{
    public float _lifeTime = 1.0f;
	private float _life;
	private SpriteRenderer _sprite;
	private	Color _baseColor;
    // Start is called before the first frame update
    void Awake()
    {
		_sprite = GetComponent<SpriteRenderer>();
        _baseColor = new Color(1, 1, 1, 1);
	}

    // Update is called once per frame
    void Update()
    {
		_life += Time.deltaTime;
		float alpha = 1.0f - _life / _lifeTime;
		if (alpha < 0)
		{
			_life -= _lifeTime;
			alpha = 1.0f;
			Object.Destroy(this.gameObject);
			return;
		}
		Color color = _sprite.color;

		color.r = _baseColor.r * alpha;
        color.g = _baseColor.g * alpha;
        color.b = _baseColor.b * alpha;

        _sprite.color = color;
	}
}
