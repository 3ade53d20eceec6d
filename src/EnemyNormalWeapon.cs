using UnityEngine;

/// <summary>
/// Marks an enemy's weapon collider: player attacks touching it are not used up.
/// </summary>
public class EnemyNormalWeapon : MonoBehaviour
{
}
