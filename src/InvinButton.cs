using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only shows the current invincibility flag on the toggle at start; it never writes the flag back.
/// </summary>
public class InvinButton : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Toggle>().isOn = GameDirector._playerInvincible;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
