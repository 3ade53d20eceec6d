/*
 * Drives a blood slider and two sets of indicator objects. SetBlood updates the slider, and only
 * when the value or the bite count changed does BiterON refresh them. BiterON shows the one biter
 * object picked by the slider value and plays the fang animators "on" while bites are counted, or
 * turns fangs "off" when none are. Awake starts everything hidden.
 */
using UnityEngine;
using UnityEngine.UI;
public class BloodGage : MonoBehaviour
{
    public Slider _blood;
    public GameObject[] _Fang;
    public GameObject[] _biter;
    float _bloodStock = 0;
    int _biteCount = 0;

    private void Awake()
    {
        BiterOFF();
    }
        

    public void BiterON(int z_biteCount)
    {
        foreach (GameObject ANIM in _biter)
        {
            ANIM.SetActive(false);
        }
        if (z_biteCount > 0)
        {
            // Each biter covers two slider units: a value of 5.5 floors 2.75 to index 2, and
            // values of 10 or more pick no biter.
            int TMP_id = Mathf.FloorToInt(_blood.value / 2);
            if (TMP_id < 5)
            {
                _biter[TMP_id].SetActive(true);
            }

            foreach (GameObject ANIM in _Fang)
            {
                // Only animators currently in the "off" state are restarted, so a fang that is
                // already on does not replay.
                if (ANIM.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("off"))
                {
                    ANIM.GetComponent<Animator>().Play("on");
                }
            }

        }
        else
        {
            foreach (GameObject ANIM in _Fang)
            {
                if (ANIM.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("off") == false)
                {
                    ANIM.GetComponent<Animator>().Play("off");
                }
            }
        }
    }

    public void BiterOFF()
    {
        foreach (GameObject ANIM in _biter)
        {
            ANIM.SetActive(false);
        }
        foreach (GameObject ANIM in _Fang)
        {
            ANIM.GetComponent<Animator>().Play("off");
        }
    }



    public void SetBlood(float z_val, int z_biteCount)
    {
        _blood.value = z_val;
        // Compares against the slider's value after assignment, so any clamping the slider applies
        // is part of the change test.
        if (_bloodStock != _blood.value || _biteCount!= z_biteCount)
        {
            BiterON(z_biteCount);
        }

        _bloodStock = _blood.value;
        _biteCount = z_biteCount;
    }
}
