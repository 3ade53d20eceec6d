/*
 * Singleton that only holds inspector-assigned references to the player, orb, gates, treasure box,
 * map objects and enemies.
 */
using UnityEngine;

public class StageObjManager : SingletonMonoBehaviour<StageObjManager>
{
    public GameObject _player;
    public GameObject _orb;
    public GameObject _ExitGate;
    public GameObject _AnotherGate;
    public GameObject _orbSep;
    public GameObject _TreasureBox;
    public GameObject[] _MapObj;
    public GameObject[] _enemys;
}
