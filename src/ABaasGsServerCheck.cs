using UnityEngine;
using TMPro;

public class ABaasGsServerCheck : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Shows a single dot while the last server check failed and clears the text once it
        // passes.
        if(SingletonMonoBehaviour<ABaasController>.Instance.isServerOK() == true)
        {
            GetComponent<TextMeshProUGUI>().text = "";
            return;
        }
        GetComponent<TextMeshProUGUI>().text = ".";



    }
}
