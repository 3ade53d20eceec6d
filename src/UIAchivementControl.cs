/*
 * Shows a grid of 20 achievement icons and a detail panel for the selected one. Awake collects the
 * first 20 children of the icon view and fills placeholder text. initCheck holds off the first
 * DataViewReset until the save data and the achievement manager both report they are initialised,
 * and Awake, Start and every Update retry it. SetSelectID and Open redraw the panel for a new
 * selection, and Open also sets a flag that makes the next Update re-select the current icon.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIAchivementControl : MonoBehaviour
{
    [SerializeField]public GameObject _iconView;
    [SerializeField]public TextMeshProUGUI _persent;
    [SerializeField]public TextMeshProUGUI _title;
    [SerializeField]public TextMeshProUGUI _unlockDate;
    [SerializeField]public TextMeshProUGUI _data;
    
    int _maxAchive = 20;
    int _selectID = 0;
    GameObject[] _icons = null;

    bool _init = false;
    bool _opened = false;

    void Awake()
    {
        // The icon view must have at least _maxAchive children, or GetChild throws here.
        _icons = new GameObject[_maxAchive];

        for(int i=0; i<_maxAchive; i++)
        {
            _icons[i] = _iconView.transform.GetChild(i).gameObject;
        }

        _persent.text = "0";

        _title.text = "Locked";
        _unlockDate.text = "--/--/--";
        _data.text = "---";

        initCheck();
    }

    private void Start() {
        initCheck();
    }

    // Update is called once per frame
    void Update()
    {
        // Update does nothing until initialisation succeeds once; after that _init short-circuits
        // the check.
        if(initCheck() == false){return;}

        if(_opened == true)
        {
            // The selection made in Open is repeated once on the following Update, and then the
            // flag is cleared so focus is not forced again.
            _icons[_selectID].GetComponent<Selectable>().Select();

            _opened = false;
        }
    }

    bool initCheck()
    {
        if(_init == true){return true;}
        if(GameDirector._saveData == null){return false;}
        if(GameDirector._saveData._isInit == false){return false;}
        if(SingletonMonoBehaviour<AchievementManager>.Instance.isInit()== false){return false;}
        DataViewReset();
        _init = true;
        Debug.Log("AchiveUI init");

        return true;
    }

    void DataViewReset()
    {
        int searchID = _selectID;
        // IDs 15 and 16 are swapped before lookup, so selecting slot 15 shows the data of
        // achievement 16, and slot 16 shows the data of achievement 15.
        if(searchID == 15){searchID = 16;}
        else if(searchID == 16){searchID = 15;}
        if(SingletonMonoBehaviour<AchievementManager>.Instance.isAchivement(searchID))
        {
            _title.text = SingletonMonoBehaviour<AchievementManager>.Instance.GetTitle(searchID);
            _unlockDate.text = SingletonMonoBehaviour<AchievementManager>.Instance.GetUnlockDateStr(searchID);
            _data.text = SingletonMonoBehaviour<AchievementManager>.Instance.GetComment(searchID);
        }else{
            // A locked entry still shows its comment, but its title and date placeholder depend on
            // _language values 0 to 7. Any other value falls back to "Locked" with a
            // day/month/year dash pattern.
            if(GameDirector._language == 0){
                _title.text = "Locked";
                _unlockDate.text = "---- --.----";
            }else if(GameDirector._language == 1){
                _title.text = "未開放";
                _unlockDate.text = "----/--/--";
            }else if(GameDirector._language == 2){
                _title.text = "锁定";
                _unlockDate.text = "____-__-__";
            }else if(GameDirector._language == 3){
                _title.text = "鎖定";
                _unlockDate.text = "----/--/--";
            }else if(GameDirector._language == 4){
                _title.text = "잠김";
                _unlockDate.text = "----.--.--";
            }else if(GameDirector._language == 5){
                _title.text = "Bloqueado";
                _unlockDate.text = "--/--/----";
            }else if(GameDirector._language == 6){
                _title.text = "Gesperrt";
                _unlockDate.text = "--.--.----";
            }else if(GameDirector._language == 7){
                _title.text = "Fermé à clé";
                _unlockDate.text = "-- -- ----";
            }else{
                _title.text = "Locked";
                _unlockDate.text = "--/--/----";
            }
            _data.text = SingletonMonoBehaviour<AchievementManager>.Instance.GetComment(searchID);
        }
        
        int persent = SingletonMonoBehaviour<AchievementManager>.Instance.GetUnlockPersent();
        _persent.text = persent.ToString();

        for(int i=0;i<_maxAchive;i++)
        {
            int searchIDD = i;
            // Here the swap picks which icon object is painted, not which achievement is checked.
            // Achievement 15's state and sprite go onto icon 16, and achievement 16's go onto icon
            // 15.
            if(searchIDD == 15){searchIDD = 16;}
            else if(searchIDD == 16){searchIDD = 15;}
            Image image = _icons[searchIDD].GetComponent<Image>();
            if(SingletonMonoBehaviour<AchievementManager>.Instance.isAchivement(i))
            {
                // _Images needs an entry for every unlocked achievement index up to 19.
                image.overrideSprite = GetComponent<UIAchivementImageManager>()._Images[i];
            }
            else
            {
                image.overrideSprite = GetComponent<UIAchivementImageManager>()._locked;
            }
        }
    }

    public void SetSelectID(int z_id)
    {
        _selectID = z_id;
        
        DataViewReset();
    }

    public void Open()
    {
        _icons[_selectID].GetComponent<Selectable>().Select();
        DataViewReset();
        _opened = true;
    }
}
