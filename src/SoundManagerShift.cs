/*
 * Every frame, starting in Start, moves the APMController singleton to this object's position
 * pulled 2 units back on z, and moves the SoundManager singleton there too when _SoundManager is
 * true.
 */
using UnityEngine;

public class SoundManagerShift : MonoBehaviour
{
    //カメラ位置
    public bool _SoundManager = true;


    void Start()
    {
        Proc();
    }
    void Update()
    {
        Proc();
    }

    void Proc()
    {
        Vector3 Vec = this.transform.position; // カメラ位置
        Vec.z -= 2.0f; //手前に下げる
        if (_SoundManager)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.gameObject.transform.position = Vec;
        }
        SingletonMonoBehaviour<APMController>.Instance.gameObject.transform.position = Vec;
    }

}
