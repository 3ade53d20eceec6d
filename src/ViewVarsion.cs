using UnityEngine;

public class ViewVarsion : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Runs once in Start, so a later change to GameDirector._varsion is not shown.
        GetComponent<TMPro.TextMeshProUGUI>().text = GameDirector._varsion;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
