/*
 * Runs the ending demo as a timed state machine. The story text fades in while scrolling up, then
 * an image slides down, and the demo waits on the BGM position or a press. Next the text fades out
 * while the image brightens to white, and after a pause the BGM stops, the image fades to black
 * and the end-credit scene loads. One countdown, _workTimer, is shared by all states: each setup
 * state loads it, and the next state turns the remaining fraction into position, alpha or
 * brightness. Holding Submit or Cancel before state 7 runs the countdown six times faster, and a
 * press from state 8 on sets _isSkip, which keeps that speed-up to the end.
 */
using UnityEngine;
using TMPro;

//ゲーム終了のデモ

enum Language
{
	/// <summary>
	/// Only English and Japanese are named here; the other languages are compared as raw numbers
	/// 2–7 in Awake.
	/// </summary>
	ENG,
	JP,
};


public class StoryEndDemoDirector : MonoBehaviour
{
	/// <summary>
	/// Seconds for the text fade-in and scroll.
	/// </summary>
	float _textTargetTimrBase = 7.0f;
	/// <summary>
	/// Seconds for the image slide.
	/// </summary>
	float _ImageTargetTimeBase = 12.0f;

	float _TextStartY = -274.0f;
	/// <summary>
	/// Never assigned in this class, so it stays 0 and the text scrolls from -274 up to 0.
	/// </summary>
	float _TextTargetY;

	/// <summary>
	/// Works out to -88, where the image slide ends.
	/// </summary>
	float _ImageTargetY = 354 + -442.0f;
	/// <summary>
	/// Works out to 395, where the image slide starts.
	/// </summary>
	float _ImageStartY = 407.0f + -12;

	int _language;

	public GameObject _image;
	public GameObject _message;
	public FadeScreen _fade;

	/// <summary>
	/// The child of _message for the chosen language; it shows the text, and its colour alpha is
	/// animated.
	/// </summary>
	GameObject _messageText;

	float _workTimer;
	float _workTimerBase;
	/// <summary>
	/// Current state. Awake starts it at 1, and 101 has no case, so the demo idles there after
	/// loading the next scene.
	/// </summary>
	int _state;

	/// <summary>
	/// Set by a press in states 8–10 and never cleared, so the sixfold countdown lasts until the
	/// end.
	/// </summary>
	bool _isSkip = false;

	private void Awake()
	{
		//言語取得
		_language = GameDirector._language;

		// Maps the language to a child index of _message: 0–5 use their own child, while 6 and 7
		// share child 5. A language above 7 falls outside this table.
		int step = (new int[] { 0, 1, 2, 3, 4, 5, 5, 5 })[_language];
		_messageText = _message.transform.GetChild(step).gameObject; ;
		_messageText.SetActive(true);

		// 選んだ言語に応じて文字列セット

		if (_language == (int)Language.ENG)
		{
			_messageText.GetComponent<TextMeshProUGUI>().text = _mes;
		}
		else if (_language == (int)Language.JP)
		{
			_messageText.GetComponent<TextMeshProUGUI>().text = _mesJP;
		}
        
		else if (_language == 2)
		{
			_messageText.GetComponent<TextMeshProUGUI>().text = _mesCHs;
		}
		else if (_language == 3)
		{
			_messageText.GetComponent<TextMeshProUGUI>().text = _mesCHt;
		}
		else if (_language == 4)
		{
			_messageText.GetComponent<TextMeshProUGUI>().text = _mesKOR;
		}
		else if (_language == 5)
		{
			_messageText.GetComponent<TextMeshProUGUI>().text = _mesSP;
		}
		else if (_language == 6)
		{
			_messageText.GetComponent<TextMeshProUGUI>().text = _mesDE;
		}
		else if (_language == 7)
		{
			_messageText.GetComponent<TextMeshProUGUI>().text = _mesFR;
		}
        
		// 画像初期位置をセット
		Vector3 ImageV3 = _image.transform.localPosition;
		// The image waits at its start height through states 1–3, until state 4 moves it.
		ImageV3.y = _ImageStartY;
		_image.transform.localPosition = ImageV3;

		//テキスト初期位置
		Vector3 TextV3 = _message.transform.localPosition;
		TextV3.y = _TextStartY;
		_message.transform.localPosition = TextV3;

		_state = 1;

		// Starts fully covered so that state 1 can fade in.
		_fade.SetFadeScreenAlpha(1.0f);
	}

	// Update is called once per frame
	void Update()
	{
		// タイマー
		if (_workTimer > 0)
        {
			_workTimer -= Time.deltaTime;	
		}

		// ボタン処理長押しで中断
		if (isButtonInputHold() && _state < 7 || _isSkip == true)
        {
			// Reads as (held and before state 7) or skipping. The extra 5x decrement on top of the
			// normal one makes time pass six times as fast, so a 7-second text scroll takes about
			// 1.17 seconds.
			float k = 5.0f;
			_workTimer -= Time.deltaTime * k;
			// 全員送り-巻き戻し防止
			if (_workTimer <= 0)
            {
				_workTimer = 0;
            }
        }

		// 全員送りのため-巻き戻し防止 1番下の処理でも良かったかな
		if (_workTimer < 0)
		{
			// Keeps the fractions computed below within their ends; a negative timer would push
			// positions and alphas past their targets.
			_workTimer = 0;
		}

		// 明るさ
		float brightness = 0.6f;

		// ステート切り替え処理
		switch (_state)
		{
			// フェードイン
			case 1:
				// The 0.1 fade-in and the 7-second text countdown start in the same frame.
				_fade.FedeIn(0.1f);
				_workTimer = _textTargetTimrBase;
				_state++;
				break;

			// 文字移動、透明化解除
            case 2:

				// 透明化解除
				float col1 = Mathf.Clamp(1.0f - _workTimer / _textTargetTimrBase, 0.0f, 1.0f);
              
                // Alpha rises from 0 to 1 as the timer runs out; for example, 3.5 seconds left
                // gives 0.5.
                _messageText.GetComponent<TextMeshProUGUI>().color = new Color(_messageText.GetComponent<TextMeshProUGUI>().color.r, _messageText.GetComponent<TextMeshProUGUI>().color.g, _messageText.GetComponent<TextMeshProUGUI>().color.b, col1);

				if (_workTimer <= 0)
                {
					// The state changes, but the code below still runs this frame and writes the
					// final position (t = 1).
					_state++;
                }
				// 文字移動
				float TextNowTime = 1.0f - _workTimer / _textTargetTimrBase;
				// Linear move from _TextStartY to _TextTargetY; with 3.5 of 7 seconds left, t =
				// 0.5 and y = -137.
				float y = (_TextTargetY - _TextStartY) * TextNowTime + _TextStartY;

				// コピー
				Vector3 v3 = _message.transform.localPosition;
				v3.y = y;
				_message.transform.localPosition = v3;

				break;


			case 3:

				// Loads the 12-second image slide.
				_workTimer = _ImageTargetTimeBase;
				_state++;


				break;

			// 画像移動
			case 4:
				if (_workTimer <= 0) { _state++; }

				float ImageNowTime = 1.0f - _workTimer / _ImageTargetTimeBase;
				// Linear slide from 395 to -88; halfway (6 of 12 seconds left), y is 153.5.
				float y2 = (_ImageTargetY - _ImageStartY) * ImageNowTime + _ImageStartY;

				// 移動
				Vector3 Imagev3 = _image.transform.localPosition;
				Imagev3.y = y2;
				_image.transform.localPosition = Imagev3;

				// 光

				Color c = _image.GetComponent<UnityEngine.UI.Image>().color;
				// Holds the image at 0.6 grey on each frame of the slide; state 8 brightens it
				// from this level.
				c.r = brightness;
				c.g = brightness;
				c.b = brightness;
				_image.GetComponent<UnityEngine.UI.Image>().color = c;

				break;

            case 5:

				// This 8 is replaced in state 6, which sets _workTimer on every frame.
				_workTimer = 8.0f;
				_state++;
				break;
			// E ボタン入力 fade消しとく
            case 6:
				float bgm = SingletonMonoBehaviour<SoundManager>.Instance.GetBGMTimer();
				// While the BGM timer is between 0 and 80, the countdown is reset to 1 after the
				// decrement above, so it cannot reach 0. The state advances once the BGM timer
				// reads 80 or more, or 0 or less, or on a press.
				if (bgm < 80.0f && bgm > 0)
				{
					_workTimer = 1.0f;
				}else { _workTimer = 0; }



				if (_workTimer <= 0 || isButtonInputTriger())
                {
					_state++;
                }
				break;
			// 残像時間準備
			case 7:
				// From here on, holding no longer speeds things up because of the _state < 7 test;
				// only _isSkip does.
				_workTimerBase = 4.0f;
				_workTimer = _workTimerBase;
				_state++;
				break;

			// 残像時間
			case 8:
				// ボタン入力 Skip
				if (isButtonInputTriger()) { _isSkip= true; }

				// a falls from 1 to 0 over 4 seconds and is used as the text alpha.
				float a = _workTimer / _workTimerBase;
				if (a < 0) { a = 0; }
				// 光
				Color c1 = _messageText.GetComponent<TextMeshProUGUI>().color;
				c1.a = a;
				_messageText.GetComponent<TextMeshProUGUI>().color = c1;

				// 残像
				float b = (brightness + (1 - a));
				// Brightness rises from 0.6 and is capped at 1, so the image is full white once a
				// reaches 0.6, after 1.6 of the 4 seconds.
				if(b > 1) { b = 1; }
				Color c2 = _image.GetComponent<UnityEngine.UI.Image>().color;
				c2.r = b;
				c2.g = b;
				c2.b = b;
				_image.GetComponent<UnityEngine.UI.Image>().color = c2;

				if (_workTimer <= 0)
                {
					_state++;
                }

				break;
			case 9:

				// ボタン入力 Skip
				if (isButtonInputTriger()) { _isSkip = true; }

				// A 4-second hold before the BGM stop; a press, here or earlier, sets _isSkip and
				// ends the hold at once in state 10.
				_workTimer = 4.0f;
				_state++;

				break;

			case 10:
				// ボタン入力 Skip
				if (isButtonInputTriger()) { _isSkip = true; }

				if (_isSkip) { _workTimer = 0; }
				if (_workTimer <= 0)
                {
					_state++;
                }

				break;

			case 11:

				// bgmを止める
				SingletonMonoBehaviour<SoundManager>.Instance.StopBgm(2.8f);

				// The image darkens over 3 seconds while the 2.8 BGM stop runs; with _isSkip set,
				// this countdown takes about 0.5 seconds.
				_workTimer = 3.0f;
				_state++;
				break;

			case 12:

				// Brightness goes from 1 down to 0 as the timer runs out.
				float col = Mathf.Clamp((_workTimer) / 3.0f, 0.0f, 1.0f);
				Color c3 = _image.GetComponent<UnityEngine.UI.Image>().color;
				c3.r = col;
				c3.g = col;
				c3.b = col;
				_image.GetComponent<UnityEngine.UI.Image>().color = c3;

				if (_workTimer <= 0) {
					_state = 100;
				}

				break;

			// タイトルへ戻す
			case 100:

				// Waits until the BGM is no longer playing before loading the end-credit scene,
				// then moves to 101, which has no case.
				if(SingletonMonoBehaviour<SoundManager>.Instance.isBGMplaying()) { break; }

				SingletonMonoBehaviour<AssetBundleMN>.Instance.LoadSceneEndCredit();
				_state++;
				break;

				
		}
		

	}

	/// <summary>
	/// True on a press-down of Submit or Cancel; used for one-shot skips.
	/// </summary>
	bool isButtonInputTriger()
	{
		if (InputEX.GetButtonDown("Submit") || InputEX.GetButtonDown("Cancel"))
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// True while Submit or Cancel is held; used for the fast-forward.
	/// </summary>
	bool isButtonInputHold()
	{
		if (InputEX.GetButton("Submit") || InputEX.GetButton("Cancel"))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Each language has a single multi-line string with \n breaks; Awake assigns only the one for
	/// the current language.
	/// </summary>
	string _mes =
"After aquisiI of the ruin,Lilinor nightly visited the human settlements Zasha found, feeding blood in secret.\nShe also scared off travellers and caravans when they come closer to the forest.\n“Look Zasha, that merchant looks as if his soul got stolen.”\n“Woof”\nAs a vampire and her rerainer live their un-life, travellers and merchants talked amongst themselves that the monster resides in the forest.\nThe rural lord placed bounty on the head of monster, and thusly Hunsters and adventures swarmed into the forest...";

	string _mesJP =
	"その後、リリノアはザシャの見つけた遺跡近くの\n人里に夜な夜な出向いてはこっそり食事を行い。\n森の近くを通る旅人や商人を脅かしては\n面白おかしく暮らしていた。\n「見てザシャ、あの商人の顔。魂が抜けたみたいになっている」\n「ＷＯＯＦ」\nそんな生活を暫く続けていると\n商人や旅人たちの間では\n「この森近くには魔物が出る」と噂になり\nこの地方を治める領主からは賞金が課せられようになった。\nそして、冒険者やハンター達が魔物を討伐するべく\n森に向かうのであった……。";
		string _mesCHs =
	"之后，莉莉诺阿在扎沙找到的遗迹附近的村落里夜间出没，\n悄悄进食，\n还一直把经过森林周围的旅行者和商人们的脸色吓得惨白。\n“看啊扎沙，那个商人的脸色。好像丢了魂似的。”\n“WOOF”\n这样的生活没持续多久，在商人和旅行者之间传出了\n“这片森林附近有魔物”这样的传言。\n统治这一带的领主也开始悬赏魔物。\n之后，冒险者和猎人们向着需要讨伐魔物的森林出发……";
		string _mesCHt =
	"之後，莉莉諾阿在紮沙找到的遺跡附近的村落裏夜間出沒，\n悄悄進食，\n還壹直把經過森林周圍的旅行者和商人們的臉色嚇得慘白。\n“看啊紮沙，那個商人的臉色。好像丟了魂似的。”\n“WOOF”\n這樣的生活沒持續多久，在商人和旅行者之間傳出了\n“這片森林附近有魔物”這樣的傳言。\n統治這壹帶的領主也開始懸賞魔物。\n之後，冒險者和獵人們向著需要討伐魔物的森林出發……";
		string _mesKOR =
			"그 후로 릴리노아는, 밤마다 자샤가 찾은 유적 근처의\n마을로 내려가 몰래 식사를 하고,\n숲 근처를 지나는 여행자나 상인을 놀리면서,\n즐겁게 살고 있었다.\n「보렴 자샤, 저 상인의 얼굴. 넋이 나간 듯한 표정을」\n「멍!」\n그런 생활을 계속하고 있으니,\n상인들과 여행자들 사이에서는,\n「이 숲 근처에는 마물이 있다」는 소문이 돌기 시작하고,\n이 지방을 통치하는 영주는 상금까지 걸었다.\n그리고, 모험가나 헌터들은 마물을 토벌하기 위해,\n숲으로 향하기 시작했다....";
		string _mesSP =
	"Después tomar posesión de la ruina,Lilinor visitaba todas las noches los asentamientos humanos que Zasha encontró, alimentándose de sangre a escondidas.\nTambién asustaba a los viajeros y caravanas que se acercaban al bosque.\n\"Mira Zasha, a ese comerciante parece que le han robado el alma\".\n\"Guau\"\nA medida que una vampira y su guardián deambulaban, los viajeros y comerciantes comentaban que un monstruo vivía en el bosque.\nEl terrateniente ofreció recompensas por la cabeza del monstruo y, por lo tanto, los cazadores y aventureros pululaban en el bosque...";
	
		string _mesDE =
"Nach der Übernahme der Ruine besuchte Lilinor die menschliche Siedlung, die Sascha gefunden hatte, und trank dort heimlich Blut.\nSie verjagte auch Reisende und Karavanen,\nwenn sie sich dem Wald zu sehr näherten.\n„Schau, Sascha, der Kaufmann sieht aus, als habe man ihm die Seele gestohlen.\"\n„Wuff.\"\nWährend die Vampirin und ihr Vasall ihr Unleben führen, reden Reisende und Händler miteinander darüber, dass das Monster im Wald lebt.\nDer örtliche Herrscher hat ein Kopfgeld auf das Monster ausgesetzt und so strömten Jäger und Abenteurer in den Wald ...";

	string _mesFR =
"Après acquisition des ruines,  Lilinor se rendait durant la nuit dans les établissements humains trouvés par Zasha pour boire du sang en secret.\nElle faisait également fuir les voyageurs et les caravanes qui se rapprochait un peu trop de la forêt.\n« Regarde, Zasha, on dirait que ce marchand s'est fait voler son âme. »\n« Ouaf »\nTandis que la vampire et sa servante vivaient leur vie qui n'en était pas une, les voyageurs et marchands en ont conclu que le monstre habitait dans la forêt.\nLe seigneur des terres a mis à prix la tête du monstre, chasseurs et aventuriers ont déferlé dans la forêt...";


}
