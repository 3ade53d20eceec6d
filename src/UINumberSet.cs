/*
 * Shows an integer in a text field, first clamping it to _MaxNumber; with the default 9999, 12000
 * shows "9999". Smaller values, including negatives, are shown unchanged.
 */
using UnityEngine;
using TMPro;

public class UINumberSet : MonoBehaviour
{
    [SerializeField]public int _MaxNumber = 9999;
    [SerializeField]public TextMeshProUGUI _number = null;

    public void NumberSet(int z_number)
    {
        if(z_number > _MaxNumber)
        {
            z_number = _MaxNumber;
        }
        _number.text = z_number.ToString();
    }
}
