/*
 * Plays timed banner sequences on _parent. A caller sets the starting state, and Update then
 * advances it using _timer, which grows by the frame time and is reset at each step. WorkStart
 * runs the stage intro: the field and section names open vertically, swap to a "Ready!" text, and
 * the banner closes. OrbLostWorkStart fades an "Orb Lost..." message in and out, and in demo play
 * the intro is replaced by the demo view. isWorking stays true until a sequence returns to state
 * 0.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIreadyControl : MonoBehaviour
{
	//UI全体の親
	public GameObject	_parent;
	//フィールドを表示しているオブジェクト
	public GameObject	_fieldView;
	//フィールド名を表示しているオブジェクト
	public GameObject	_secsionView;
	//Ready等のメッセージを表示しているオブジェクト
	public GameObject	_readyView;
	public GameObject	_demoPlayView;

	//状態
	private int			_state;
	//経過時間
	private float		_timer;
	//表示する名前文字列
	private string		_name;
	private string		_secsion;

	void Awake()
	{
		_parent.SetActive(false);
	}

	// Start is called before the first frame update
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		_timer += Time.deltaTime;

		switch(_state) {
		case 1:
			// Demo play diverts the whole intro to states 200 and 201.
			if(GameDirector._DemoPlay) {
				_state = 200;
				break;
			}
			_parent.SetActive(true);
			_readyView.SetActive(false);
			_fieldView.SetActive(true);
			_fieldView.GetComponent<TextMeshProUGUI>().text = _name;
			_secsionView.GetComponent<TextMeshProUGUI>().text = _secsion;
			Color c = _fieldView.GetComponent<TextMeshProUGUI>().color;
			c.a = 1.0f;
			_fieldView.GetComponent<TextMeshProUGUI>().color = c;
			c = _secsionView.GetComponent<TextMeshProUGUI>().color;
			c.a = 1.0f;
			_secsionView.GetComponent<TextMeshProUGUI>().color = c;
			_timer = 0;
			// A Y scale of 0 collapses the banner so that state 3 can open it.
			Vector3 v = _parent.transform.localScale;
			v.y = 0.0f;
			_parent.transform.localScale = v;

			_state++;
			break;
		case 2:
			_timer = 0;
			_state++;
			break;
		case 3:
			// The banner opens over the first 0.2 s and then holds until 2 s have passed; for
			// example, at 0.1 s the scale is 0.5.
			float par = Mathf.Clamp(_timer / 0.2f, 0, 1);
			v = _parent.transform.localScale;
			v.y = par;
			_parent.transform.localScale = v;
			if(_timer > 2.0f) {
				_timer = 0;
				_state++;
			}
			break;
		case 4:
			_readyView.SetActive(true);
			_readyView.GetComponent<TextMeshProUGUI>().text = "Ready!";
			// A crossfade over 0.2 s: the names go from opaque to clear while "Ready!" does the
			// reverse, and the step lasts 1.5 s.
			par = Mathf.Clamp(_timer / 0.2f, 0, 1);
			Graphic g;
			g = _fieldView.GetComponent<TextMeshProUGUI>();
			Color c1 = g.color;
			c1.a = 1.0f - par;
			g.color = c1;
			g = _secsionView.GetComponent<TextMeshProUGUI>();
			c1 = g.color;
			c1.a = 1.0f - par;
			g.color = c1;
			g = _readyView.GetComponent<TextMeshProUGUI>();
			c1 = g.color;
			c1.a = par;
			g.color = c1;
			if(_timer > 1.5f) {
				_fieldView.SetActive(false);
				_timer = 0;
				_state++;
			}
			break;
		case 5:
			par = Mathf.Clamp(_timer / 0.2f, 0, 1);
			v = _parent.transform.localScale;
			// The banner closes over 0.2 s, the reverse of state 3.
			v.y = (1.0f - par);
			_parent.transform.localScale = v;
			if(_timer > 0.2f) {
				_parent.SetActive(false);
				_timer = 0;
				_state = 0;
			}
			break;
		case 100:
			_timer = 0;
			_parent.SetActive(true);
			_readyView.SetActive(true);
			_fieldView.SetActive(false);
			_readyView.GetComponent<TextMeshProUGUI>().text = "Orb Lost...";
			v = _parent.transform.localScale;
			v.y = 1.0f;
			_parent.transform.localScale = v;
			c = _readyView.GetComponent<TextMeshProUGUI>().color;
			c.a = 0.0f;
			_readyView.GetComponent<TextMeshProUGUI>().color = c;
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("orbLost", 0);
			_state++;
			break;
		case 101:
			// The message fades in over 0.2 s and stays until 1.8 s, after which state 102 fades
			// it out.
			float pr = Mathf.Clamp(_timer / 0.2f, 0, 1);
			c = _readyView.GetComponent<TextMeshProUGUI>().color;
			c.a = pr;
			_readyView.GetComponent<TextMeshProUGUI>().color = c;
			if(_timer > 1.8f) {
				_timer = 0;
				_state++;
			}
			break;
		case 102:
			pr = Mathf.Clamp(_timer / 0.2f, 0, 1);
			c = _readyView.GetComponent<TextMeshProUGUI>().color;
			c.a = 1.0f - pr;
			_readyView.GetComponent<TextMeshProUGUI>().color = c;
			if(_timer > 0.2f) {
				_parent.SetActive(false);
				_readyView.SetActive(false);
				_fieldView.SetActive(false);
				_timer = 0;
				_state = 0;
			}
			break;
		case 200:
			_parent.SetActive(true);
			_readyView.SetActive(false);
			_fieldView.SetActive(false);
			_demoPlayView.SetActive(true);
			_timer = 0;
			_state++;
			break;
		case 201:
			// The demo view stays up for 3.7 s before the state returns to 0.
			if(_timer > 3.7f) {
				_timer = 0;
				_state = 0;
			}
			break;
		default:
			break;
		}
	}

	public void WorkStart(string z_name, int z_world, int z_segment)
	{
		_state = 1;
		_timer = 0;
		_name = z_name;
		// Worlds 3 and 5 both show as 3, followed by A or B. For example, world 5 and segment 2
		// give 3B-2, with the digits wrapped in white color tags.
		if(z_world == 3) {
			int w = 3;
			_secsion = "<color=#ffffff>" + w + "</color>A<color=#ffffff>-" + z_segment + "</color>";
		} else if(z_world == 5) {
			int w = 3;
			_secsion = "<color=#ffffff>" + w + "</color>B<color=#ffffff>-" + z_segment + "</color>";
		} else {
			_secsion = "<color=#ffffff>" + z_world + "-" + z_segment + "</color>";
		}
	}
	public void OrbLostWorkStart()
	{
		_state = 100;
		_timer = 0;
	}

	public bool isWorking()
	{
		if(_state != 0) return true;
		return false;
	}
}
