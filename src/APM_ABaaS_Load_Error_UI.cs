using UnityEngine;
using TMPro;

/// <summary>
/// Countdown shown in whole seconds, truncated and never below 0.
/// </summary>
public class APM_ABaaS_Load_Error_UI : MonoBehaviour
{
    public TextMeshProUGUI _Timer;
    private float _timer;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        _timer              -= Time.deltaTime;
        if (_timer < 0.0f) {
            _timer = 0.0f;
        }
        var work = (int)_timer;
        _Timer.text = work.ToString("00");
    }

    public void ResetTimer()
    {
        // The extra 0.9 seconds lets "30" show for almost a full second before the truncated count
        // drops.
        _timer = 30.9f;
    }

    public bool isTimerEnd()
    {
        if (_timer <= 0.0f) {
            return true;
        }

        return false;
    }
}
