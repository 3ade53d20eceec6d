/*
 * Plays the opening story as four text pages driven by the _seq state machine in Update. It starts
 * the BGM, fades in, shows each page until a button press or a 10-second timer, then stops the
 * BGM, fades out and loads the next scene. SetMessageID picks the page string for
 * GameDirector._language and shows it in that language's TextMeshPro label, hiding the rest. Two
 * timers are shared across states: _textTimer drives the automatic page advance, and
 * _InputWaitTimer adds a 0.1-second delay after each step before input or timeout is acted on.
 */
using UnityEngine;
using TMPro;

public class StoryDirector : MonoBehaviour
{
	int _seq;
	int _messageID;

	public TextMeshProUGUI[] _message;
	public FadeScreen _fade;
	float _textTimer;
	float _InputWaitTimer;

	// Start is called before the first frame update
	void Start()
    {
		// _messageID is still its default 0 here, so page 0 is shown before the first Update runs.
		SetMessageID(_messageID);
		_textTimer = 0;
	}

	// Update is called once per frame
	void Update()
    {
		// ボタン入力
		bool isButtonInputRes = isButtonInput();

		//テキスト送りの最低待ち時間
		float TextSendTimerBase = 10.0f;
		// シーケンス送りの最低待ち時間
		float SeqSendtimerBase = 0.1f;

		// テキスト送りのタイマー計算
		if (_textTimer > 0)
		{
			// This may go slightly below zero; the checks below only test for > 0.
			_textTimer -= Time.deltaTime;
		}

		// 決定ボタン調整用のカウント減算
		if (_InputWaitTimer > 0)
		{
			_InputWaitTimer -= Time.deltaTime;
		}

		switch (_seq)
        {
			// 初期化
			case 0:
				// State 0 takes one frame before the setup in state 1 runs.
				_seq++;
				break;

			// 初期化
			case 1:
				SetMessageID(0);
				SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm(2, true, 0.0f);
				_fade.FedeIn(1.5f);
				_seq++;
				break;

			// フェード処理待ち
			case 2:
				// フェードアニメ再生中にボタンが押されたらスキップさせる
				if (isButtonInputRes && _fade.isFadeWork()) { _fade.FadeSkip(); _InputWaitTimer = SeqSendtimerBase; }
				// フェード待つ
				if (_fade.isFadeWork()) { break; }
				// Reached once the fade is no longer running, whether it finished or was skipped.
				// It arms the 10-second auto-advance and the 0.1-second input block for page 0.
				_textTimer = TextSendTimerBase;
				_InputWaitTimer = SeqSendtimerBase;
				_seq++;

				break;

			// 1pageの時間
			case 3:
				// ボタン入力 もしくは　規定時間のテキストタイマーが終了
				if (_InputWaitTimer > 0 || (!isButtonInputRes && _textTimer > 0)) { break; }
				// This is reached only after _InputWaitTimer has run out and either a button was
				// pressed this frame or _textTimer reached 0. With no input, each page stays about
				// 10 seconds.
				SetMessageID(1);
				_textTimer = TextSendTimerBase;
				_InputWaitTimer = SeqSendtimerBase;
				_seq++;

				break;
			// 2pageの時間
			case 4:
				if (_InputWaitTimer > 0 || (!isButtonInputRes && _textTimer > 0)) { break; }
				SetMessageID(2);
				_textTimer = TextSendTimerBase;
				_InputWaitTimer = SeqSendtimerBase;
				_seq++;

				break;
			// 3pageの時間
			case 5:
				if (_InputWaitTimer > 0 || (!isButtonInputRes && _textTimer > 0)) { break; }
				SetMessageID(3);
				_textTimer = TextSendTimerBase;
				_InputWaitTimer = SeqSendtimerBase;
				_seq++;

				break;
			case 6:
				// ボタン入力 もしくは　規定時間のテキストタイマーが終了
				if (_InputWaitTimer > 0 || (!isButtonInputRes && _textTimer > 0)) { break; }
				// The last page waits the same way; the BGM stop and the fade-out then start in
				// the same frame, and the state jumps to 100.
				_InputWaitTimer = SeqSendtimerBase;

				SingletonMonoBehaviour<SoundManager>.Instance.StopBgm(1.2f);
				_fade.FedeOut(1.5f);
				_seq = 100;

				break;

			// フェードアウト処理待ち
			case 100:
				// フェードアニメ再生中にボタンが押されたらスキップさせる
				if (isButtonInputRes && _fade.isFadeWork()) { SingletonMonoBehaviour<SoundManager>.Instance.StopBgm(0); _fade.FadeSkip(); _InputWaitTimer = SeqSendtimerBase; }
				// フェード待つ
				if(_fade.isFadeWork()) { break; }
				// Advances once the fade-out is done or skipped; a skip also calls StopBgm with 0,
				// so the sound ends with the screen.
				_seq++;
				break;

			// フェード終了で次の処理
			case 101:

				// _seq is not changed here, so this load call is made on every frame while this
				// object still runs.
				SingletonMonoBehaviour<AssetBundleMN>.Instance.LoadSceneStartDemo();
				break;
		}
	}

	/// <summary>
	/// Stores z_id and writes that page to the current language's label. z_id must index the
	/// four-entry arrays (0–3), and GameDirector._language must be a valid _message index.
	/// </summary>
	public void SetMessageID(int z_id)
	{
		_messageID = z_id;

		// English is the fallback and is kept when _language is outside 0–7.
		string Text = _mes[z_id];

		if (GameDirector._language == 0) { Text = _mes[z_id]; }
		if (GameDirector._language == 1) { Text = _mesJP[z_id]; }
		if (GameDirector._language == 2) { Text = _mesCHs[z_id]; }
		if (GameDirector._language == 3) { Text = _mesCHt[z_id]; }
		if (GameDirector._language == 4) { Text = _mesKOR[z_id]; }
		if (GameDirector._language == 5) { Text = _mesSP[z_id]; }
		if (GameDirector._language == 6) { Text = _mesDE[z_id]; }
		if (GameDirector._language == 7) { Text = _mesFR[z_id]; }

		// 言語数回す
		int LangeMax = _message.Length;
		// Visits every other index by offsetting from the current language and wrapping. For
		// example, language 2 with 8 labels disables 3, 4, 5, 6, 7, 0 and 1, so only the chosen
		// label stays enabled.
		for (int i = 1; i < LangeMax; i++) { _message[(GameDirector._language + i) % LangeMax].enabled = false; }
		_message[GameDirector._language].enabled = true;

		_message[GameDirector._language].text = Text;
	}

	// 入力チェック
	bool isButtonInput()
	{
		// True when either the Submit or Cancel button reports a press-down.
		if (InputEX.GetButtonDown("Submit") || InputEX.GetButtonDown("Cancel"))
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Page texts are indexed by page id 0–3. Every language array has to keep the same four
	/// entries in the same order, since one id reads from whichever array matches the language.
	/// </summary>
	string[] _mes = new string[]
	{
		"Evading an assault from Hunters, the young Vampire Lilinor and her retainer Zasha were exiled from their haven.",
		"They began a journey to find a new \"Castle\" of their own.",
		"After a long travel, they find a an old but suitable ruin within a deep forest,well away from the main road.",
		"Upon looking around, they discover that it is already overrun with monsters. Lilinor spoke thus..."
	};
	string[] _mesJP = new string[]
	{
		"ヴァンパイアハンターに襲撃され、住処を追い出されてしまった吸血鬼の娘、\u3000リリノア は、従者ザシャと共に新たな根城を探すべく旅をしていました。",
		"暫く旅を続けていると、街道から外れた森の奥深くに、住むには丁度良さそうな遺跡を発見しました。",
		"さっそく新たな拠点にしようと調べてみると、すでに先客の魔物たちが住み着いているのでした。",
		"その様子を見てリリノアは言いました。"
	};

	string[] _mesCHs = new string[]
	{
		"被吸血鬼猎手袭击从住所赶出来的吸血鬼女孩莉莉诺阿和侍从扎沙一起踏上了寻找新的大本营的旅程。",
		"在旅途持续后不久，他们就发现了离街道不远处的森林深处正好有个适合居住的遗迹。",
		"想将其做为据点并对遗迹展开调查的时候，他们发现那里已经被先到的魔物所占领了。",
		"目睹这一情况的莉莉诺阿说道。"
	};

	string[] _mesCHt = new string[]
	{
		"被吸血鬼獵手襲擊從住所趕出來的吸血鬼女孩莉莉諾阿和侍從紮沙壹起踏上了尋找新的大本營的旅程。",
		"在旅途持續後不久，他們就發現了離街道不遠處的森林深處正好有個適合居住的遺跡。",
		"想將其做為據點並對遺跡展開調查的時候，他們發現那裏已經被先到的魔物所占領了。",
		"目睹這壹情況的莉莉諾阿說道。"
	};

	string[] _mesKOR = new string[]
	{
		"뱀파이어 헌터의 습격을 받아 살던 곳에서 쫓겨나게 된 흡혈귀의 딸, 릴리노아.",
		"부하인 자샤와 함께, 새로운 거처를 찾기 위한 여행을 다니던 도중,가도에서 조금 떨어진 숲속 깊은 곳에서, 살기 적당한 유적을 발견했습니다. ",
		"하지만, 그곳은 이미 마물 들에 의해 점령당한 상태였습니다.",
		"그 모습을 본 릴리노아가 말했습니다."
	};

	string[] _mesSP = new string[]
	{
		"Evadiendo un ataque de los Cazadores, la joven Vampira Lilinor y su guardián Zasha quedan exiliados de su guarida.",
		"Comienzan un viaje para encontrar un nuevo \"Castillo\" propio.",
		"Luego de un largo viaje, encuentran una  vieja pero adecuada ruina en un profundo bosque, muy lejos de la carretera principal.",
		"Al echar un vistazo, descubren que ya está invadida por monstruos. Lilinor dijo..."
	};

	string[] _mesDE = new string[]
	{
		"Als sie einem Angriff von Jägern entgingen, wurden die junge Vampirin Lilinor und ihr Vasall Sascha aus ihrem Zufluchtsort vertrieben.",
			"Sie gingen auf eine Reise, um ein neues „Schloss\" für sich zu finden.",
			"Nachdem sie lange unterwegs waren, finden sie eine alte, aber geeignete Ruine in einem tiefen Wald, weit weg von der Hauptstraße.",
			"Als sie sich umschauen, entdecken sie, dass die Ruine bereits voller Monster ist. So sprach Lilinor …",
	};

	string[] _mesFR = new string[]
	{
		"La jeune vampire Lilinor et sa servante Zasha ont été exilées de leur refuge pour échapper à un assaut des chasseurs.",
		"Elles se sont mises à la recherche de leur nouveau « château ».",
		"Après un long voyage, elles ont trouvé de vieilles ruines pouvant faire l'affaire au plus profond de la forêt, très loin de la route principale.",
		"En faisant le tour, elles ont découvert que des monstres occupaient déjà les lieux. Lilinor a dit ceci..."
	};

}
