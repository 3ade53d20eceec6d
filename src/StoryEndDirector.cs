/*
 * Plays the closing dialogue: seven lines shown one at a time, each advanced by a press or when
 * its timer runs out. The lines sit between a fade-in with BGM and a fade-out that leads to the
 * end screen. Update runs the _seq state machine. _index is the next line to show, _skipTimer is
 * the auto-advance countdown, and _inputWait is a 0.2-second block after each line during which
 * all of Update returns early.
 */
using UnityEngine;
using TMPro;

//終了時の会話演出

public class StoryEndDirector : MonoBehaviour
{
	int _seq;
	int _messageID;
	int _index;

	public TextMeshProUGUI[] _message;
	public FadeScreen _fade;
	float _skipTimer;
	float _inputWait;

	void Awake()
	{
		SetMessageID(_messageID);
		_fade.SetFadeScreenAlpha(1.0f);
	}

	// Update is called once per frame
	void Update()
	{
		// 次へ送るため刻む時間
		float TextSendTimerBase = 8.0f;

		switch (_seq)
		{
			// 初期化
			case 0:
				_seq++;
				break;

			// 初期化
			case 1:
				SetMessageID(_index);
				SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm(6, true, 0);
				_index++;
				// Not counted down until state 10, so the first 0.2 seconds there ignore input.
				_inputWait = 0.2f;
				_fade.FedeIn(1.5f);
				_seq++;
                break;

            // フェード処理待ち
            case 2:
				// Unlike StoryDirector, a press does not skip this fade.
				if (_fade.isFadeWork()) { break; }
				_skipTimer = TextSendTimerBase;
				_seq = 10;

				break;

			// クリック待機 もしくは規定時間送り
            case 10:
				// 入力ブロック
				if (_inputWait > 0)
				{
					// Returning skips the rest of Update, so _skipTimer does not count down during
					// the block either.
					_inputWait -= Time.deltaTime;
					return;
				}

				// ボタン入力 Skip
				_skipTimer -= Time.deltaTime;
				if (!isButtonInput() && _skipTimer > 0) { break; }

                if (_index >= 7) { _fade.FedeOut(1.5f); _seq = 100; break; }

                _inputWait = 0.2f;
				_skipTimer = TextSendTimerBase;

				SetMessageID(_index);

				if(_index == 3 || _index == 5) { _skipTimer = _skipTimer / 2.0f; }
				if(_index == 2 || _index == 4) { _skipTimer = _skipTimer * 0.75f; }

				_index++;


				break;


			// フェードアウト処理待ち
			case 100:
				// フェード待つ
				if (_fade.isFadeWork()) { break; }
				_seq++;
				break;

			// フェード終了で次の処理
			case 101:
				// _seq stays at 101, so this call is made on each frame while this object runs.
				SingletonMonoBehaviour<AssetBundleMN>.Instance.LoadSceneEndScreen();
				break;
		}
	}

	/// <summary>
	/// Works like StoryDirector.SetMessageID but with a fixed count of 8, so _message needs at
	/// least eight labels; z_id must be 0–6.
	/// </summary>
	public void SetMessageID(int z_id)
	{
		_messageID = z_id;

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
		int LangeMax = 8;
		for (int i = 1; i < LangeMax; i++) { _message[(GameDirector._language + i) % LangeMax].enabled = false; }
		_message[GameDirector._language].enabled = true;

		_message[GameDirector._language].text = Text;
	}


	// 入力チェック
	bool isButtonInput()
	{
		if (InputEX.GetButtonDown("Submit") || InputEX.GetButtonDown("Cancel"))
		{
			return true;
		}
		return false;
	}


	/// <summary>
	/// Seven lines indexed by _index. All languages need the same seven entries, and the 7 in
	/// Update depends on this count.
	/// </summary>
	string[] _mes = new string[]
	{
		"“This place must’ve been a lab constructed by ancient Wizards.”",
			"Lilinor places her hand over an orb at the deepest level of the ruin, and pours her Essence to it.",
			"“Well, this ruin belongs to me now.”",
			"“Grrr...”",
			"“Zasha, search if any human settlements are nearby.”",
			"“Grrr”",
			"“Am I doing fine? Of course, I will make it better this time.”"
	};

	string[] _mesJP = new string[]
	{
		"「やっぱり昔の魔法使いたちが作った研究施設かなにかみたいね」",
			"リリノアは遺跡最下層に置かれた台座の上のオーブに手をかざし魔力を注ぐ。",
			"「掌握したわ、これでこの遺跡は私のもの」",
			"「ＧＲＲＲ……」",
			"「ザシャ、近くに人里がないか探してきて」",
			"「ＧＲＲＲ」",
			"「大丈夫かですって？\u3000平気よ、今度は上手くやるわ」"
	};

	string[] _mesCHs = new string[]
	{
		"“果然是以前的魔法师们建造的类似于研究设施一样的东西呢。”",
			"莉莉诺阿对遗迹最下方的台子上的举起手注入魔力。",
			"“我已经掌握住了。这样这个遗迹就是我的了。”",
			"“GRRR……”",
			"“扎沙，去帮我看看这周围有没有村落。”",
			"“GRRR”",
			"“你问我有没有关系？没事的，下次我会做好。”"
	};

	string[] _mesCHt = new string[]
	{
		"“果然是以前的魔法師們建造的類似於研究設施壹樣的東西呢。”",
			"莉莉諾阿對遺跡最下方的臺子上的舉起手註入魔力。",
			"“我已經掌握住了。這樣這個遺跡就是我的了。”",
			"“GRRR……”",
			"“紮沙，去幫我看看這周圍有沒有村落。”",
			"“GRRR”",
			"“你問我有沒有關系？沒事的，下次我會做好。”"
	};

	string[] _mesKOR = new string[]
	{
		"「역시 옛 마법사들이 만든 연구시설인 것 같네」",
			"릴리노아는 유적 최하층에 놓인 오브에 손을 내밀어 마력을 주입한다.",
			"「장악 완료. 이제 이 유적은 우리 것이야」",
			"「그르르르…」",
			"「자샤, 주변에 사람이 사는 마을이 없는지 찾아봐」",
			"「그르르」",
			"「괜찮은 거냐고? 걱정하지 마. 이번에는 제대로 할 테니까」"
	};

	string[] _mesSP = new string[]
	{
		"\"Este lugar debe haber sido un laboratorio construido por antiguos hechiceros\".",
			"Lilinor coloca su mano sobre un orbe en el punto más profundo de la ruina, y vierte su Esencia sobre él.",
			"\"Bueno, esta ruina ahora me pertenece\".",
			"\"Grrr...\"",
			"\"Zasha, busca si hay asentamientos humanos cerca\".",
			"\"Grrr\"",
			"\"¿Estaré haciendo lo correcto? Por supuesto, lo haré mejor esta vez\"."
	};

	string[] _mesDE = new string[]
	{
		"„Dieser Ort muss ein von uralten Zauberern erbautes Labor gewesen sein.\"",
			"Lilinor legt die Hand auf eine Kugel in der untersten Etage der Ruine und gießt ihre Essenz hinein.",
			"„Nun, diese Ruine gehört jetzt mir.\"",
			"„Grrr ...\"",
			"„Sascha, schau nach, ob es in der Nähe menschliche Siedlungen gibt.\"",
			"„Grrr.\"",
			"„Geht es mir gut? Natürlich, ich werde es dieses Mal besser machen.\""

	};

	string[] _mesFR = new string[]
	{
		"« Cet endroit doit être un laboratoire construit par d'anciens sorciers. »",
			"Lilinor place sa main sur un globe au plus profond des ruines et verse son essence dessus.",
			"« Ces ruines sont désormais miennes. »",
			"« Grrr... »",
			"« Zasha, cherche s'il y a des établissements humains près d'ici. »",
			"« Grrr »",
			"« Est-ce que je m'en sors ? Bien sûr, je vais faire mieux cette fois-ci. »"

	};
}
