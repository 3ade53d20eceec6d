/*
 * Holds icon images and returns one by index, or null when the index is at or past the end.
 */
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 0649
public class UIIconsInterface : MonoBehaviour
{
    [SerializeField]public Image[] _Icons;
    public Image GetIcon(int z_ch)
    {
        if(_Icons.Length > z_ch){
            return _Icons[z_ch];
        }
        return null;
    }
}
