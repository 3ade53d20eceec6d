/*
 * Keeps a two-point edge collider on the lightning bolt's start and end positions each frame,
 * dropping z. When it touches a "Wall", a BatServant is destroyed with cause 4 and plays se0033
 * unless unbreakable. A PlayerZ_WallBody takes 1 damage and plays its counter sound.
 */
using UnityEngine;
using DigitalRuby.LightningBolt;

[RequireComponent(typeof(EdgeCollider2D))]
public class EdgeColiderFromLightning : MonoBehaviour
{
	LightningBoltScript _lightning;
	EdgeCollider2D _colider;

    // Start is called before the first frame update
    void Start()
    {
		_lightning = GetComponent<LightningBoltScript>();
		_colider = GetComponent<EdgeCollider2D>();
	}

    // Update is called once per frame
    void Update()
    {
		Vector3 start = _lightning.StartPosition;
		Vector3 end = _lightning.EndPosition;
		Vector2[] points = _colider.points;

        points[0] = new Vector2(start.x , start.y);
		points[1] = new Vector2(end.x , end.y);

		_colider.points = points;
    }

	void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.tag == "Wall")
		{
			var wk = collision.GetComponent<BatServant>();
			if (wk)
            {
				wk.DestroyTriger(4);
				if (!wk.isUnbreakable())
                {
					SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se0033", 0);

				}
				
			}
			else
            {
				var wk2 = collision.GetComponent<PlayerZ_WallBody>();
				if (wk2)
                {
					wk2.Damage(1);
					wk2.PlayCounterSE();
				}
            }
		}
	}
}
