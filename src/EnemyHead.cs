using UnityEngine;

/// <summary>
/// A separately hittable part of a boss (a head or body collider). It only records the hit; the
/// boss reads it each step with GetDamage, applies it and clears it.
/// </summary>
public class EnemyHead : MonoBehaviour
{
    /// <summary>
    /// Set from animation events or keyframes to mark when an attack releases.
    /// </summary>
    public bool _AttackTriger;

    protected int _damage;
    protected int _attackType;
    protected int _hitID = -1;

    /// <summary>
    /// Refuses an attack ID already counted (the boss passes its own through SetHitID); -1 always
    /// counts. The stored damage is the attack type plus one, so 0 means no hit.
    /// </summary>
    public bool Damage(int z_attackType, int z_attackID)
    {
        if (_hitID == z_attackID && z_attackID != -1)
        {
            return false;
        }
        _hitID = z_attackID;
        _attackType = z_attackType;
        _damage = z_attackType + 1;
        return true;
    }

    public int GetDamage()
    {
        return _damage;
    }

    public void ResetDamage()
    {
        _damage = 0;
    }

    public int GetHitID()
    {
        return _hitID;
    }

    public void SetHitID(int z_id)
    {
        _hitID = z_id;
    }
}
