/*
 * Backs a two-button dialog. It sets the dialog text and records the clicked button in _pushButton
 * (-1 none, 0 OK, 1 cancel) for callers to poll and then clear with PushReset.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class SystemMessageControl : MonoBehaviour
{
	// ボタンを押したかのフラグ OKを押したら0 キャンセル押したら1
	int _pushButton = -1;

	//テキスト参照
	public TextMeshProUGUI _textView;
	public Button _OK;
	public Button _Cancel;

	// テキスト指定する関数
	public void SetMessage(string z_text)
	{
		_textView.text = z_text;
	}

	// ボタンクリック処理指定した関数
	public void ClickButton(int z_id)
	{
		// ボタンのスクリプトから参照してクリックしたかのフラグ
		_pushButton = z_id;

		//決定音出す
		if (_pushButton == 0) { UIsound.SE_Exact(); }
		else { UIsound.SE_Cancel(); }

	}

    // ボタン　セレクト処理
    public void SelectButton()
    {
        UIsound.SE_SelectableST();
    }

    // OKボタンが押されたか、呼ばれる関数
    public bool isPushOKButton()
	{
		if (_pushButton == 0)
			return true;
		return false;
	}

	// キャンセルボタンが押されたか、呼ばれる関数
	public bool isPushCancelButton()
	{
		// An id other than 0 or 1 passed to ClickButton plays the cancel sound yet makes neither
		// check true.
		if (_pushButton == 1)
			return true;
		return false;
	}

	// ボタン押された状態をリセット
	public void PushReset()
	{
		_pushButton = -1;
	}

	public void ActiveOK()
	{
		_OK.Select();
	}

	public void ActiveCancel()
	{
		_Cancel.Select();
	}
}
