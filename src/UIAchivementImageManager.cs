/*
 * Holds the achievement sprites: one locked image and an array indexed by achievement ID.
 */
using UnityEngine;

public class UIAchivementImageManager : MonoBehaviour
{
    [SerializeField]public Sprite _locked;
    [SerializeField]public Sprite[] _Images;
}
