/*
 * Holds the attack flag that enemy actions copy into their trigger.
 */
using UnityEngine;

public class EnemyActionGate : MonoBehaviour
{
    public bool _AttackTriger;
}
