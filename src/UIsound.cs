/*
 * Plays fixed interface sound effects through the shared SoundManager singleton, with one static
 * method per cue. A static counter can silence a set number of upcoming selection sounds, so focus
 * moved from code does not sound like a player's choice.
 */
using UnityEngine;

public class UIsound : MonoBehaviour
{
    /// <summary>
    /// Number of selection sounds still to swallow. Each muted call lowers it by one until it
    /// reaches zero.
    /// </summary>
    static int _nextSelectDisable=0;
    public static void SE_Exact()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se26");
    }
    public void SE_Selectable()
    {
        SE_SelectableST();
    }
    public static void SE_SelectableST()
    {
        // For example, after NextSelectSoundMute(2) the next two calls only count down 2→1→0, and
        // the third call plays the sound.
        if (_nextSelectDisable > 0)
        {
            --_nextSelectDisable;
            return;
        }

        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se29");
    }

    public static void SE_Cancel()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se09");
    }
    public static void SE_PullDown()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se0034");
    }

    public static void SE_PullDownlight()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se19");
    }
    public static void SE_CountUp()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se29");
    }
    public static void NextSelectSoundMute(int z_num=1)
    {
        _nextSelectDisable = z_num;
    }

}
