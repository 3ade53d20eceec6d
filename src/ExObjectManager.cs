using UnityEngine;

/// <summary>
/// Effect prefabs on the game director's object; GameDirector.GetExObject hands them out by index.
/// </summary>
public class ExObjectManager : MonoBehaviour
{
    public GameObject[] _ExObject;
}
