/*
 * Runs the shared input update once per frame from a persistent singleton, then drives Unity UI
 * with it. It moves the EventSystem selection on direction input and activates or adjusts the
 * selected toggle, button, slider or dropdown. Awake calls InputEX.BindInit before any update.
 * Update removes duplicate instances, calls InputEX.PadUpdate with the frame time, copies
 * InputEX._padMax, and only then runs EventSystemOver, so the UI sees the input gathered that same
 * frame. A short delay in _submitWait keeps one submit from firing twice in quick succession.
 */
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InputUpdater : SingletonMonoBehaviour<InputUpdater>
{
    void Awake()
    {
        InputEX.BindInit();
    }

    void Update()
    {
        // Only the registered Instance survives. Any other copy destroys its GameObject and
        // returns before touching input, so a duplicate cannot run the input update a second time
        // in a frame.
        if (this != InputUpdater.Instance)
        {
            Destroy(this.gameObject);
            return;
        }
        // Called every frame on the surviving instance so that it is kept across scene loads.
        DontDestroyOnLoad(this.gameObject);

        InputEX.PadUpdate(Time.deltaTime);
        // Static copy so other code can read the pad maximum through InputUpdater after each
        // update.
        _padMax = InputEX._padMax;

        EventSystemOver();
    }

    public static int _padMax = 1;
    /// <summary>
    /// Seconds left before another submit is accepted. It is set to 0.1 after a submit and counted
    /// down by frame time.
    /// </summary>
    private float _submitWait = 0;


    /// <summary>
    /// エベントシステムのオーバーライド処理。
    /// </summary>
    public void EventSystemOver()
    {
        // Counts the submit delay down and pins it at zero, so a long frame cannot leave it
        // negative.
        if(_submitWait > 0)
        {
            _submitWait -= Time.deltaTime;
        }
        if(_submitWait < 0)
        {
            _submitWait = 0;
        }

        if (EventSystem.current != null )
        {
            var select = EventSystem.current.currentSelectedGameObject;
            if (select != null)
            {
                // An inactive selection is left alone for the whole frame, including submit.
                if (select.activeInHierarchy == false)
                {
                    return;
                }
                Selectable s = select.GetComponent<Selectable>();
                if (s != null)
                {
                    Selectable next = null;

                    // Direction checks use side 0 and are tried in the order Up, Down, Left,
                    // Right, so only the first true one counts when several are held.
                    if (InputEX.isDirUp(0))
                    {
                        next = s.FindSelectableOnUp();
                    }
                    else if (InputEX.isDirDown(0))
                    {
                        next = s.FindSelectableOnDown();
                    }
                    else if (InputEX.isDirLeft(0))
                    {
                        next = s.FindSelectableOnLeft();
                    }
                    else if (InputEX.isDirRight(0))
                    {
                        next = s.FindSelectableOnRight();
                    }

                    // When a neighbour exists, the selection moves and nothing else happens this
                    // frame. Sliders and dropdowns therefore react to Left or Right only when
                    // navigation finds no neighbour in that direction.
                    if (next != null)
                    {
                        next.Select();
                    }

                    if (next == null)
                    {
                        // Submit is taken only when no move happened and the delay has run out. A
                        // Toggle flips, and a Button's onClick runs only when there is no Toggle
                        // on the same object. The 0.1-second delay starts even when the object has
                        // neither.
                        if (InputEX.isUIInputSubmit() && _submitWait <= 0)
                        {
                            Toggle t = select.GetComponent<Toggle>();
                            Button b = select.GetComponent<Button>();
                            if (t != null)
                            {
                                t.isOn = (t.isOn) ? false : true;
                            }
                            else if (b != null)
                            {
                                b.onClick.Invoke();
                            }

                            _submitWait = 0.1f;
                        }
                        else
                        {
                            // Reached on every frame without a move or an accepted submit,
                            // including frames with no direction held.
                            Slider sl = select.GetComponent<Slider>();

                            if (sl != null)
                            {
                                // Steps by 0.1 and keeps the result within 0..1. Example: 0.95
                                // plus 0.1 gives 1.05, which is stored as 1. With no direction
                                // held, the current value is written back.
                                float v = sl.value;
                                if (InputEX.isDirLeft(0))
                                {
                                    v -= 0.1f;
                                    if( v < 0 ) { v = 0; }
                                }
                                else if (InputEX.isDirRight(0))
                                {
                                    v += 0.1f;
                                    if( v > 1 ) { v = 1; }
                                }

                                sl.value = v;
                            }

                            //ドロップダウン
                            {
                                // Dropdowns are told apart by GameObject name.
                                TMPro.TMP_Dropdown d = select.GetComponent<TMPro.TMP_Dropdown>();

                                if( d != null )
                                {
                                    int num = d.value;
                                    // The language dropdown is stepped only while its value is 0.
                                    // The target then comes from GameDirector._language, not from
                                    // the dropdown's own value. Each test in the chain compares
                                    // the unchanged _language, so at most one matches. Example:
                                    // Right while _language is JPN sets num to USA's value.
                                    if( d.name == "Dropdown language" )
                                    {
                                        if( num == 0 )
                                        {
                                            if( InputEX.isDirLeft(0) )
                                            {
                                                if( GameDirector._language == GameDirector.GameSkin.JPN ) { num = (int)GameDirector.GameSkin.IND_BAL; }    //jp->ib
                                                if( GameDirector._language == GameDirector.GameSkin.USA ) { num = (int)GameDirector.GameSkin.USA; }    //us->us
                                                if( GameDirector._language == GameDirector.GameSkin.CHS ) { num = (int)GameDirector.GameSkin.CHT; }    //cs->ct
                                                if( GameDirector._language == GameDirector.GameSkin.CHT ) { num = (int)GameDirector.GameSkin.USA; }    //ct->us
                                                if( GameDirector._language == GameDirector.GameSkin.KOR ) { num = (int)GameDirector.GameSkin.KOR; }    //ko->ko
                                                if( GameDirector._language == GameDirector.GameSkin.POR ) { num = (int)GameDirector.GameSkin.POR; }    //po->po
                                                if( GameDirector._language == GameDirector.GameSkin.IND ) { num = (int)GameDirector.GameSkin.IND; }    //id->id
                                                if( GameDirector._language == GameDirector.GameSkin.IND_BAL ) { num = (int)GameDirector.GameSkin.IND_BAL; }    //ib->ib
                                                Debug.Log("<< Lang "+GameDirector._language + " in value = "+num);
                                            }
                                            else
                                            if( InputEX.isDirRight(0) )
                                            {
                                                if( GameDirector._language == GameDirector.GameSkin.JPN ) { num = (int)GameDirector.GameSkin.USA; }    //jp->us
                                                if( GameDirector._language == GameDirector.GameSkin.USA ) { num = (int)GameDirector.GameSkin.CHS; }    //us->cs
                                                if( GameDirector._language == GameDirector.GameSkin.CHS ) { num = (int)GameDirector.GameSkin.CHT; }    //cs->ct
                                                if( GameDirector._language == GameDirector.GameSkin.CHT ) { num = (int)GameDirector.GameSkin.KOR; }    //ct->ko
                                                if( GameDirector._language == GameDirector.GameSkin.KOR ) { num = (int)GameDirector.GameSkin.POR; }    //ko->po
                                                if( GameDirector._language == GameDirector.GameSkin.POR ) { num = (int)GameDirector.GameSkin.IND; }    //po->id
                                                if( GameDirector._language == GameDirector.GameSkin.IND ) { num = (int)GameDirector.GameSkin.IND_BAL; }    //id->ib
                                                if( GameDirector._language == GameDirector.GameSkin.IND_BAL ) { num = (int)GameDirector.GameSkin.USA; }    //ib->us
                                                Debug.Log(">> Lang "+GameDirector._language + " in value = "+num);
                                            }
                                        }

                                        // Written back even when no direction was held, in which
                                        // case num is still the dropdown's own value.
                                        d.value = num;
                                    }
                                    else
                                    if (d.name == "Dropdown screen")
                                    {
                                        // Cycles three resolutions based on
                                        // GameDirector._resolutions. Left goes WINDOW43p to FULLp
                                        // to WINDOW11p and back to WINDOW43p; Right goes the other
                                        // way. Any other current resolution leaves num at the
                                        // dropdown's value.
                                        if (InputEX.isDirLeft(0))
                                        {
                                            if (GameDirector._resolutions == GameDirector.Resolutions.WINDOW43p) { num = (int)GameDirector.Resolutions.FULLp; }
                                            if (GameDirector._resolutions == GameDirector.Resolutions.FULLp) { num = (int)GameDirector.Resolutions.WINDOW11p; }
                                            if (GameDirector._resolutions == GameDirector.Resolutions.WINDOW11p) { num = (int)GameDirector.Resolutions.WINDOW43p; }
                                        }
                                        else
                                        if (InputEX.isDirRight(0))
                                        {
                                            if (GameDirector._resolutions == GameDirector.Resolutions.WINDOW43p) { num = (int)GameDirector.Resolutions.WINDOW11p; }
                                            if (GameDirector._resolutions == GameDirector.Resolutions.FULLp) { num = (int)GameDirector.Resolutions.WINDOW43p; }
                                            if (GameDirector._resolutions == GameDirector.Resolutions.WINDOW11p) { num = (int)GameDirector.Resolutions.FULLp; }
                                        }

                                        d.value = num;
                                    }
                                    else
                                    {
                                        // Any other dropdown wraps around its option list. Example
                                        // with three options: Left from 0 gives (0 + 2) % 3 = 2,
                                        // and Right from 2 gives 3 % 3 = 0. With fewer than two
                                        // options the value stays as it is.
                                        int max = d.options.Count;
                                        if( InputEX.isDirLeft(0) )
                                        {
                                            UnityEngine.Debug.Log("Button Name = "+d.name);
                                            if( max >= 2 ) { num += (max-1); num %= max; }
                                        }
                                        else
                                        if( InputEX.isDirRight(0))
                                        {
                                            UnityEngine.Debug.Log("Button Name = "+d.name);
                                            if( max >= 2 ) { num ++; num %= max; }
                                        }
                                        d.value = num;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
