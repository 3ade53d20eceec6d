using UnityEngine;

/// <summary>
/// The enemy-side prefabs (shots, effects) on the director, looked up by GameDirector.GetEnemyObject.
/// </summary>
public class EnemyObjectManager : MonoBehaviour
{
    public GameObject[] _objects;
}
