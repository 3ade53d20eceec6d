/*
 * Shows the bookkeeping record read from ApmDll as a test-mode page: totals and play times as
 * plain numbers, plus a time histogram shown eight rows per page. OpenWork copies the unmanaged
 * record into fields and draws both parts. Each frame, Update runs the delay countdown and exit
 * check, then the paging check once the input delay has run out. Paging wraps at both ends, and
 * the Test switch or Submit ends the page by setting _isExit.
 */
using UnityEngine;
using TMPro;
using ApmDll;
using System.Runtime.InteropServices;


public class APMBookKeepingInfo : APMTestModeMenuBase
{

    public TextMeshProUGUI _NumberOfGames;
    public TextMeshProUGUI _TotalTime;
    public TextMeshProUGUI _PlayTime;
    public TextMeshProUGUI _AveragePlayTime;
    public TextMeshProUGUI _LongestPlayTime;
    public TextMeshProUGUI _ShortestPlayTime;
    public TextMeshProUGUI[] _HistoryTime;
    public TextMeshProUGUI[] _HistoryCount;
    public TextMeshProUGUI _HistoryPage;

    private bool _update = true;
    /// <summary>
    /// Number of histogram entries in the record. It decides how many pages exist and which rows
    /// are blank.
    /// </summary>
    private uint _HistricalCount;

    /// <summary>
    /// Histogram array copied out of the record; only the first _HistricalCount entries are read.
    /// </summary>
    private Sequence.SequenceTimeHistogramItem[] _item;

    // DLL
    private uint _NumberOfGamesValue;
    private uint _TotalTimeValue;
    private uint _PlayTimeValue;
    private uint _AveragePlayTimeValue;
    private uint _LongestPlayTimeValue;
    private uint _ShortestPlayTimeValue;
    private int _HistoryPageNumber;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        ProcWork();

        ButtonChecKsUB();
        if (_inputWait <= 0.0f && !_isExit) ButtonCheck();

    }
    /// <summary>
    /// Re-enables the page with a 0.1 s input delay, so no button is acted on until ButtonChecKsUB
    /// has counted the delay down.
    /// </summary>
    public void SelectableON()
    {

        _SelectableEnable = true;
        _isExit = false;
        _update = true;
        _inputWait = 0.1f;

    }
    private void ButtonCheck()
    {
        bool changeFg = false;
        int MaxPage = 1;
        if (_HistricalCount > 0)
        {
            // Eight rows per page, rounded up. For example, 17 entries give (16 / 8) + 1 = 3
            // pages, and 0 entries still give one page.
            MaxPage = (int)((_HistricalCount-1) / 8) + 1;
        }

        if (ApmDll.Input.IsOnNow(ApmDll.Input.InputSwitch.Test) ||
        InputEX.GetButtonDown("Submit")
        )
        {
            _isExit = true;
        }




        else if (ApmDll.Input.IsOnNow(ApmDll.Input.InputSwitch.Service))
        {

            // Service, right or down advance one page and wrap. On the last of 3 pages (index 2),
            // the next index is 3 % 3 = 0.
            _HistoryPageNumber++;
            _HistoryPageNumber %= MaxPage;
            changeFg = true;

        }
        if (InputEX.isDirRight(0) ||
            InputEX.isDirDown(0)
            )
        {
            // changeFg limits paging to one step per frame when several inputs are held at once.
            if (!changeFg)
            {
                _HistoryPageNumber++;
                _HistoryPageNumber %= MaxPage;
                changeFg = true;
            }
        }
        if (InputEX.isDirLeft(0) ||
            InputEX.isDirUp(0)
            )
        {
            if (!changeFg)
            {
                // Adding MaxPage - 1 steps back one page with wrap, without going negative. From
                // page 0 of 3, (0 + 2) % 3 = 2.
                _HistoryPageNumber += (MaxPage-1);
                _HistoryPageNumber %= MaxPage;
                changeFg = true;
            }
        }
        if (changeFg)
        {
            PrintHistory();
        }
    }

    /// <summary>
    /// Update polls this for exit first, then ButtonCheck for the page; the Test switch and Submit
    /// are both ignored until _inputWait has run out.
    /// </summary>
    private void ButtonChecKsUB()
    {
        if (_inputWait > 0.0f)
        {
            _inputWait -= Time.deltaTime;

        }
        if (_inputWait <= 0.0f)
        {
            _inputWait = 0.0f;
        }
        bool keyOn = false;
        if (_inputWait <= 0.0f && ApmDll.Input.IsOnNow(ApmDll.Input.InputSwitch.Test)) { keyOn = true; }
        if (keyOn ||
            InputEX.GetButtonDown("Submit") && _inputWait <= 0.0f
            )
        {

            _isExit = true;
        }
    }



    public override void OpenWork()
    {
        // Marshals the unmanaged bookkeeping struct into a managed copy. Later changes in the DLL
        // are not shown until OpenWork runs again.
        Sequence.SequenceBookkeeping book = (ApmDll.Sequence.SequenceBookkeeping)Marshal.PtrToStructure(
        Sequence.GetBookkeeping(),
        typeof(Sequence.SequenceBookkeeping)
        );

        // DLL
        _NumberOfGamesValue = book.NumberOfGames;
        _TotalTimeValue = book.TotalTime;
        _PlayTimeValue = book.PlayTime;
        _AveragePlayTimeValue = book.AveragePlayTime;
        _LongestPlayTimeValue = book.LongestPlayTime;
        _ShortestPlayTimeValue = book.ShortestPlayTime;
        _HistricalCount = book.TimeHistogramCount;
        _item = book.TimeHistogram;

        // Every open starts from the first histogram page.
        _HistoryPageNumber = 0;


        _update = false;
        PrintPlayTime();
        PrintHistory();

        Debug.Log("OpenWork Print BookKeeping");
    }

    public override void ProcWork()
    {


    }


    void PrintPlayTime()
    {

        _NumberOfGames.text = _NumberOfGamesValue.ToString();
        _TotalTime.text = _TotalTimeValue.ToString();
        _PlayTime.text = _PlayTimeValue.ToString();
        _AveragePlayTime.text = _AveragePlayTimeValue.ToString();
        _LongestPlayTime.text = _LongestPlayTimeValue.ToString();
        _ShortestPlayTime.text = _ShortestPlayTimeValue.ToString();
    }
    void PrintHistory()
    {
        // 秒単位、1ページ8件
        for (int i = 0; i < _HistoryTime.Length; i++) {
            // Slot i shows entry page * 8 + i, and slots past _HistricalCount are blanked. For
            // example, with 10 entries, page 2 shows entries 8 and 9 and leaves slots 2 to 7
            // empty. _HistoryCount must have at least as many slots as _HistoryTime.
            int n = _HistoryPageNumber * 8 + i;
            bool on = n < _HistricalCount;
            _HistoryTime[i].text = on ? _item[n].TimeRangeMin + "-" + _item[n].TimeRangeMax : "";
            _HistoryCount[i].text = on ? _item[n].Count.ToString() : "";
        }
        // The page label is shown 1-based.
        _HistoryPage.text = (_HistoryPageNumber + 1).ToString();
    }

}
