/*
 * Holds one process-wide integer state in a static field with static set and get methods.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class GrobalState
{
    public static int _state = 0;
    public static void SetGState(int z_st)
    {
        _state = z_st;
    }
    public static int GetGState()
    {
        return _state;
    }
}
