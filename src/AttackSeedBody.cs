/*
 * Sets _hitBody when this child's trigger touches an object named Hard or one carrying
 * MapObjectMBlock. AttackSeed polls that flag each tick.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class AttackSeedBody : MonoBehaviour
{
    public bool _hitBody;
    private void OnTriggerEnter2D(Collider2D z_collision)
    {
        if (z_collision.name == "Hard")
        {
            _hitBody = true;
            return;
        }
        if (z_collision.gameObject.GetComponent<MapObjectMBlock>())
        {
            _hitBody = true;
            return;
        }
    }
}
