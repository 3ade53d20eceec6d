/// <summary>
/// A hittable part of a boss that also reports the attack type of the last hit.
/// </summary>
public class EnemyHitBody : EnemyHead
{
    public int GetAttackType()
    {
        return _attackType;
    }
}
