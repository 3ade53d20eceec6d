/*
 * Base class for test-mode pages, holding the selection and exit state a page shares with its
 * menu. SelectableON arms a page, the next ListReset moves UI focus, PushButton records a choice
 * and isExit reports completion. EventSystemOver turns the cabinet switches into UI input: Service
 * moves focus, and Test activates or cycles the selected control.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using ApmDemoPlayCs;

public class APMTestModeMenuBase : MonoBehaviour
{
    protected bool		_SelectableEnable	= true;	// 選択可能にする
    protected int		_buttonPush			= -1;	// ボタンが押された。

    /// <summary>
    /// Polled by the owning menu through isExit.
    /// </summary>
    protected bool		_isExit				= false;
    protected int       _counter            = 0;

    /// <summary>
    /// Seconds during which the switches are ignored, counted down in EventSystemOver.
    /// </summary>
    protected float     _inputWait = 0.0f;

    /// <summary>
    /// Static, so it is shared by every page. When not null, ListReset restores focus to it.
    /// </summary>
    protected static GameObject _lastSelectable = null;

    public GameObject[] _buttons;

    /// <summary>
    /// Index into _buttons to focus on opening. At -1, focus goes to _lastSelectable or, if that is
    /// null, to OpenChannel.
    /// </summary>
    public int    DefaultChannel   = -1;
    public int    OpenChannel      = 0;
    
    
    // Start is called before the first frame update
    protected void Start()
    {
    }

    // Update is called once per frame
    protected  void Update()
    {
    }

    /// <summary>
    /// Acts once per arming: when _SelectableEnable is set, it focuses a button and then clears the
    /// flag and _isExit. Without a current EventSystem it does nothing and the flag stays set, so
    /// the next call retries.
    /// </summary>
    protected virtual void ListReset()
    {
        if (EventSystem.current != null) {
            if ((EventSystem.current.currentSelectedGameObject == null) || _SelectableEnable) {
                if (_SelectableEnable) {
                    if (_buttons.GetLength(0) > 0) {
                        if (DefaultChannel != -1) {
                            _buttons[DefaultChannel].GetComponent<Selectable>().Select();
                            Debug.Log("Open Select[0] = " + _buttons[DefaultChannel] );
                        }
                        else {
                            if (null == _lastSelectable) {
                                _buttons[OpenChannel].GetComponent<Selectable>().Select();
                                Debug.Log("Open Select[1] = " + _buttons[0]);
                            }
                            else {
                                _lastSelectable.GetComponent<Selectable>().Select();
                                Debug.Log("Open Select[2] = " + _lastSelectable);
                            }
                        }
                    }

                    _SelectableEnable = false;
                    _isExit       = false;
                }
            }
        }
    }

    public virtual void SelectableON()
    {
        _SelectableEnable = true;
        _isExit       = false;
        _buttonPush    = -1;
        _inputWait     = 0.2f;
    }

    public virtual void SelectableOFF()
    {
        _SelectableEnable = false;
    }

    public virtual void PushButton(int z_id)
    {
        _buttonPush = z_id;
    }

    public virtual int GetPushButton() { return _buttonPush; }

    public virtual bool isExit()
    {
        return _isExit;
    }

    public virtual void EventSystemOver()
    {
        if (_inputWait > 0) {
            _inputWait -= Time.deltaTime;
        }

        if (_inputWait <= 0) {
            _inputWait = 0;
        }

        bool inputDown   = false;
        bool MoveForward = false;

        float waitTime = 0.1f;
        
        
        // Switches count only after the wait expires, and each action resets the wait to 0.1
        // seconds, so an action can repeat at most every 0.1 seconds.
        if (_inputWait <= 0) {
            if (ApmDll.Input.IsOnNow(ApmDll.Input.InputSwitch.Test)) {
                inputDown = true;
            }

            if (ApmDll.Input.IsOnNow(ApmDll.Input.InputSwitch.Service)) {
                MoveForward = true;
            }
        }

        {
            if (EventSystem.current != null) {
                GameObject gameObject = EventSystem.current.currentSelectedGameObject;
                
                if (gameObject != null) {

                    // An inactive selected object ends processing for this frame.
                    if (!gameObject.activeInHierarchy) {
                        return;
                    }
                    
                    var gmesel = gameObject.GetComponent<Selectable>();

                    if (gmesel != null) {
                        Selectable sel = null;

                        // Service tries down first, then right, then left, so focus still moves at
                        // the end of a column.
                        if (MoveForward) {
                            sel = gmesel.FindSelectableOnDown();
                            if (sel == null) {
                                sel = gmesel.FindSelectableOnRight();
                                if (sel == null) {
                                    sel = gmesel.FindSelectableOnLeft();
                                }
                            }
                            _inputWait = waitTime;
                        }

                        if (sel != null) {
                            sel.Select();
                        }

                        if (sel == null) {
                            var slider   = gameObject.GetComponent<Slider>();
                            var dropdown = gameObject.GetComponent<TMP_Dropdown>();
                            // Test flips a toggle or invokes a button's onClick, but only when the
                            // object has no slider or dropdown.
                            if (inputDown && null == slider && null == dropdown) {
                                var toggle = gameObject.GetComponent<Toggle>();
                                var button = gameObject.GetComponent<Button>();

                                _ = dropdown;


                                if (null != toggle) {
                                    toggle.isOn  = !toggle.isOn;
                                }
                                else if(null != button) {
                                    button.onClick.Invoke();
                                }
                                _inputWait = waitTime;
                                return;
                            }

                            if (slider != null) {
                                float value = slider.value;

                                if (inputDown) {
                                    // The slider steps by 0.1 and wraps: 1.0 becomes 1.1, which is
                                    // at least 1.05, so it resets to 0.
                                    value    += 0.1f;
                                    if (value >= (1.0f + 0.05f)) {
                                        value = 0.0f;
                                    }

                                    _inputWait = waitTime;
                                }

                                slider.value = value;
                            }

                            if (dropdown != null) {
                                int value = dropdown.value;
                                var MaxValue = dropdown.options.Count;

                                // The dropdown cycles, e.g. with 3 options index 2 goes back to 0;
                                // with fewer than 2 options it stays as it is.
                                if(inputDown && (MaxValue >= 2)) {
                                    value += 1;
                                    value %= MaxValue;
                                    _inputWait = waitTime;
                                }

                                dropdown.value = value;
                            }
                        }

                    }
                }
                
            }
        }
    }
    public virtual void OpenWork()
    {
        Debug.Log("OpenWork Print Origin");
    }

    public virtual void ProcWork(){}
}
