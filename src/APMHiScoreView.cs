/*
 * Fills a 30-row high-score table from the save block and spreads the rows over four list objects.
 * Each row shows a score, area, clear time, name and character animation. The layout is
 * positional: each row is one child of a list, and its fields sit at fixed child indexes 3 to 7,
 * so the object hierarchy must match.
 */
using UnityEngine;
using TMPro;
using ApmDll;


public class APMHiScoreView : HiScoreView
{
    public GameObject _scoreList2;
    public GameObject _scoreList3;
    public GameObject _scoreList4;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void UpdateHiScoreView()
    {

        SaveDataBlock _block = GameDirector._saveData.GetSaveBlock();


        // Rows 0-2 go to _scoreList, 3-9 to _scoreList2, 10-19 to _scoreList3 and 20-29 to
        // _scoreList4. The +1 skips child 0 of each list; for example, i = 12 uses child 12 - 10 +
        // 1 = 3 of _scoreList3.
        for (int i = 0; i < 30; i++)
        {

            GameObject _scoreObj = null;

            if (i >= 0 && i < 3) { _scoreObj = _scoreList.transform.GetChild(i + 1).gameObject; }
            else if (i >= 3 && i < 10) { _scoreObj = _scoreList2.transform.GetChild(i - 3 + 1).gameObject; }
            else if (i >= 10 && i < 20) { _scoreObj = _scoreList3.transform.GetChild(i - 3 - 7 + 1).gameObject; }
            else if (i >= 20 && i < 30) { _scoreObj = _scoreList4.transform.GetChild(i - 3 - 7 - 10 + 1).gameObject; }


            //　スコア
            SaveDataBlock.HI_SCORE_ST _hscore = _block.GetHiScore(i);

            GameObject _number_score = _scoreObj.transform.GetChild(3).gameObject;
            _number_score.GetComponent<TextMeshProUGUI>().text = _hscore._score.ToString();

            //　エリア
            GameObject _number_area = _scoreObj.transform.GetChild(4).gameObject;
            int _areaNum = _hscore._stage;
            string _area = "";

                // Stages 16-23 get a "3A-" label and stages 32-39 get "3B-". All others show
                // (stage / 8 + 1)-(stage % 8 + 1). For example, stage 18 gives "3A-3", 35 gives
                // "3B-4" and 9 gives "2-2".
                if ((_hscore._stage >= 16) && (_hscore._stage < 24))
                {
                    _area = "3A-" + ((_areaNum % 8) + 1).ToString();
                }
                else if ((_hscore._stage >= 32) && (_hscore._stage < 40))
                {
                        _area = "3B-" + ((_areaNum % 8) + 1).ToString();
                }
                else
                {
                        
                       _area = ((_areaNum / 8) + 1).ToString() + "-" + ((_areaNum % 8) + 1).ToString();
                }

            _number_area.GetComponent<TextMeshProUGUI>().text = _area;

            //　時間
            GameObject _number_clear = _scoreObj.transform.GetChild(5).gameObject;
            float _timerValue = _hscore._time;
            // Seconds are split into hh:mm:ss with hours wrapped at 100. For example, 3725 s shows
            // "01:02:05".
            int _h = ((int)(_timerValue / 3600.0f)) % 100;
            int _m = ((int)(_timerValue / 60.0f)) % 60;
            int _n = ((int)_timerValue) % 60;
            string _timer = _h.ToString("00") + ":" + _m.ToString("00") + ":" + _n.ToString("00");
            _number_clear.GetComponent<TextMeshProUGUI>().text = _timer;

            //　名前
            GameObject _playername = _scoreObj.transform.GetChild(6).gameObject;
            TextMeshProUGUI _textMeshProUGUI = _playername.GetComponent<TextMeshProUGUI>();
            _textMeshProUGUI.text = _hscore._name;
            // A row with a score but an empty name gets a fixed default name; rows without a score
            // keep their empty name.
            if (_hscore._score != 0)
            {
                if (_hscore._name.Length == 0)
                {
                    _textMeshProUGUI.text = "Lilinor Player";
                }
            }

            //　リリノール
            GameObject _lilinor = _scoreObj.transform.GetChild(7).gameObject;
            ImageUpdate(_lilinor, _hscore._body, _hscore._umbrella);

        }
    }



    /// <summary>
    /// Hides the image for a negative body. Otherwise it builds an animator state name from "c", a
    /// two-digit id and a letter, where the letter is 'a' plus z_umbrella.
    /// </summary>
    private void ImageUpdate(GameObject z_imageObj,int z_body,int z_umbrella)
    {
        int[] _table = {  1, 2, 3, 4, 5, 9  , 1, 1, 1, 1 ,6,11,7,12,8,10,1,13, 1, 1, 1, 1 };
        GameObject _mask = z_imageObj.transform.GetChild(0).gameObject;
        if (z_body < 0)
        {
            
            z_imageObj.SetActive(false);
            return;
        }
        z_imageObj.SetActive(true);

        Animator _animator = z_imageObj.GetComponent<Animator>();


        char _ch = (char)('a' + z_umbrella);

        int ss = z_body;
        // Bodies inside the table are remapped through it, but those from 10 up take their id from
        // GetExColorFileID instead. Bodies beyond the table are used as they are. For example,
        // body 2 with umbrella 1 reads entry 2 and plays "c03b".
        if (ss < _table.Length)
        {
            ss = _table[z_body];
            if (z_body >= 10)
            {
                ss = GetExColorFileID(z_body);
            }
        }

        string _motion = "c" + ss.ToString("00") + _ch;
        // Bodies from 10 up always use the "a" variant and ignore z_umbrella.
        if(z_body>=10) { _motion = "c" + ss.ToString("00") + "a"; }

        _animator.Play(_motion);

    }

    //カラーを決める
    private int GetExColorFileID(int z_body)
    {
        // Two-level lookup: the body minus 10 indexes _ExColorIDTbl, and that value indexes
        // _ExColorFileID.
        z_body -= 10;
        return (GameDirector._ExColorFileID[GameDirector._ExColorIDTbl[z_body]]);
    }


}
