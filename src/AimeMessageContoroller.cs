/*
 * Mirrors the window requests of AimeCs.AimeProc in the UI every frame. While it runs, a requested
 * confirmation is shown with its buttons, and SystemMessageControl's OK or cancel is sent back
 * through SetConfirmInput. Otherwise a requested message is shown with its countdown. With no
 * request, or when AimeProc is not running, everything is closed. OpenConfirm and OpenMessage
 * rebuild only when the requested ID differs from the one shown, and _isClose makes repeated
 * CloseWindow calls do nothing until a window opens again.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class AimeMessageContoroller : MonoBehaviour
{
    public GameObject[]     _messages;
    public GameObject[]     _ConfirmMessages;
    public GameObject[]     _ErrorMessages;
    public GameObject       _ConfirmButtonSet;
    public Button[]         _ConfirmButtons;
    public GameObject   _BaseObjects;
    public GameObject   _AccessCodeViews;
    public GameObject  _WaitTimer;
    public TextMeshProUGUI  _UserData;

    /// <summary>
    /// -1 means nothing is shown. The Open methods compare against these so they do not rebuild the
    /// same window every frame.
    /// </summary>
    int _lastMessage = -1;
    int _lastConfirm = -1;

    /// <summary>
    /// True after CloseWindow has run and cleared by opening, so the closing work happens once per
    /// opened window.
    /// </summary>
    bool _isClose;
    
    void Update()
    {
        if(AimeCs.AimeProc.isRunning())
        {
            WindowProc();
        }
        else
        {
            CloseWindow();
        }
    }
    void WindowProc()
    {
        if(AimeCs.AimeProc.isRequestConfirmWindow())
        {
            int z_type = AimeCs.AimeProc.GetConfirmMessageID();
            OpenConfirm(z_type);
            TimeView();
            
            SystemMessageControl z_SMC;
            z_SMC = GetComponent<SystemMessageControl>();

            // Without a SystemMessageControl the window is shown, but no answer is sent.
            if(z_SMC != null)
            {
                if(z_SMC.isPushOKButton())
                {
                    AimeCs.AimeProc.SetConfirmInput(1);
                }
                else if(z_SMC.isPushCancelButton())
                {
                    AimeCs.AimeProc.SetConfirmInput(0);
                }
            }
        }
        else if(AimeCs.AimeProc.isRequestMessageWindow())
        {
            int z_type = AimeCs.AimeProc.GetMessageID();
            OpenMessage(z_type);
            TimeView();
            AccessCodeViewCheck();
        }
        else
        {
            CloseWindow();
        }
    }

    public void SelectOn(int z_side)
    {
        GetComponent<SystemMessageControl>().PushReset();
        
        _ConfirmButtonSet.SetActive(true);
        // Button 2 is selected first and then z_side, so z_side ends up selected.
        _ConfirmButtons[2].Select();
        _ConfirmButtons[z_side].Select();
        _isClose = false;
    }

    public void OpenConfirm(int z_id)
    {
        if(_lastConfirm != z_id)
        {
            _isClose = false;
            // _isClose is cleared first so CloseWindow really runs, hiding every other window
            // while keeping confirmation z_id. It also resets _lastConfirm, which is set again
            // below.
            CloseWindow(-1, z_id);
            _BaseObjects.SetActive(true);
            _ConfirmMessages[z_id].SetActive(true);

            SelectOn(AimeCs.AimeProc.GetDefaultConfirm());

            _isClose = false;
            _WaitTimer.SetActive(true);
            TimeView();

            if(z_id == 2)
            {
                // Only confirmation 2 fills in the user data text.
                _UserData.text = AimeCs.AimeProc.GetUserDataString();
            }

            Debug.Log("Open Confirm = " +  _lastConfirm + " -> "  + z_id);
            _lastConfirm = z_id;
        }
    }

    public void OpenMessage(int z_id)
    {
        if(_lastMessage != z_id)
        {
            _isClose = false;
            CloseWindow(z_id, -1);
            _BaseObjects.SetActive(true);
            _messages[z_id].SetActive(true);

            _isClose = false;
            // Messages 0, 1, 7 and 8 show the countdown. Message 2 shows it too, with the access
            // code hidden until AccessCodeViewCheck shows it. Other messages hide the countdown.
            if(z_id == 0 || z_id == 1 || z_id == 7 || z_id == 8)
            {
                _WaitTimer.SetActive(true);
                TimeView();
            }
            else if(z_id == 2)
            {
                _AccessCodeViews.SetActive(false);
                _WaitTimer.SetActive(true);
                TimeView();
            }
            else
            {
                _WaitTimer.SetActive(false);
            }

            Debug.Log("Open Message = " + _lastMessage + " -> "  + z_id);
            _lastMessage = z_id;
        }
    }

    public void CloseWindow(int z_mess = -1, int z_conf = -1)
    {
        // 当該ウィンドウ以外は閉じる
        if(_isClose == false)
        {
            // Keeps only message z_mess and confirmation z_conf (-1 means none). Buttons stay only
            // with a confirmation and the base panel only if something stays. The countdown is
            // always hidden and reported as disabled to AimeProc.
            if(_lastConfirm >= 0 || _lastMessage >= 0)
            {
                Debug.Log(">>> Delete Window : " + _lastConfirm + " " + _lastMessage);
            }

            _isClose = true;

            _lastConfirm = -1;
            _lastMessage = -1;

            int z_max = _messages.Length;
            for (int i = 0; i < z_max; i++)
            {
                if(i == z_mess)
                {
                    _messages[i].SetActive(true);
                }
                else
                {
                    _messages[i].SetActive(false);
                }
            }

            z_max = _ConfirmMessages.Length;
            for (int i = 0; i < z_max; i++)
            {
                if(i == z_conf)
                {
                    _ConfirmMessages[i].SetActive(true);
                }
                else
                {
                    _ConfirmMessages[i].SetActive(false);
                }
            }

            if(z_conf == -1)
            {
                _ConfirmButtonSet.SetActive(false);
            }

            _WaitTimer.SetActive(false);

            if(z_mess == -1 && z_conf == -1)
            {
                _BaseObjects.SetActive(false);
            }
            
            AimeCs.AimeProc._TimeViewEnable = false;
        }
    }


    void CloseRequestWindow()
    {
        // Hides all message windows and the countdown, leaving _lastMessage and _isClose
        // unchanged.
        int z_max = _messages.Length;
        for (int i = 0; i < z_max; i++)
        {
            _messages[i].SetActive(false);
        }
        _WaitTimer.SetActive(false);
    }
    void CloseConfirmWindow()
    {
        int z_max = _ConfirmMessages.Length;
        for (int i = 0; i < z_max; i++)
        {
            _ConfirmMessages[i].SetActive(false);
        }
        _ConfirmButtonSet.SetActive(false);

        _WaitTimer.SetActive(false);
    }
    //------------------------------------
    void AccessCodeViewCheck()
    {
        // The access code is handled only while message 2 is open, and its text is refreshed every
        // frame that AimeProc reports it visible.
        if(_lastMessage == 2)
        {
            if(AimeCs.AimeProc.isAccessCodeView())
            {
                _AccessCodeViews.SetActive(true);
                TextMeshProUGUI z_UI = _AccessCodeViews.GetComponent<TextMeshProUGUI>();
                z_UI.text = AimeCs.AimeProc.GetAccessCodeString();
            }
            else
            {
                _AccessCodeViews.SetActive(false);
            }
        }
    }
    //---------------------------------------------
    void TimeView()
    {
        // If the countdown object is inactive in the hierarchy, AimeProc is told the time view is
        // off and nothing is drawn.
        bool z_active = _WaitTimer.activeInHierarchy;
        if(!z_active)
        {
            AimeCs.AimeProc._TimeViewEnable = false;
            return;
        }

        // Adding 0.1 before truncating shows 2.92 seconds as 3. Results below zero show 0.
        int z_time = (int)(AimeCs.AimeProc._AimeTimer + 0.1f);
        if(z_time < 0)
        {
            z_time = 0;
        }
        AimeCs.AimeProc._TimeViewEnable = true;
        var z_UI = _WaitTimer.GetComponent<TextMeshProUGUI>();
        z_UI.text = z_time.ToString();
    }
}
