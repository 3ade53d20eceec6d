/*
 * On Awake, picks one of three textures by the game's difficulty level and sets it as the override
 * texture on this object's OverrideSprite; any other difficulty leaves the override untouched.
 */
using UnityEngine;

public class BossSpriteOverRideSet : MonoBehaviour
{
    public Texture _VERY_EASY;
    public Texture _EASY;
    public Texture _NORMAL;
     private void Awake()
    {
        OverrideSprite _ostext = GetComponent<OverrideSprite>();
        if (GameDirector._DifficultyLevel == GameDirector.DIFF_ST.VERY_EASY)
        {
            _ostext.overrideTexture= _VERY_EASY;
        }
        if (GameDirector._DifficultyLevel == GameDirector.DIFF_ST.EASY)
        {
            _ostext.overrideTexture= _EASY;
        }
        if (GameDirector._DifficultyLevel == GameDirector.DIFF_ST.NORMAL)
        {
            _ostext.overrideTexture = _NORMAL;
        }
    }


}
