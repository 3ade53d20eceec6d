/*
 * Latches a flag once any 2D trigger contact comes from an object named "CBatCompo(Clone)"; the
 * flag stays set until BulletFindFlagOFF clears it.
 */
using UnityEngine;

public class BulletSencer : MonoBehaviour
{
    bool _bulletFind = false;
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.name == "CBatCompo(Clone)")
        {
            _bulletFind = true;
        }
    }


    public bool isBulletFind()
    {
        return (_bulletFind);
    }

    public void BulletFindFlagOFF()
    {
        _bulletFind = false;
    }

}
