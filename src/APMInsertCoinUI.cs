/*
 * Drives a timed confirm prompt with a countdown shown in whole seconds. Submit and Cancel flags
 * are latched only while their buttons are active, and callers poll them until ResetTimer clears
 * them.
 */
using UnityEngine;
using TMPro;

public class APMInsertCoinUI : MonoBehaviour
{
    public TextMeshProUGUI _text;
    public GameObject _OK;
    public GameObject _RETURN;
    public TextMeshProUGUI _Timer;
    public GameObject _PlayOK;
    private float _timer;
    private bool _inputOK = false;
    private bool _inputReturn = false;
    private float _inputWait = 0.1f;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        _timer -= Time.deltaTime;
        // The cast truncates, so 30.9 shows "30" and 0.5 shows "00".
        int _ti = (int)_timer;

        _Timer.text = _ti.ToString("00");

        // Input is ignored until the 0.1 s delay has passed, while the countdown keeps running.
        if(_inputWait >= 0.0f)
        {
            _inputWait -= Time.deltaTime;
            return;
        }
        if (_OK.activeInHierarchy && InputEX.GetButtonDown("Submit") )
        {
            _inputWait = 0.1f;
            _inputOK = true;
        }
        if (_RETURN.activeInHierarchy && InputEX.GetButtonDown("Cancel"))
        {
            _inputWait = 0.1f;
            _inputReturn = true;
        }



    }

    public void ResetTimer()
    {
        // Starting at 30.9 keeps "30" on screen for 0.9 s before it drops to "29".
        _timer = 30.9f;
        _inputOK = false;
        _inputReturn = false;
    }

    public bool isTimerEnd()
    {
        // Becomes true once the countdown reaches zero; the timer itself is not clamped.
        if(_timer<=0.0f)
        {
            return (true);
        }
        return (false);
    }
    public bool isOK()
    {
        return (_inputOK);
    }
    public bool isCancel()
    {
        return (_inputReturn);
    }

    public void OK_Active(bool z_on)
    {
        _OK.SetActive(z_on);
    }

    public void CANCEL_Active(bool z_on)
    {
        _RETURN.SetActive(z_on);
    }

    public void PlayOK_Active(bool z_on)
    {
        _PlayOK.SetActive(z_on);
    }



}
