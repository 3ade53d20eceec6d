/*
 * Keeps a two-point edge collider on the laser's start and end each frame. When it touches a
 * "Wall", a BatServant is destroyed with cause 5 and plays se0033 if breakable. A PlayerZ_WallBody
 * instead plays its counter sound and takes 1 damage.
 */
using UnityEngine;

[RequireComponent(typeof(EdgeCollider2D))]
public class EdgeColiderFromLaser : MonoBehaviour
{
	LaserEffect _laser;
	EdgeCollider2D _colider;

    // Start is called before the first frame update
    void Awake()
    {
		_laser = GetComponent<LaserEffect>();
		_colider = GetComponent<EdgeCollider2D>();

		//---
		Vector2[] points = _colider.points;

		// Parks the edge at x -100 to -101 until the first Update copies the laser's endpoints.
		points[0] = new Vector2(-100, 0);
		points[1] = new Vector2(-101, 0);

		_colider.points = points;
	}

    // Update is called once per frame
    void Update()
    {
		Vector2 start = _laser.GetStartPos();
		Vector2 end = _laser.GetEndPos();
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
				wk.DestroyTriger(5);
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
					wk2.PlayCounterSE();
					wk2.Damage(1);
				}
            }
		}
	}
}
