/*
 * Drives a character customisation screen with a row of six body colours, a row of six umbrellas
 * and a row of up to nine extra colours. Body IDs below 6 are plain colours paired with an
 * umbrella. IDs from 10 up are extra colours, mapped through GameDirector._ExColorIDTbl, and they
 * ignore the umbrella. OpenSetUp loads the saved choice, repairs an extra colour that is no longer
 * unlocked, redraws icons and preview, and flags Update to re-select the cursor. Each accepted
 * click writes the choice straight to GameDirector and the save block. When APM is enabled, a
 * 30-second countdown confirms through ClickOK and isExit then reports true.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UICustomizeControl : MonoBehaviour
{
    [SerializeField]public GameObject _Character;
    [SerializeField]public GameObject _ColorLine;
    [SerializeField]public GameObject _UmbrellaLine;
    [SerializeField]public GameObject _exLine;
    [SerializeField]public GameObject _OKButton;
    [SerializeField]public TextMeshProUGUI _colorText;
    [SerializeField]public TextMeshProUGUI _umbText;
    [SerializeField]public GameObject[] _leftEdge;
    [SerializeField]public GameObject[] _rightEdge;
    [SerializeField]public TextMeshProUGUI _WaitTimer = null;

    int _colorMax = 6;
    int _exMax = 9;
    /// <summary>
    /// Each array has 10 slots, but Awake fills only _colorMax colour and umbrella entries and
    /// _exMax extra entries. Each row's buttons start at child index 2, so the first two children
    /// are skipped.
    /// </summary>
    GameObject[] _colorButtons = new GameObject[10];
    GameObject[] _umbrellaButtons = new GameObject[10];
    GameObject[] _exButtons = new GameObject[10];

    /// <summary>
    /// _CurrentLine is 0 for colours, 1 for umbrellas and 2 for extra colours. It records the row
    /// last hovered, and OKButtonEdgeInput uses it to pick the edge button to jump to.
    /// </summary>
    int _CurrentLine = 0;
    int _CurrentVertLine;

    int _selectBodyID = 0;
    int _selectUmbrellaID = 0;
    /// <summary>
    /// These follow the hovered colour and umbrella, while _selectBodyID and _selectUmbrellaID hold
    /// the accepted choice.
    /// </summary>
    int _selectCuram00 = 0;
    int _selectCuram01 = 0;

    UICustomizeTextureManager _imageBank = null;

    GameDirector _director = null;
    bool _isExit = false;
    bool _open = false;
    /// <summary>
    /// Once set, every colour and umbrella can be chosen regardless of unlocks.
    /// </summary>
    bool _allSelect = false;
    /// <summary>
    /// Seconds left before the APM countdown confirms automatically.
    /// </summary>
    float _ExitTimer = 30f;

    /// <summary>
    /// Delay that keeps one directional press from moving focus off the OK button more than once.
    /// </summary>
    float _inputWaitTime = 0;

    void Awake()
    {
        for(int id=0; id<_colorMax; id++)
        {
            _colorButtons[id] = _ColorLine.transform.GetChild(2+id).gameObject;
            _umbrellaButtons[id] = _UmbrellaLine.transform.GetChild(2+id).gameObject;
        }
        for(int id=0; id<_exMax; id++)
        {
            _exButtons[id] = _exLine.transform.GetChild(2+id).gameObject;
        }
        _imageBank = this.GetComponent<UICustomizeTextureManager>();
        if(_director == null)
        {
            _director = GameObject.Find("Director").GetComponent<GameDirector>();
        }
        _ExitTimer = 30f;
        WaitCountRESET();
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(_open == true)
        {
            // Runs once on the frame after OpenSetUp. Extra IDs start at 10, so cursor 12 selects
            // extra button 2, while values 6 to 9 clamp to extra button 0.
            if(_selectCuram00 < _colorMax)
            {
                _colorButtons[_selectCuram00].GetComponent<Button>().Select();
            }
            else
            {
                int ex_id = _selectCuram00 - 10;
                if(ex_id < 0){
                    ex_id = 0;
                }
                Debug.Log("++ Open Selectable Corsur ID = " + ex_id + " / " + _selectCuram00);
                _exButtons[ex_id].GetComponent<Button>().Select();
                Debug.Log("++ Open Selectable Object Name = " + _exButtons[ex_id]);

                if(UnityEngine.EventSystems.EventSystem.current != null){
                    GameObject obj = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
                    Debug.Log("++ Open Current Name = " + obj);
                }
            }
            _open = false;
            // Reopening the screen restarts the 30-second countdown.
            _ExitTimer = 30f;
        }

        OKButtonEdgeInput();
        APMproc();
    }

    void APMproc()
    {
        if(GameDirector.isAPM_enabled() == true)
        {
            // The timer stops at zero, and ClickOK runs only while _isExit is false, so the
            // automatic confirm fires once until IconUpdate clears the flag on the next opening.
            if(_ExitTimer > 0f)
            {
                _ExitTimer -= Time.deltaTime;
            }
            if(_ExitTimer <= 0f)
            {
                _ExitTimer = 0f;
                if(_isExit == false)
                {
                    ClickOK();
                }
            }
            WaitCountWorks();
        }
    }

    public void SelectColor(int z_id)
    {
        _selectCuram00 = z_id;
        UIsound.SE_PullDownlight();

        // IDs of 10 and above mark the extra row. The column comes from z_id % 6, so ID 13 gives
        // column 1.
        if(_selectCuram00 < 10)
        {
            _CurrentLine = 0;
        }
        else
        {
            _CurrentLine = 2;
        }
        _CurrentVertLine = z_id % 6;
    }

    public void SelectUmblera(int z_id)
    {
        _selectCuram01 = z_id;
        UIsound.SE_PullDownlight();
        _CurrentLine = 1;
        _CurrentVertLine = z_id % 6;
    }

    public void SelectOK()
    {
        UIsound.SE_SelectableST();
    }

    public void ClickColor(int z_id)
    {
        bool check = false;
        // A colour is allowed when its _playerBodys entry is above zero, or, for IDs of 10 and
        // above, when its extra entry is enabled. Any colour is allowed with _allSelect or all
        // stages on. If none of these holds, only the cancel sound plays and nothing changes.
        if((z_id < GameDirector._playerBodys.Length) && (GameDirector._playerBodys[z_id] > 0)){check = true;}

        if(z_id >= 10)
        {
            if(isExColorOn(z_id - 10)){check = true;}
        }
        if((_allSelect == true) || (_director.isAllStageOn() == true)){check = true;}

        if(check == true)
        {
            int tmp = _selectBodyID;

            _selectBodyID = z_id;

            // Clears the marker (child 2) on every colour and extra button before marking the new
            // choice.
            for(int id=0; id<_colorMax; id++)
            {
                _colorButtons[id].transform.GetChild(2).gameObject.SetActive(false);
            }
            for(int id=0; id<_exMax; id++)
            {
                _exButtons[id].transform.GetChild(2).gameObject.SetActive(false);
            }

            if(_selectBodyID < _colorMax)
            {
                // A plain colour shows the current umbrella marker again. An extra colour hides
                // every umbrella marker because it uses no umbrella.
                _umbrellaButtons[_selectUmbrellaID].transform.GetChild(2).gameObject.SetActive(true);
                _colorButtons[_selectBodyID].transform.GetChild(2).gameObject.SetActive(true);
            }
            else
            {
                for(int id=0; id<_colorMax; id++)
                {
                    _umbrellaButtons[id].transform.GetChild(2).gameObject.SetActive(false);
                }

                int ex_id = _selectBodyID - 10;
                if(ex_id < 0){
                    ex_id = 0;
                }

                _exButtons[ex_id].transform.GetChild(2).gameObject.SetActive(true);
            }

            UIsound.SE_SelectableST();
            ImageUpdate();
            SelectUpdate();

            // Clicking the colour that is already chosen moves focus to the OK button.
            if((tmp == _selectBodyID) && (_OKButton != null))
            {
                _OKButton.GetComponent<Button>().Select();
            }
        }
        else
        {
            UIsound.SE_Cancel();
        }
    }

    public void ClickUmbllera(int z_id)
    {
        // Once all stages are on, _allSelect stays true for this component's lifetime, which also
        // unlocks every colour in ClickColor.
        if(_director.isAllStageOn() == true)
        {_allSelect = true;}
        if((GameDirector._playerUmbleras[z_id] > 0) || (_allSelect == true))
        {
            // Umbrellas are accepted only while a plain colour is chosen; with an extra colour the
            // click is refused with the cancel sound.
            if(_selectBodyID < _colorMax)
            {
                int tmpbody = _selectBodyID;
                int tmpumb = _selectUmbrellaID;
                _selectUmbrellaID = z_id;

                for(int id=0; id<_colorMax; id++)
                {
                    _umbrellaButtons[id].transform.GetChild(2).gameObject.SetActive(false);
                }

                _umbrellaButtons[_selectUmbrellaID].transform.GetChild(2).gameObject.SetActive(true);

                UIsound.SE_SelectableST();
                ImageUpdate();
                SelectUpdate();
                // Clicking the already chosen pair again moves focus to the OK button.
                if((tmpumb == _selectUmbrellaID) && (tmpbody == _selectBodyID) && (_OKButton != null))
                {
                    _OKButton.GetComponent<Button>().Select();
                }
            }
            else
            {
                UIsound.SE_Cancel();
            }
        }
        else
        {
            UIsound.SE_Cancel();
        }
    }

    public void ClickOK()
    {
        GameDirector._playerBodyType = _selectBodyID;
        GameDirector._playerUmbleraType = _selectUmbrellaID;
        // Unlike the per-click SelectUpdate, which only sets option values, confirming also runs
        // SaveDataSetUp, and afterwards isExit returns true.
        GameDirector.SaveDataSetUp();
        _isExit = true;
    }

    void SelectUpdate()
    {
        GameDirector._playerBodyType = _selectBodyID;
        GameDirector._playerUmbleraType = _selectUmbrellaID;
        // Save option slot 10 holds the body ID and slot 11 holds the umbrella ID.
        GameDirector._saveData.GetSaveBlock().SetOptions(10,_selectBodyID);
        GameDirector._saveData.GetSaveBlock().SetOptions(11,_selectUmbrellaID);
    }

    void ImageUpdate()
    {
        // Maps a plain body ID to the colour number used in the animation state name; for example,
        // body 5 reads entry 5, which is 9. For IDs of 10 and above, GetExColorFileID replaces the
        // table value, and IDs beyond the table are used unchanged.
        int[] convert = new int[]{1,2,3,4,5,9,1,1,1,1,6,11,7,12,8,10,1,13,1,1,1,1};

        Animator anim = _Character.GetComponent<Animator>();

        // 97 is 'a', so umbrella 0 gives 'a' and umbrella 2 gives 'c'.
        char umb = (char)(97+_selectUmbrellaID);

        int color = _selectBodyID;
        if(color < convert.Length)
        {
            color = convert[_selectBodyID];
            if(_selectBodyID >= 10)
            {
                color = GetExColorFileID(_selectBodyID);
            }
        }

        // The state name is "c", a two-digit colour and the umbrella letter, so body 5 with
        // umbrella 2 plays "c09c". Extra colours always end in "a".
        string color_txt = "c" + color.ToString("00") + umb.ToString();
        if(_selectBodyID >= 10)
        {
            color_txt = "c" + color.ToString("00") + "a";
        }

        anim.Play(color_txt);

        string colortext = "";
        string umbtext = "";

        if(_selectBodyID < _colorMax)
        {
            colortext = "Color No." + (_selectBodyID+1).ToString();
            umbtext = "Umbrella No." + (_selectUmbrellaID+1).ToString();
        }
        else
        {
            // Extra colours are numbered from 1 on screen, so body 10 reads "EX Color No.1", and
            // the umbrella label shows the extra colour's name instead.
            int now_view = _selectBodyID - 9;
            int excolor_id = _selectBodyID - 10;
            colortext = "EX Color No." + now_view.ToString();
            umbtext = GetExColorName(excolor_id);
        }

        _colorText.text = colortext;
        _umbText.text = umbtext;
    }

    public void OpenSetUp()
    {
        // A saved extra colour that is locked falls back to body 10, the first extra colour,
        // unless all stages are on.
        if((GameDirector._playerBodyType >= 10) && (isExColorOn(GameDirector._playerBodyType - 10) == false) && (_director.isAllStageOn() == false))
        {
            GameDirector._playerBodyType = 10;
        }

        _selectBodyID = GameDirector._playerBodyType;
        _selectUmbrellaID = GameDirector._playerUmbleraType;

        _selectCuram00 = _selectBodyID;
        _selectCuram01 = _selectUmbrellaID;

        ImageUpdate();
        IconUpdate();

        // Selects the cursor button now; the _open flag repeats the selection on the next Update.
        if(_selectCuram00 < _colorMax)
        {
            _colorButtons[_selectCuram00].GetComponent<Button>().Select();
            Debug.Log("++A: Selectable Object Name = " + _colorButtons[_selectCuram00]);
        }
        else
        {
            int excolor = _selectBodyID - 10;

            if(excolor < 0){
                excolor = 0;
            }

            Debug.Log("++B: Selectable Corsur ID = " + excolor + " / " + _selectBodyID);
            _exButtons[excolor].GetComponent<Button>().Select();
            Debug.Log("++B: Selectable Object Name = " + _exButtons[excolor]);
        }

        var current = UnityEngine.EventSystems.EventSystem.current;
        if(current != null){
            GameObject obj = current.currentSelectedGameObject;
            Debug.Log("++C: Current Name = " + obj);
        }else{
            Debug.Log("++C: Current Object is Null");
        }

        _open = true;
        _ExitTimer = 30f;
        WaitCountRESET();
    }

    void IconUpdate()
    {
        for(int id=0; id<_colorMax ; id++)
        {
            // Each button shows its own icon when unlocked or when all stages are on, and the lock
            // icon otherwise. All markers are cleared here, and only the current choice is marked
            // below.
            if((GameDirector._playerBodys[id] > 0) || (_director.isAllStageOn() == true)){
                _colorButtons[id].GetComponent<Image>().overrideSprite = _imageBank._colorIcons[id];
            }else{
                _colorButtons[id].GetComponent<Image>().overrideSprite = _imageBank._LockIcon;
            }
            if((GameDirector._playerUmbleras[id] > 0) || (_director.isAllStageOn() == true)){
                _umbrellaButtons[id].GetComponent<Image>().overrideSprite = _imageBank._umblleraIcons[id];
            }else{
                _umbrellaButtons[id].GetComponent<Image>().overrideSprite = _imageBank._LockIcon;
            }
            _colorButtons[id].transform.GetChild(2).gameObject.SetActive(false);
            _umbrellaButtons[id].transform.GetChild(2).gameObject.SetActive(false);
        }
        for(int id=0; id<_exMax ; id++)
        {
            if(isExColorOn(id) == true || (_director.isAllStageOn() == true)){
                _exButtons[id].GetComponent<Image>().overrideSprite = _imageBank._exIcons[id];
            }else{
                 _exButtons[id].GetComponent<Image>().overrideSprite = _imageBank._LockIcon;
            }
            _exButtons[id].transform.GetChild(2).gameObject.SetActive(false);
        }

        if(_selectBodyID < _colorMax)
        {
            _colorButtons[_selectBodyID].transform.GetChild(2).gameObject.SetActive(true);
            _umbrellaButtons[_selectUmbrellaID].transform.GetChild(2).gameObject.SetActive(true);
        }
        else
        {
            int excolor = _selectBodyID - 10;

            if(excolor < 0){
                excolor = 0;
            }

            // If the chosen extra colour is locked, the choice drops to body 10 and is written
            // back through SelectUpdate. Button 0 is marked even if that colour is itself locked.
            if((isExColorOn(excolor) == false) && (_director.isAllStageOn() == false)){
                _selectBodyID = 10;
                excolor = 0;
                SelectUpdate();
            }

            Debug.Log("++ Selectable ExColor ID = " + excolor + " / " + _selectBodyID);

            _exButtons[excolor].transform.GetChild(2).gameObject.SetActive(true);
        }

        // Clearing the exit flag on each opening lets the APM countdown confirm again.
        _isExit = false;
    }

    public bool isExit()
    {
        return _isExit;
    }

    bool isExColorOn(int z_id)
    {
        // Indices past the table count as locked instead of throwing.
        if(z_id >= GameDirector._ExColorIDTbl.Length){
            return false;
        }
        if(GameDirector.isExColorEnable(GameDirector._ExColorIDTbl[z_id]) == true)
        {
            return true;
        }
        return false;
    }

    string GetExColorName(int z_id)
    {
        return(GameDirector._ExColorName[GameDirector._ExColorIDTbl[z_id]]);
    }

    int GetExColorFileID(int z_body)
    {
        // Body IDs are shifted down by 10 before indexing, so body 12 reads table entry 2.
        z_body -= 10;
        return(GameDirector._ExColorFileID[GameDirector._ExColorIDTbl[z_body]]);
    }

    void OKButtonEdgeInput()
    {
        // _inputWaitTime counts down each frame and stops at zero.
        if(_inputWaitTime > 0)
        {
            _inputWaitTime -= Time.deltaTime;
        }
        if(_inputWaitTime <= 0)
        {
            _inputWaitTime = 0;
        }
        if(UnityEngine.EventSystems.EventSystem.current == null){
            return;
        }
        // While OK has focus, left jumps to the right-edge button of the last hovered row and
        // right jumps to its left edge, each time setting a 0.1-second wait. While anything else
        // has focus, the wait stays at 0.1 seconds, so a press only counts after focus has rested
        // on OK that long.
        if(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == _OKButton)
        {
            if(_inputWaitTime <= 0)
            {
                if(InputEX.isDirLeft(0) == true)
                {
                    _rightEdge[_CurrentLine].GetComponent<Button>().Select();
                    _inputWaitTime = 0.1f;
                }
                else if(InputEX.isDirRight(0) == true)
                {
                    _leftEdge[_CurrentLine].GetComponent<Button>().Select();
                    _inputWaitTime = 0.1f;
                }
            }
        }
        else
        {
            _inputWaitTime = 0.1f;
        }
    }

    void WaitCountRESET()
    {
        if(_WaitTimer != null)
        {
            // The counter shows whole seconds, truncated and padded to two digits, so 29.7 shows
            // "29". WaitCountWorks writes the same text each APM frame.
            int settimer = (int)_ExitTimer;
            _WaitTimer.text = settimer.ToString("00");
        }
    }

    void WaitCountWorks()
    {
        if(_WaitTimer != null)
        {
            int settimer = (int)_ExitTimer;
            _WaitTimer.text = settimer.ToString("00");
        }
    }
}
