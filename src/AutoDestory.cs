using UnityEngine;

/// <summary>
/// Removes its GameObject two seconds after it starts updating. Time.deltaTime is used, so it
/// scales with timeScale.
/// </summary>
public class AutoDestory : MonoBehaviour
{
    private float _timer;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        _timer += Time.deltaTime;
        if(_timer >= 2.0f)
        {
            Destroy(this.gameObject);
        }
    }
}
