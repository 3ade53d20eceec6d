using UnityEngine;
using TMPro;

/// <summary>
/// Local hi-score name entry (off APM). Up/down on InputEX's Vertical axis, as Player reads it (arrow
/// keys or W/S), steps the letter at the cursor once a press, Submit enters it,
/// Cancel erases the last one, Menu ends; a full name ends at once. The name is word-checked when
/// an APM_WordChecker sits on the same object.
/// </summary>
public class InputNameView : MonoBehaviour
{
    public TextMeshProUGUI _nameText;

    // APM_NameEntry の大文字・記号の行
    const string _chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ 0123456789()_-+/:";
    const int _TextMaxRange = 16;

    string _Name = "";
    int _charIndex;
    // 前フレームの Vertical（押した瞬間だけ 1 文字動かす）
    float _lastAxis;
    // 0 待機、1 入力中、100 終了
    int _state;

    void Update()
    {
        if (_state != 1)
        {
            return;
        }
        float axis = InputEX.GetAxisRaw("Vertical");
        bool step = axis != 0 && axis != _lastAxis;
        _lastAxis = axis;
        if (step)
        {
            // up (+1) goes back along the row, down (-1) forward
            _charIndex = (_charIndex + _chars.Length - (int)axis) % _chars.Length;
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se06", 0);
        }
        else if (InputEX.GetButtonDown("Submit"))
        {
            _Name += _chars[_charIndex];
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se05", 0);
            if (_Name.Length >= _TextMaxRange)
            {
                EndEntry();
            }
        }
        else if (InputEX.GetButtonDown("Cancel") && _Name.Length > 0)
        {
            _Name = _Name.Remove(_Name.Length - 1);
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se09", 0);
        }
        else if (InputEX.GetButtonDown("Menu"))
        {
            EndEntry();
        }
        PrintName();
    }

    void EndEntry()
    {
        APM_WordChecker wc = GetComponent<APM_WordChecker>();
        if (wc != null)
        {
            _Name = wc.CheckWord(_Name);
        }
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se10", 0);
        _state = 100;
    }

    // 入力済み + カーソル位置の候補文字、残りは "_"
    void PrintName()
    {
        string s = _Name;
        if (_state == 1)
        {
            s += _chars[_charIndex];
        }
        _nameText.text = s.PadRight(_TextMaxRange, '_');
    }

    public void SetUpNameEntry()
    {
        _Name = "";
        _charIndex = 0;
        _lastAxis = InputEX.GetAxisRaw("Vertical");
        _state = 1;
        PrintName();
    }

    public bool isWorkEnd()
    {
        return _state == 100;
    }

    public string GetName()
    {
        return _Name;
    }
}
