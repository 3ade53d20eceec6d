/*
 * Fills a 20-row high-score list from save data: text children 1 to 4 of each _scoreList row get
 * score, stage, time and upper-cased name.
 */
using UnityEngine;
using TMPro;

public class HiScoreView : MonoBehaviour
{
    public GameObject _scoreList;

    public virtual void UpdateHiScoreView()
    {
        SaveDataBlock _saveBlock = GameDirector._saveData.GetSaveBlock();

        for (int i = 0; i < 20; ++i)
        {
            GameObject _viewObject = _scoreList.transform.GetChild(i).gameObject;
            SaveDataBlock.HI_SCORE_ST _score = _saveBlock.GetHiScore(i);

            _viewObject.transform.GetChild(1).gameObject.GetComponent<TextMeshProUGUI>().text = _score._score.ToString();

            TextMeshProUGUI _tmpScore = _viewObject.transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>();
            int _stage = _score._stage;
            // Eight stages make up one group. For example, stage 10 shows as "2-3".
            _tmpScore.text = ((_stage / 8) + 1).ToString() + "-" + ((_stage % 8) + 1).ToString();

            TextMeshProUGUI _tmpTime = _viewObject.transform.GetChild(3).gameObject.GetComponent<TextMeshProUGUI>();
            int _hours, _minutes, _seconds, _msec;
            float _bufTime = _score._time;
            // Time is in seconds. For example, 3725.5 shows as 01:02:05.50; the hours wrap at 100.
            _hours = (int)(_bufTime / 3600) % 100;
            _minutes = (int)(_bufTime / 60) % 60;
            _seconds = (int)(_bufTime) % 60;
            _msec = (int)(_bufTime * 100) % 100;
            _tmpTime.text = _hours.ToString("00") + ":" + _minutes.ToString("00") + ":" + _seconds.ToString("00") + "." + _msec.ToString("00");

            _viewObject.transform.GetChild(4).gameObject.GetComponent<TextMeshProUGUI>().text = _score._name.ToUpper();
        }
    }
}
