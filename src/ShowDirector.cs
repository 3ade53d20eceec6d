using UnityEngine;
using TMPro;

/// <summary>
/// The "show" scene between areas: fades in, runs the ShowSeq of the area being entered
/// (GameDirector._stageID 8, 16, 24, 32 give ShowSeq00 to 03), then fades out and loads the main
/// scene.
/// </summary>
public class ShowDirector : MonoBehaviour
{
	public GameObject[] _charObjects;		// CreateObjectで作る登場キャラ
	public FadeScreen _fade;
	public TextMeshProUGUI _areaName;		// エリア名表示

	private ShowSeqBase _show;
	private int _seq;

	void Start()
	{
		_areaName.gameObject.SetActive(false);
		// Clamped so a debug jump to an area without a show still plays one.
		switch (Mathf.Clamp(GameDirector._stageID / 8 - 1, 0, 3))
		{
			case 0: _show = new ShowSeq00(); break;
			case 1: _show = new ShowSeq01(); break;
			case 2: _show = new ShowSeq02(); break;
			default: _show = new ShowSeq03(); break;
		}
		_show._director = this;
		_show.init();
		_fade.FedeIn(1.0f);
	}

	void Update()
	{
		switch (_seq)
		{
			case 0:
				if (_show.Proc()) { break; }
				_fade.FedeOut(1.0f);
				_seq++;
				break;
			case 1:
				if (_fade.isFadeWork()) { break; }
				// Moves past 1 so the scene load is requested only once.
				SingletonMonoBehaviour<AssetBundleMN>.Instance.LoadSceneMain();
				_seq++;
				break;
		}
	}

	/// <summary>
	/// Creates actor type z_index; null when there is no such type.
	/// </summary>
	public GameObject CreateObject(int z_index)
	{
		if (z_index < 0 || z_index >= _charObjects.Length || _charObjects[z_index] == null)
		{
			return null;
		}
		return Instantiate(_charObjects[z_index]);
	}

	public PlayerTextureManager GetPlayerTexManager()
	{
		return GetComponent<PlayerTextureManager>();
	}

	/// <summary>
	/// Shows the name of the area being entered.
	/// </summary>
	public void AreaNamePut()
	{
		_areaName.text = GameDirector._stageName[GameDirector._stageID / 8];
		_areaName.gameObject.SetActive(true);
	}
}
