/*
 * Leaves a trail of dots for _life seconds and then destroys itself. Every _distance seconds,
 * starting on the first frame, it clones _dot at this object's local position under the same
 * parent. The clones fade out over one second.
 */
using UnityEngine;

public class DotLine : MonoBehaviour
{
	public bool _workEnable = true;
	public float _life = 1.0f;
	public float _distance = 0.05f;
    public GameObject _dot;
	private float _timer;

    // Update is called once per frame
    void Update()
    {
		_life -= Time.deltaTime;
		if (_life <= 0.0f)
        {
			GameObject.Destroy(this.gameObject);
			return;
        }

		if (!_workEnable) { return; }

		bool b_dotOut = false;
		_timer -= Time.deltaTime;
		if (_timer < 0)
		{
			b_dotOut = true;
			_timer = _distance;
		}

		if (b_dotOut)
        {
			Vector3 pos = this.transform.localPosition;
			// The template is active only during Instantiate, so each clone starts active while
			// the template stays hidden.
			_dot.SetActive(true);
			GameObject dot = Instantiate(_dot);
			_dot.SetActive(false);
			DotLifeController dots = dot.GetComponent<DotLifeController>();

			dots._lifeTime = 1.0f;

			dot.transform.parent = this.transform.parent;
			dot.transform.localPosition = pos;
        }
	}
}
