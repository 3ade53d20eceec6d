/*
 * Holds the customisation sprites: a lock icon and per-button icons for colours, umbrellas and
 * extra colours, each indexed by button position.
 */
using UnityEngine;

public class UICustomizeTextureManager : MonoBehaviour
{
    [SerializeField]public Sprite[] _character;
    [SerializeField]public Sprite _LockIcon;
    [SerializeField]public Sprite[] _colorIcons;
    [SerializeField]public Sprite[] _umblleraIcons;
    [SerializeField]public Sprite[] _exIcons;
}
