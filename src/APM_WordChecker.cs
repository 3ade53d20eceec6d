/*
 * Masks banned words in a string by replacing each of their characters with "*". Each pass copies
 * the input one character per slot into _WorkBuf. It joins the non-symbol characters into a
 * lower-case work word, with _ids recording each character's slot. It then marks the slots covered
 * by any substring match against _XWordList and rebuilds the string with marked slots starred.
 * CheckWord repeats passes because "*" counts as a symbol, so letters on either side of a mask
 * join up in the next work word.
 */
using System;
using UnityEngine;
using UnityEngine.UI;



public class APM_WordChecker : MonoBehaviour
{
    /// <summary>
    /// One input character. _ID is its slot index, _OK turns false once it is masked, _symbol
    /// records SymbolChecl's result, and _inData says whether the slot holds input in this pass.
    /// </summary>
    struct WBUF
    {
        public string   _Char;
        public int      _ID;
        public bool     _OK;
        public bool     _symbol;
        public bool     _inData;
    };
    /// <summary>
    /// Starts with 32 slots and grows when longer input is checked.
    /// </summary>
    WBUF[] _WorkBuf = new WBUF[32];
    /// <summary>
    /// Maps each work-word position to its _WorkBuf slot. It is reset to -1 and resized together
    /// with _WorkBuf.
    /// </summary>
    int[] _ids = new int[32];
    string[] _XWordList = new string[]
    {
        "aids",
        "doq",
        "dqn",
        "sex",
        "fuck",
        "xxx",
    };

    string _BaseWord;
    string _WorkWord;

    void WorkInit()
    {
        int z_max = _WorkBuf.Length;
        for (int i = 0; i < z_max; i++)
        {
            _WorkBuf[i]._Char = "";
            _WorkBuf[i]._ID = i;
            _WorkBuf[i]._OK = true;
            _WorkBuf[i]._symbol = false;
            _WorkBuf[i]._inData = false;

            _ids[i] = -1;
        }
        _WorkWord = "";
        _BaseWord = "";
    }

    public string CheckWord(string z_data)
    {
        // 禁止ワードチェックを繰り返した際にチェックNGが出なくなるまで、再チェックを可能にする。
        // ただし際限がなくなるので、回数に上限を設ける。

        string z_out = z_data;
        string z_prev = z_out;
        bool z_retry = true;
        int z_loop = 0;

        // Stops when a pass changes nothing or after the sixth pass. For example, "sxxxex" becomes
        // "s***ex" in pass 1. Pass 2 sees the work word "sex" and gives "******", and pass 3
        // changes nothing.
        while(z_retry)
        {
            z_out = z_prev;
            z_prev = CheckWordWork(z_out);

            z_loop ++;
            if(z_prev == z_out || z_loop > 5)
            {
                z_retry = false;
                return z_prev;
            }
        }

        return z_prev;
    }

    string CheckWordWork(string z_data)
    {
        // Both arrays grow to the input length and never shrink, so a later shorter input leaves
        // its trailing slots with _inData false.
        if (z_data.Length > _WorkBuf.Length)
        {
            _WorkBuf = new WBUF[z_data.Length];
            _ids = new int[z_data.Length];
        }
        // Must run before filling, since the buffers are reused between calls.
        WorkInit();
        DataIntoBuf(z_data);
        MakeWorkWord();
        XWordCheck();
        return ChangeWordData();
    }
    void DataIntoBuf(string z_data)
    {
        // z_dataから１文字づつ取り出し
        // 記号かどうか識別する

        int z_len = z_data.Length;

        for (int i = 0; i < z_len; i++)
        {
            _WorkBuf[i]._Char = z_data.Substring(i, 1);
            _WorkBuf[i]._symbol = SymbolChecl(_WorkBuf[i]._Char);
            _WorkBuf[i]._inData = true;
        }
        _BaseWord = z_data;
    }

    bool SymbolChecl(string z_data)
    {
        // "*" is a symbol, so masked characters are skipped in later passes. Digits and letters
        // are not symbols.
        if(z_data == "(")
        {
            return true;
        }
        if(z_data == ")")
        {
            return true;
        }
        if(z_data == "_")
        {
            return true;
        }
        if(z_data == "-")
        {
            return true;
        }
        if(z_data == "+")
        {
            return true;
        }
        if(z_data == "/")
        {
            return true;
        }
        if(z_data == ":")
        {
            return true;
        }
        if(z_data == " ")
        {
            return true;
        }
        if(z_data == "*")
        {
            return true;
        }

        return false;
    }
    void MakeWorkWord()
    {
        string z_work = "";
        int z_lid = 0;
        int z_max = _WorkBuf.Length;

        for (int i = 0; i < z_max; i++)
        {
            // 記号・未登録以外を連結していく
            if(_WorkBuf[i]._inData && !_WorkBuf[i]._symbol)
            {
                z_work += _WorkBuf[i]._Char;
                _ids[z_lid] = _WorkBuf[i]._ID;
                z_lid ++;
            }
        }
        // Lower-casing makes matching case-insensitive, and skipping symbols joins spaced words,
        // so "S-e x" becomes "sex".
        _WorkWord = z_work.ToLower();
    }

    void XWordCheck()
    {
        // 禁止ワードと比較し、一致すればfalseにする
        foreach (var item in _XWordList)
        {
            WordCheckLine(item);
        }
    }

    void WordCheckLine(string z_xword)
    {
        // ここからワークワードの切り出しポイントをずらしながら比較する
        // 部分一致すればNGとする

        int z_wLen = z_xword.Length;

        // When the work word is shorter than the banned word, the limit is zero or less and
        // nothing is compared. Every match, overlapping ones included, is masked back to its
        // original slots through _ids.
        int z_limit = _WorkWord.Length - z_wLen + 1;

        for (int j = 0; j < z_limit; j++)
        {
            if(_WorkWord.Substring(j, z_wLen) == z_xword)
            {
                for (int i = 0; i < z_wLen; i++)
                {
                    int z_id = _ids[j + i];

                    _WorkBuf[z_id]._OK = false;
                }
                Debug.Log("禁止文字列発見 : " + z_xword + " in to " + _BaseWord);
            }
        }
    }
    string ChangeWordData()
    {
        int z_max = _WorkBuf.Length;
        string z_out = "";
        bool z_guns = false;
        // _WorkBufの中身から文字列化する際に、NGな箇所を"*"に置き換える

        for (int i = 0; i < z_max; i++)
        {
            // Only slots holding input are emitted, so the output is exactly as long as the input.
            if(_WorkBuf[i]._inData)
            {
                if(_WorkBuf[i]._OK)
                {
                    z_out += _WorkBuf[i]._Char;
                }
                else
                {
                    z_guns = true;
                    z_out += "*";
                }
            }
        }

        if(z_guns)
        {
            Debug.Log("禁止文字列有 : " + _BaseWord + " -> " + z_out);
        }
        else
        {
            Debug.Log("禁止文字列無 : " + _BaseWord + " -> " + z_out);
        }
        return z_out;
    }
}
