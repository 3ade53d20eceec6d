using UnityEngine;

public class DummyEffectMove : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
    {
		
	}

    // Update is called once per frame
    void Update()
    {
		Vector3 vPos = this.transform.localPosition;
		// Falls 2 units per second in local space.
		vPos.y -= Time.deltaTime * 2.0f;
		this.transform.localPosition = vPos;
	}
}
