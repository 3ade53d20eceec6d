/*
 * Plays the title intro as a timer-driven phase machine in Update. Three images fade in with
 * staggered starts and are swapped for one combined image, which then fades out. Pressing Submit
 * during the fade-in or the short hold jumps the timer ahead, so the fades finish at once. The
 * static _isFinish turns true on reaching phase 10; returning from the demo sets it at once and
 * parks the phase at 100, which no case handles.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;

public class TitleInControl : MonoBehaviour
{
    public Image _logo;
    public Image _fl00;
    public Image _fl01;
    public Image _fl02;
    public Image _fl00All;
    public Image _fl10;
    public Image _fl11;
    public Image _fl12;
    public Image _fl10All;
    public GameObject _mainLogo;
    public GameObject _effectLogo;
    public Image _JPLogo;

    private float _timer;
    private int _phase=0;
    /// <summary>
    /// Static, so it is shared by every instance and reset by each Awake.
    /// </summary>
    public static bool _isFinish=false;

    void Awake()
    {
        Color col = new Color(1f, 1f, 1f, 0f);
        _fl00.color = col;
        _fl01.color = col;
        _fl02.color = col;
        _fl10.color = col;
        _fl11.color = col;
        _fl12.color = col;
        _fl00All.color = new Color(1f, 1f, 1f, 1f);
        _fl00All.gameObject.SetActive(false);
        _fl10All.gameObject.SetActive(false);

        _phase = 0;
        _timer = 0f;
        _isFinish = false;

        _mainLogo.SetActive(false);
        _effectLogo.SetActive(true);

        //  デモ復帰（反映の確認）
        if (GameDirector._DemoPlayStartButton)
        {
            _effectLogo.SetActive(false);
            _fl00.gameObject.SetActive(false);
            _fl01.gameObject.SetActive(false);
            _fl02.gameObject.SetActive(false);

            _isFinish = true;
            _phase = 100;
        }

    }


    void Update()
    {
        // The timer advances every frame in every phase, so each waiting phase resets it to 0 when
        // it starts.
        _timer += Time.deltaTime;

        switch (_phase)
        {
            //  初期化
            case 0:
                _timer = 0;
                _phase++;
                break;


            //  処理開始待ち
            case 1:
                // Always true, since the timer never goes negative, so this phase only resets the
                // timer and advances.
                if (_timer >= 0f)
                {
                    _timer = 0;
                    _phase++;
                }
                break;

            case 2:
                {
                    // Each image takes 1.6 s to reach full alpha, with starts 0.15 s apart. At
                    // timer 0.8, _fl02 is at 0.5, _fl01 at about 0.41 and _fl00 at about 0.31;
                    // _fl00 becomes full at 1.9 s.
                    const float TimeFactor = 1.2f + 0.4f;
                    if (InputEX.GetButtonDown("Submit"))
                    {
                        // A timer of 10 sets every alpha to 1 in this same frame.
                        _timer = 10f;
                    }

                    {
                        float alpha = Mathf.Clamp((_timer) / TimeFactor, 0.0f, 1.0f);
                        SetCol(_fl02, 1f, 1f, 1f, alpha);
                    }

                    {
                        float alpha = Mathf.Clamp((_timer - 0.15f) / TimeFactor, 0.0f, 1.0f);
                        SetCol(_fl01, 1f, 1f, 1f, alpha);
                    }

                    {
                        float alpha = Mathf.Clamp((_timer - 0.3f) / TimeFactor, 0.0f, 1.0f);
                        SetCol(_fl00, 1f, 1f, 1f, alpha);

                        if (alpha >= 1f)
                        {
                            _fl00All.gameObject.SetActive(true);
                            _fl00.gameObject.SetActive(false);
                            _fl01.gameObject.SetActive(false);
                            _fl02.gameObject.SetActive(false);
                            // A skipped intro goes straight to phase 10; otherwise the 0.4 s hold
                            // in phase 4 comes first.
                            if (_timer >= 10)
                            {
                                _timer = 0;
                                _phase = 10;
                            }
                            else
                            {
                                _timer = 0;
                                _phase = 4;
                            }
                        }
                    }
                }
                break;

            //  全体が見えるまで
            case 4:
                {
                    if (InputEX.GetButtonDown("Submit"))
                    {
                        _timer = 10f;
                    }
                    if (_timer >= 0.4f)
                    {
                        _timer = 0;
                        _phase = 10;
                    }
                }
                break;
            
            case 10:
                // Set on entering this phase, before the 0.4 s wait ends.
                _isFinish = true;
                if (_timer >= 0.4f)
                {
                    _timer = 0;
                    _phase++;
                }
                break;


            case 11:
                {

                    const float TimeFactor = 2.0f + 0.4f;
                    // Fades from 1 to 0 over 2.4 s, so the alpha is 0.5 at 1.2 s. The next phase,
                    // 12, has no case, so the machine stops there.
                    float alpha = 1f - Mathf.Clamp((_timer) / TimeFactor, 0.0f, 1.0f);
                    SetAlpha(_fl00All, alpha);

                    if (alpha <= 0f)
                    {
                        _isFinish = true;
                        _phase++;
                    }
                }
                break;


            case 3:
                break;
        }

        // Runs every frame whatever the phase, so a language change shows or hides the logo at
        // once.
        JPLogoProc();
    }

    void SetAlpha(Image z_im, float z_alpha)
    {
        Color col = z_im.color;
        col.a = z_alpha;
        z_im.color = col;
    }

    void SetCol(Image z_im, float z_r, float z_g, float z_b)
    {
        Color col = z_im.color;
        col.r = z_r;
        col.g = z_g;
        col.b = z_b;
        z_im.color = col;
    }
    void SetCol(Image z_im, float z_r, float z_g, float z_b, float z_a)
    {
        Color col = z_im.color;
        col.r = z_r;
        col.g = z_g;
        col.b = z_b;
        col.a = z_a;
        z_im.color = col;
    }

    public void FinishWork()
    {
        _mainLogo.SetActive(false);
        _effectLogo.SetActive(false);
    }

    //  JPロゴ
    void JPLogoProc()
    {
        if (_JPLogo != null)
        {
            if (GameDirector._language == 1)
            {
                _JPLogo.enabled = true;
            }
            else
            {
                _JPLogo.enabled = false;
            }
        }
    }
}
