/*
 * Supplies the scripted tutorial lines for one stage and carries out the game-side effects of
 * their triggers. GetData looks up a line by event id and segment in the _data table, then
 * replaces its text with the string at _textID in the array chosen by GameDirector._language.
 * ActionTrigerActive takes a trigger number and changes the player's action locks and blood count,
 * tiles, camera position or director flags. The nonzero _triger values in _data are exactly 1
 * through 25, each used once, and each has its own branch there. Several branches come in pairs
 * that share state through director fields or _cameraStock, so the paired triggers have to run in
 * the order given.
 */
using UnityEngine;

/// <summary>
/// Derives from GameEventData and overrides its two lookups. The fields _director, _parent,
/// _trigerIgnore and _cameraStock used below come from that base.
/// </summary>
public class GameEventData00 : GameEventData
{

	/// <summary>
	/// Tutorial script table. Entries with the same _id form one sequence whose _segment counts up
	/// from 0. GetData matches on the (_id, _segment) pair and stops at the first entry whose _id
	/// is 100 or more, so that entry must stay last and any entry placed after it can never be
	/// found. If two entries share a pair, only the earlier one is returned. Ids happen to ascend,
	/// but the lookup is a linear scan that does not depend on it.
	/// </summary>
	private DATA_ST[] _data = new GameEventData.DATA_ST[]
	{
		new GameEventData.DATA_ST {
			// _textID is the index into every language array, and the table uses values 0 to 30;
			// -1 means no text. Every NON_ACTION, SP_KARI and SP_MIST entry has _textID -1, so it
			// yields empty text. GetData replaces the Japanese _text written here, so the string
			// actually returned comes from the language arrays. A nonzero _triger matches a branch
			// number in ActionTrigerActive, where 0 returns false at once.
			_id				= 0,
			_segment		= 0,
			_triger			= 0,
			_trigerType		= TRIGER.TYPE.ACTION_LOCK,
			_face			= FACE.ID.FACE_RI_00,
			_windowLayout	= WINDOW.LAYOUT.LEFT4,
			_textID			= 0,
			_eventID		= -1,
			_text			= "「叩けば壊れるかしら？"
		},
		new GameEventData.DATA_ST {
			_id				= 0,
			_segment		= 1,
			_triger			= 1,
			_trigerType		= TRIGER.TYPE.ACTION_LOCK,
			_face			= FACE.ID.FACE_NULL,
			_windowLayout	= WINDOW.LAYOUT.LEFT4,
			_textID			= 1,
			_eventID		= 0,
			_text			= "破壊可能オブジェクトに密着して召喚ボタンで破壊が可能です。"
		},

		new GameEventData.DATA_ST {
			_id				= 1,
			_segment		= 0,
			_triger			= 0,
			_trigerType		= TRIGER.TYPE.ACTION_LOCK,
			_face			= FACE.ID.FACE_RI_00,
			_windowLayout	= WINDOW.LAYOUT.LEFT4,
			_textID			= 2,
			_eventID		= -1,
			_text			= "「蝙蝠たちを踏み台にすれば行けそう……"
		},
		new GameEventData.DATA_ST {
			_id				= 1,
			_segment		= 1,
			_triger			= 0,
			_trigerType		= TRIGER.TYPE.ACTION_LOCK,
			_face			= FACE.ID.FACE_NULL,
			_windowLayout	= WINDOW.LAYOUT.LEFT4,
			_textID			= 3,
			_eventID		= 1,
			_text			= "召喚ボタンでサーバントバットを召喚/霧散させる。"
		},
		new GameEventData.DATA_ST {
			_id				= 1,
			_segment		= 2,
			_triger			= 0,
			_trigerType		= TRIGER.TYPE.ACTION_LOCK,
			_face			= FACE.ID.FACE_NULL,
			_windowLayout	= WINDOW.LAYOUT.LEFT4,
			_textID			= 4,
			_eventID		= 2,
			_text			= "召喚された蝙蝠にはジャンプボタンでジャンプして乗ることができる。"
		},
		new GameEventData.DATA_ST {
			_id				= 1,
			_segment		= 3,
			_triger			= 2,
			_trigerType		= TRIGER.TYPE.ACTION_LOCK,
			_face			= FACE.ID.FACE_NULL,
			_windowLayout	= WINDOW.LAYOUT.LEFT4,
			_textID			= 5,
			_eventID		= 3,
			_text			= "上方向に方向ボタンをいれながら召喚ボタンを押すと上方向にもサーバントバットを召喚できます。"
		},
		new GameEventData.DATA_ST {
			_id				= 2,
			_segment		= 0,
			_triger			= 0,
			_trigerType		= TRIGER.TYPE.ACTION_LOCK,
			_face			= FACE.ID.FACE_NULL,
			_windowLayout	= WINDOW.LAYOUT.LEFT4,
			_textID			= 6,
			_eventID		= 4,
			_text			= "召喚ボタンを押し続けることで召喚したサーバントバットが光ります。"
		},
		new GameEventData.DATA_ST {
			_id				= 2,
			_segment		= 1,
			_triger			= 3,
			_trigerType		= TRIGER.TYPE.ACTION_LOCK,
			_face			= FACE.ID.FACE_NULL,
			_windowLayout	= WINDOW.LAYOUT.LEFT4,
			_textID			= 7,
			_eventID		= 4,
			_text			= "その状態になったら召喚ボタンを離すと敵を一定時間スタンさせるショットを撃つことができます。"
		},
		new GameEventData.DATA_ST {
			_id				= 2,
			_segment		= 2,
			_triger			= 4,
			_trigerType		= TRIGER.TYPE.CHARGE,
			_face			= FACE.ID.FACE_RI_00,
			_windowLayout	= WINDOW.LAYOUT.LEFT4,
			_textID			= 8,
			_eventID		= -1,
			_text			= "リリノア「行きなさい蝙蝠たち"
		},
		new GameEventData.DATA_ST {
			_id				= 3,
			_segment		= 0,
			_triger			= 0,
			_trigerType		= TRIGER.TYPE.ACTION_LOCK,
			_face			= FACE.ID.FACE_RI_00,
			_windowLayout	= WINDOW.LAYOUT.LEFT4,
			_textID			= 9,
			_eventID		= -1,
			_text			= "「ザシャお願い"
		},
		new GameEventData.DATA_ST {
			_id				= 3,
			_segment		= 1,
			_triger			= 5,
			_trigerType		= TRIGER.TYPE.ACTION_LOCK,
			_face			= FACE.ID.FACE_NULL,
			_windowLayout	= WINDOW.LAYOUT.LEFT4,
			_textID			= 10,
			_eventID		= 5,
			_text			= "切り替えボタンで特殊技を選択できます。特殊技ボタンを押すとブラッドポイントを消費して特殊技が使用できます。"
		},
		new GameEventData.DATA_ST {
			_id				= 3,
			_segment		= 2,
			_triger			= 0,
			_trigerType		= TRIGER.TYPE.ACTION_LOCK,
			_face			= FACE.ID.FACE_NULL,
			_windowLayout	= WINDOW.LAYOUT.LEFT4,
			_textID			= 11,
			_eventID		= 5,
			_text			= "ザシャ召喚を使ってみましょう。\n(ブラッドポイントは特殊技に応じて減少します)"
		},
		new GameEventData.DATA_ST {
			_id				= 4,
			_segment		= 0,
			_triger			= 20,
			_trigerType		= TRIGER.TYPE.NON_ACTION,
			_face			= FACE.ID.FACE_NULL,
			_windowLayout	= WINDOW.LAYOUT.LEFT0,
			_textID			= -1,
			_eventID		= -1,
			_text			= ""
		},
		new GameEventData.DATA_ST {
			_id				= 4,
			_segment		= 1,
			_triger			= 0,
			_trigerType		= TRIGER.TYPE.ACTION_LOCK,
			_face			= FACE.ID.FACE_RI_00,
			_windowLayout	= WINDOW.LAYOUT.LEFT4,
			_textID			= 12,
			_eventID		= -1,
			_text			= "「日傘を使えば届きそう"
		},
		new GameEventData.DATA_ST {
			_id				= 4,
			_segment		= 2,
			_triger			= 0,
			_trigerType		= TRIGER.TYPE.ACTION_LOCK,
			_face			= FACE.ID.FACE_NULL,
			_windowLayout	= WINDOW.LAYOUT.LEFT4,
			_textID			= 13,
			_eventID		= 7,
			_text			= "ジャンプボタンを押しっぱなしでジャンプ中に日傘を開いて落下速度を落とすことができます。"
		},
		new GameEventData.DATA_ST {
			_id				= 4,
			_segment		= 3,
			_triger			= 6,
			_trigerType		= TRIGER.TYPE.ACTION_LOCK,
			_face			= FACE.ID.FACE_NULL,
			_windowLayout	= WINDOW.LAYOUT.LEFT4,
			_textID			= 14,
			_eventID		= 7,
			_text			= "ジャンプボタンを途中で離すと普通に落下します。"
		},
		new GameEventData.DATA_ST {
			_id				= 4,
			_segment		= 4,
			_triger			= 21,
			_trigerType		= TRIGER.TYPE.NON_ACTION,
			_face			= FACE.ID.FACE_NULL,
			_windowLayout	= WINDOW.LAYOUT.LEFT0,
			_textID			= -1,
			_eventID		= -1,
			_text			= ""
		},
		new GameEventData.DATA_ST {
			_id				= 5,
			_segment		= 0,
			_triger			= 0,
			_trigerType		= TRIGER.TYPE.ACTION_LOCK,
			_face			= FACE.ID.FACE_RI_00,
			_windowLayout	= WINDOW.LAYOUT.LEFT0,
			_textID			= 15,
			_eventID		= -1,
			_text			= "「背後からガブッと"
		},
		new GameEventData.DATA_ST {
			_id				= 5,
			_segment		= 1,
			_triger			= 0,
			_trigerType		= TRIGER.TYPE.ACTION_LOCK,
			_face			= FACE.ID.FACE_NULL,
			_windowLayout	= WINDOW.LAYOUT.LEFT0,
			_textID			= 16,
			_eventID		= 8,
			_text			= "血の通った敵の背後に近づき方向ボタンを下に入れながら召喚ボタン押すと吸血を行います。"
		},
		new GameEventData.DATA_ST {
			_id				= 5,
			_segment		= 2,
			_triger			= 0,
			_trigerType		= TRIGER.TYPE.ACTION_LOCK,
			_face			= FACE.ID.FACE_NULL,
			_windowLayout	= WINDOW.LAYOUT.LEFT0,
			_textID			= 17,
			_eventID		= 8,
			_text			= "吸血された敵は一定時間スタンしリリノアのブラッドポイントが1回復します。"
		},
		new GameEventData.DATA_ST {
			_id				= 5,
			_segment		= 3,
			_triger			= 7,
			_trigerType		= TRIGER.TYPE.ACTION_LOCK,
			_face			= FACE.ID.FACE_NULL,
			_windowLayout	= WINDOW.LAYOUT.LEFT0,
			_textID			= 18,
			_eventID		= 8,
			_text			= "(リリノアは少食なので1ステージに一回しか吸血できません)"
		},
		new GameEventData.DATA_ST {
			_id				= 6,
			_segment		= 0,
			_triger			= 8,
			_trigerType		= TRIGER.TYPE.SP_KARI,
			_face			= FACE.ID.FACE_NULL,
			_windowLayout	= WINDOW.LAYOUT.LEFT0,
			_textID			= -1,
			_text			= ""
		},
		new GameEventData.DATA_ST {
			_id				= 7,
			_segment		= 0,
			_triger			= 25,
			_trigerType		= TRIGER.TYPE.ACTION_LOCK,
			_face			= FACE.ID.FACE_RI_00,
			_windowLayout	= WINDOW.LAYOUT.LEFT0,
			_textID			= 19,
			_eventID		= -1,
			_text			= "「！？"
		},
		new GameEventData.DATA_ST {
			_id				= 7,
			_segment		= 1,
			_triger			= 9,
			_trigerType		= TRIGER.TYPE.ACTION_LOCK,
			_face			= FACE.ID.FACE_NULL,
			_windowLayout	= WINDOW.LAYOUT.LEFT0,
			_textID			= 20,
			_eventID		= 9,
			_text			= "切り替えボタンで特殊技の霧化を選択して特殊技ボタンを押します。"
		},
		new GameEventData.DATA_ST {
			_id				= 7,
			_segment		= 2,
			_triger			= 0,
			_trigerType		= TRIGER.TYPE.ACTION_LOCK,
			_face			= FACE.ID.FACE_NULL,
			_windowLayout	= WINDOW.LAYOUT.LEFT0,
			_textID			= 21,
			_eventID		= 9,
			_text			= "2秒間その場で霧となり無敵状態になります。"
		},
		new GameEventData.DATA_ST {
			_id				= 7,
			_segment		= 3,
			_triger			= 10,
			_trigerType		= TRIGER.TYPE.SP_MIST,
			_face			= FACE.ID.FACE_NULL,
			_windowLayout	= WINDOW.LAYOUT.LEFT0,
			_textID			= -1,
			_eventID		= -1,
			_text			= ""
		},
		new GameEventData.DATA_ST {
			_id				= 8,
			_segment		= 0,
			_triger			= 0,
			_trigerType		= TRIGER.TYPE.ACTION_LOCK,
			_face			= FACE.ID.FACE_RI_00,
			_windowLayout	= WINDOW.LAYOUT.LEFT0,
			_textID			= 22,
			_eventID		= -1,
			_text			= "「疲れるけど、仕方ない"
		},
		new GameEventData.DATA_ST {
			_id				= 8,
			_segment		= 1,
			_triger			= 11,
			_trigerType		= TRIGER.TYPE.ACTION_LOCK,
			_face			= FACE.ID.FACE_NULL,
			_windowLayout	= WINDOW.LAYOUT.LEFT0,
			_textID			= 23,
			_eventID		= 11,
			_text			= "切り替えボタンで特殊技の蝙蝠変身を選択して特殊技ボタンを押します。"
		},
		new GameEventData.DATA_ST {
			_id				= 8,
			_segment		= 2,
			_triger			= 0,
			_trigerType		= TRIGER.TYPE.ACTION_LOCK,
			_face			= FACE.ID.FACE_NULL,
			_windowLayout	= WINDOW.LAYOUT.LEFT0,
			_textID			= 24,
			_eventID		= 11,
			_text			= "5秒間蝙蝠に変身して自由に飛ぶことができます。"
		},
		new GameEventData.DATA_ST {
			_id				= 9,
			_segment		= 0,
			_triger			= 12,
			_trigerType		= TRIGER.TYPE.SP_KARI,
			_face			= FACE.ID.FACE_NULL,
			_windowLayout	= WINDOW.LAYOUT.LEFT0,
			_textID			= -1,
			_eventID		= -1,
			_text			= ""
		},
		new GameEventData.DATA_ST {
			_id				= 10,
			_segment		= 0,
			_triger			= 22,
			_trigerType		= TRIGER.TYPE.NON_ACTION,
			_face			= FACE.ID.FACE_NULL,
			_windowLayout	= WINDOW.LAYOUT.LEFT0,
			_textID			= -1,
			_eventID		= -1,
			_text			= ""
		},
		new GameEventData.DATA_ST {
			_id				= 10,
			_segment		= 1,
			_triger			= 0,
			_trigerType		= TRIGER.TYPE.ACTION_LOCK,
			_face			= FACE.ID.FACE_RI_00,
			_windowLayout	= WINDOW.LAYOUT.LEFT0,
			_textID			= 25,
			_eventID		= -1,
			_text			= "「扉が閉まってる……"
		},
		new GameEventData.DATA_ST {
			_id				= 10,
			_segment		= 2,
			_triger			= 13,
			_trigerType		= TRIGER.TYPE.ACTION_LOCK,
			_face			= FACE.ID.FACE_NULL,
			_windowLayout	= WINDOW.LAYOUT.LEFT0,
			_textID			= 26,
			_eventID		= 13,
			_text			= "開いた扉に入るとステージクリアになります。"
		},
		new GameEventData.DATA_ST {
			_id				= 10,
			_segment		= 3,
			_triger			= 23,
			_trigerType		= TRIGER.TYPE.NON_ACTION,
			_face			= FACE.ID.FACE_NULL,
			_windowLayout	= WINDOW.LAYOUT.LEFT0,
			_textID			= -1,
			_eventID		= -1,
			_text			= ""
		},
		new GameEventData.DATA_ST {
			_id				= 10,
			_segment		= 4,
			_triger			= 0,
			_trigerType		= TRIGER.TYPE.ACTION_LOCK,
			_face			= FACE.ID.FACE_RI_00,
			_windowLayout	= WINDOW.LAYOUT.LEFT4,
			_textID			= 27,
			_eventID		= -1,
			_text			= "「あのオーブが怪しい"
		},
		new GameEventData.DATA_ST {
			_id				= 10,
			_segment		= 5,
			_triger			= 0,
			_trigerType		= TRIGER.TYPE.ACTION_LOCK,
			_face			= FACE.ID.FACE_NULL,
			_windowLayout	= WINDOW.LAYOUT.LEFT4,
			_textID			= 28,
			_eventID		= 14,
			_text			= "オーブに触れると扉が開きます。"
		},
		new GameEventData.DATA_ST {
			_id				= 10,
			_segment		= 6,
			_triger			= 24,
			_trigerType		= TRIGER.TYPE.NON_ACTION,
			_face			= FACE.ID.FACE_NULL,
			_windowLayout	= WINDOW.LAYOUT.LEFT0,
			_textID			= -1,
			_eventID		= -1,
			_text			= ""
		},
		new GameEventData.DATA_ST {
			_id				= 12,
			_segment		= 0,
			_triger			= 14,
			_trigerType		= TRIGER.TYPE.SP_KARI,
			_face			= FACE.ID.FACE_NULL,
			_windowLayout	= WINDOW.LAYOUT.LEFT0,
			_textID			= -1,
			_eventID		= -1,
			_text			= ""
		},
		new GameEventData.DATA_ST {
			_id				= 13,
			_segment		= 0,
			_triger			= 15,
			_trigerType		= TRIGER.TYPE.SP_KARI,
			_face			= FACE.ID.FACE_NULL,
			_windowLayout	= WINDOW.LAYOUT.LEFT0,
			_textID			= -1,
			_eventID		= -1,
			_text			= ""
		},
		new GameEventData.DATA_ST {
			_id				= 14,
			_segment		= 0,
			_triger			= 16,
			_trigerType		= TRIGER.TYPE.SP_KARI,
			_face			= FACE.ID.FACE_NULL,
			_windowLayout	= WINDOW.LAYOUT.LEFT0,
			_textID			= -1,
			_eventID		= -1,
			_text			= ""
		},
		new GameEventData.DATA_ST {
			_id				= 15,
			_segment		= 0,
			_triger			= 17,
			_trigerType		= TRIGER.TYPE.SP_KARI,
			_face			= FACE.ID.FACE_NULL,
			_windowLayout	= WINDOW.LAYOUT.LEFT0,
			_textID			= -1,
			_eventID		= -1,
			_text			= ""
		},
		new GameEventData.DATA_ST {
			_id				= 16,
			_segment		= 0,
			_triger			= 18,
			_trigerType		= TRIGER.TYPE.SP_KARI,
			_face			= FACE.ID.FACE_NULL,
			_windowLayout	= WINDOW.LAYOUT.LEFT0,
			_textID			= -1,
			_eventID		= -1,
			_text			= ""
		},
		new GameEventData.DATA_ST {
			_id				= 17,
			_segment		= 0,
			_triger			= 19,
			_trigerType		= TRIGER.TYPE.SP_KARI,
			_face			= FACE.ID.FACE_NULL,
			_windowLayout	= WINDOW.LAYOUT.LEFT0,
			_textID			= -1,
			_eventID		= -1,
			_text			= ""
		},
		new GameEventData.DATA_ST {
			_id				= 18,
			_segment		= 0,
			_triger			= 0,
			_trigerType		= TRIGER.TYPE.ACTION_LOCK,
			_face			= FACE.ID.FACE_RI_00,
			_windowLayout	= WINDOW.LAYOUT.LEFT4,
			_textID			= 29,
			_eventID		= -1,
			_text			= "「ここも壊せそうね"
		},
		new GameEventData.DATA_ST {
			_id				= 18,
			_segment		= 1,
			_triger			= 0,
			_trigerType		= TRIGER.TYPE.ACTION_LOCK,
			_face			= FACE.ID.FACE_NULL,
			_windowLayout	= WINDOW.LAYOUT.LEFT4,
			_textID			= 30,
			_eventID		= 3,
			_text			= "上方向に方向ボタンをいれながら召喚ボタンを押すと上のオブジェクトも破壊できます。"
		},
		new GameEventData.DATA_ST {
			_id				= 100,
			_segment		= 0,
			_triger			= 0,
			_trigerType		= TRIGER.TYPE.ACTION_LOCK,
			_face			= FACE.ID.FACE_NULL,
			_windowLayout	= WINDOW.LAYOUT.LEFT0,
			_textID			= -1,
			_eventID		= -1,
			_text			= "end data"
		},
	};

	/// <summary>
	/// English lines. This array is also the fallback for language id 0 and any value outside 1 to
	/// 7. The trailing index comments give the _textID each string answers to. Index 31 holds an
	/// end marker that no _data entry points at.
	/// </summary>
	private string[] _eng = new string[]
	{
		"“I might be able to destroy this.”",								//  0
		"Push Summon button to destroy objects.",							//  1
		"“Bats might work out as steppingstones here...”",					//  2
		"Push Summon button to summon/disperse bats.",						//  3
		"You can jump onto the Summoned bats.",								//  4
		"Hold upper direction and you can summon bats right above you.",	//  5
		"Keep pushing Summon button until the bats start to twinkle.",		//  6
		"You may release Summon button to shoot a stunning flash.",			//  7
		" “I command the bats to self-destruct”",							//  8
		"“Zasha, I command you”",											//  9
		"Push Select button to choose a Special Move. You can use the chosen Move by pushing Special Move button.",	//10
		"Now try using Summon Zasha. (You must spend Blood Point as cost)",	//11
		"“I maybe able to glide with my umbrella.”",						//12
		"By holding Jump button, you can decrease the falling speed by opening umbrella.",							//13
		"When you release the button, you fall at normal speed.",			//14
		"“A bite from behind.”",											//15
		"While standing behind an enemy with blood, you can suck blood by pressing Down and Summon button.", 		//16
		"This will stun the enemy and you gain 1 Blood Point.",				//17
		"(Because of her capacity, Lilinor can only feed once per stage)",	//18
		"“!?”",																//19
		"Push Select button to choose Special Move, Form of Mist, and press Special Moves button.",					//20
		"You become invulnerable for 2 sec.",								//21
		"“This exhausts me, but I must do.”",								//22
		"Push Select button to choose Special Move, Form of Bat, and press Special Moves button.",					//23
		"You may fly as bat for 5 sec.",									//24
		"“The door is closed.”",											//25
		"You finish the stage by entering the door.",						//26
		"“That orb looks suspicious.”",										//27
		"If you touch an orb, the door will open.",							//28
		"“This might be breakable too.”",									//29
		"Hold upper direction and push Summon button to destroy objects above you.",	//30
		"end data"															//31
	};

	/// <summary>
	/// Japanese lines for language id 1, indexed by _textID like the other arrays. Key words are
	/// wrapped in Unity rich-text colour tags, and one bold tag appears at index 17. The other
	/// arrays hold plain text, and these strings also differ from the plain _text stored in _data.
	/// </summary>
	private string[] _jpn = new string[]
	{
		"「叩けば壊れるかしら？",																			//  0
		"破壊可能オブジェクトに密着して召喚ボタンで<color=#ffbb00>破壊</color>が可能です。",				//  1
		"「蝙蝠たちを踏み台にすれば行けそう……",															//  2
		"召喚ボタンでサーバントバットを<color=#ffbb00>召喚/霧散</color>させる。",							//  3
		"召喚された蝙蝠にはジャンプボタンでジャンプして乗ることができる。",									//  4
		"上方向に方向ボタンをいれながら召喚ボタンを押すと<color=#ffbb00>上方向</color>にも<color=#ffbb00>サーバントバットを召喚</color>できます。",	//  5
		"召喚ボタンを<color=#ffbb00>押し続ける</color>ことで召喚したサーバントバットが光ります。",			//  6
		"その状態になったら召喚ボタンを離すと敵を<color=#ffbb00>一定時間スタンさせる</color>ショットを撃つことができます。",				//  7
		"「行きなさい蝙蝠たち",
		"「ザシャお願い",
		"切り替えボタンで特殊技を選択できます。特殊技ボタンを押すと<color=#ffbb00>ブラッドポイント</color>を消費して特殊技が使用できます。",
		"ザシャ召喚を使ってみましょう。\n<color=#ffbb00>(ブラッドポイントは特殊技に応じて減少します)</color>",
		"「日傘を使えば届きそう",
		"ジャンプボタンを押しっぱなしでジャンプ中に<color=#ffbb00>日傘</color>を開いて<color=#ffbb00>落下速度を落とす</color>ことができます。",
		"ジャンプボタンを途中で離すと普通に落下します。",
		"「背後からガブッと",
		"<color=#ffbb00>血の通った敵の背後</color>に近づき方向ボタンを<color=#ffbb00>下</color>に入れながら召喚ボタンを押すと<color=#ffbb00>吸血</color>を行います。",
		"吸血された敵は<color=#ffbb00>一定時間スタン</color>しリリノアの<color=#ffbb00>ブラッドポイント</color>が<color=#ffbb00><b>1</b>回復</color>します。",
		"<color=#ffbb00>(リリノアは少食なので1ステージに一回しか吸血できません)</color>",
		"「！？",
		"切り替えボタンで特殊技の<color=#ffbb00>霧化</color>を選択して特殊技ボタンを押します。",
		"<color=#ffbb00>2秒間</color>その場で霧となり<color=#ffbb00>無敵状態</color>になります。",
		"「疲れるけど、仕方ない",
		"切り替えボタンで特殊技の<color=#ffbb00>蝙蝠変身</color>を選択して特殊技ボタンを押します。",
		"<color=#ffbb00>5秒間</color>蝙蝠に変身して自由に<color=#ffbb00>飛ぶ</color>ことができます。",
		"「扉が閉まってる……",
		"開いた扉に入ると<color=#ffbb00>ステージクリア</color>になります。",
		"「あのオーブが怪しい",
		"<color=#ffbb00>オーブ</color>に触れると扉が開きます。",
		"「ここも壊せそうね",
		"<color=#ffbb00>上方向</color>に方向ボタンをいれながら召喚ボタンを押すと<color=#ffbb00>上のオブジェクト</color>も<color=#ffbb00>破壊</color>できます。",
	};

	/// <summary>
	/// Language id 2. This array has no index comments, so a string's position in the list is its
	/// _textID: entry 0 pairs with _eng[0], and so on. Inserting a line anywhere but the end shifts
	/// every later text in this language only.
	/// </summary>
	private string[] _chi1 = new string[]
	{
		"“敲打的话会坏掉的吧？”",
		"有相邻的可破坏物体时按召唤键可以对其进行破坏。",
		"“把蝙蝠当成台阶的话貌似可以。”",
		"使用召唤按钮召唤/驱散侍从蝙蝠。",
		"被召唤出来的蝙蝠可以使用跳跃按钮跳上去。",
		"按着上方向的的方向按键点击召唤按键也可以在上方向召唤侍从蝙蝠。",
		"持续按召唤按键可以让召唤出来的侍从蝙蝠发光。",
		"成为该状态的话放开召唤键可以定身敌人一段时间，并且可以射击敌人。",
		"“去吧蝙蝠们！”",
		"“扎沙，拜托了！”",
		"可以使用切换按键选择特殊技。 点击特殊技按键消费血液点就可以使用特殊技了。",
		"试着使用召唤扎沙把。 (血液点会根据特殊技减少。)",
		"“使用遮阳伞好像可以够到。”",
		"长按跳跃按键可以在跳跃过程中撑开遮阳伞。 可以降低下落速度。",
		"中途放开跳跃按键下降速度会恢复正常。",
		"“背后突然砰地一声”",
		"接近有血敌人后方按下方向键和召唤按键可以进行吸血。",
		"被吸血的敌人会在一定时间被定身， 且莉莉诺阿的血液点会恢复1点。",
		" (莉莉诺阿食量比较小所以一次关卡只能吸血一次。) ",
		"“！？”",
		"使用切换按键选择特殊技的雾化，按下特殊技。",
		" 2秒内场内会产生雾气成为无敌状态。",
		"“虽然有点累，但是没办法呢。”",
		"使用切换按键选择特殊技的蝙蝠变身，按下特殊技。",
		"5秒内可以变身蝙蝠自由飞行。",
		"“门关起来的……”",
		"进入打开的门就可以通关。",
		"“那个宝珠很奇怪。”",
		"触摸宝珠门就会打开。",
		"“这里好像也能破坏呢。”",
		"按着上方向的方向按键点击召唤按键也可以破坏上方的物体。",
	};

	/// <summary>
	/// Language id 3, holding the same 31 positions as _chi1 in traditional characters. GetData
	/// indexes it directly with _textID, which is at most 30 in _data.
	/// </summary>
	private string[] _chi2 = new string[]
	{
		"“敲打的話會壞掉的吧？”",
		"有相鄰的可破壞物體時按召喚鍵可以對其進行破壞。",
		"“把蝙蝠當成臺階的話貌似可以。”",
		"使用召喚按鈕召喚/驅散侍從蝙蝠。",
		"被召喚出來的蝙蝠可以使用跳躍按鈕跳上去。",
		"按著上方向的的方向按鍵點擊召喚按鍵也可以在上方向召喚侍從蝙蝠。",
		"持續按召喚按鍵可以讓召喚出來的侍從蝙蝠發光。",
		"成為該狀態的話放開召喚鍵可以定身敵人壹段時間，並且可以射擊敵人。",
		"“去吧蝙蝠們！”",
		"“紮沙，拜托了！”",
		"可以使用切換按鍵選擇特殊技。 點擊特殊技按鍵消費血液點就可以使用特殊技了。",
		" 試著使用召喚紮沙把。 (血液點會根據特殊技減少。)",
		"“使用遮陽傘好像可以夠到。”",
		"長按跳躍按鍵可以在跳躍過程中撐開遮陽傘。",
		"可以降低下落速度。 中途放開跳躍按鍵下降速度會恢復正常。",
		"“背後突然砰地壹聲”",
		"接近有血敵人後方按下方向鍵和召喚按鍵可以進行吸血。",
		"被吸血的敵人會在壹定時間被定身， 且莉莉諾阿的血液點會恢復1點。",
		"(莉莉諾阿食量比較小所以壹次關卡只能吸血壹次。) ",
		"“！？”",
		"使用切換按鍵選擇特殊技的霧化，按下特殊技。",
		"2秒內場內會產生霧氣成為無敵狀態。",
		"“雖然有點累，但是沒辦法呢。”",
		"使用切換按鍵選擇特殊技的蝙蝠變身，按下特殊技。",
		"5秒內可以變身蝙蝠自由飛行。",
		"“門關起來的……”",
		"進入打開的門就可以通關。",
		"“那個寶珠很奇怪。”",
		"觸摸寶珠門就會打開。",
		"“這裏好像也能破壞呢。”",
		"按著上方向的方向按鍵點擊召喚按鍵也可以破壞上方的物體。",
	};

	/// <summary>
	/// Language id 4, again indexed by _textID from 0 to 30. A new table line needs its string
	/// appended at the same index here.
	/// </summary>
	private string[] _kor = new string[]
	{
		"「공격하면 부서지려나?」",
		"파괴가능 오브젝트에 접근하여 소환 버튼을 누르면 파괴할 수 있습니다.",
		"「박쥐를 발판으로 삼으면 갈 수 있겠어」",
		"소환 버튼으로 서번트 박쥐를 소환/해제합니다. ",
		"소환된 박쥐는 점프 버튼으로 올라탈 수 있습니다.",
		"위쪽 방향키 버튼을 입력하면서 소환 버튼을 누르면,위쪽에 서번트 박쥐를 소환할 수 있습니다.",
		"소환 버튼을 누르고 있으면 소환한 서번트 박쥐가 빛나기 시작합니다.",
		"이 상태에서 소환 버튼을 떼면,적을 일정시간 경직시키는 샷을 발사할 수 있습니다.",
		"「가렴, 박쥐들아」",
		" 「자샤, 부탁해」",
		"변경 버튼으로 특수기를 선택할 수 있습니다.특수기 버튼을 누르면 블러드 포인트를 소비하여 특수기를 사용할 수 있습니다.",
		"자샤 소환을 사용해봅시다.\n(블러드 포인트는 특수기마다 소비 포인트가 다릅니다)",
		" 「우산을 쓰면 갈 수 있을 것 같아」",
		"점프 버튼을 누르고 있으면 점프 중 우산을 펼쳐,낙하 속도를 느리게 만들 수 있습니다.",
		"점프 버튼을 도중에 떼면, 빠르게 낙하합니다.",
		"「등 뒤에서 와그작」",
		"피가 흐르는 적의 뒤에서 접근해, 방향 버튼의 아래를 누르며 소환 버튼을 누르면흡혈을 시행합니다. 흡혈 당한 적은 일정시간 기절하며,",
		"릴리노아는 블러드 포인트를 1 회복합니다.",
		"(릴리노아는 적게 먹는 편이라 1 스테이지 1번만 흡혈할 수 있습니다)",
		" 「!?」",
		"변경 버튼으로 특수기의 안개 변신을 선택하여,특수기 버튼을 눌러보십시오.",
		"2초간 그 자리에서 안개로 변해 무적상태가 됩니다.",
		" 「피곤하지만, 어쩔 수 없지」",
		"변경 버튼으로 특수기의 박쥐 변신을 선택한 뒤,특수기 버튼을 눌러보십시오.",
		"5초간 박쥐로 변신하여 자유롭게 날아다닐 수 있습니다.",
		"「문이 닫혀있어……」",
		"열린 문으로 들어가면 스테이지 클리어입니다.",
		" 「저 오브가 수상해」",
		"오브에 접촉하면 문이 열립니다.",
		"「여기도 부술 수 있을 것 같아」",
		"위쪽 방향키 버튼을 입력하면서 소환 버튼을 누르면 위쪽 오브젝트도 파괴할 수 있습니다.",
	};

	/// <summary>
	/// Language id 5. Like _eng, it ends with an end marker at index 31 that the table never
	/// references.
	/// </summary>
	private string[] _spanish = new string[]
	{
		"\"Podría destruir esto\".",
		"Presiona el botón Invocar para destruir objetos.",
		"\"Los murciélagos podrían funcionar como peldaños aquí...\"",
		"Presiona el botón Invocar para invocar/dispersar murciélagos.",
		"Puedes saltar sobre los murciélagos invocados.",
		"Mantén la dirección hacia arriba y podrás invocar murciélagos encima de ti.",
		"Sigue presionando el botón de invocación hasta que los murciélagos empiecen a brillar.",
		"Puedes soltar el botón de invocación para disparar un destello impresionante.",
		"\"Yo ordeno a los murciélagos a autodestruirse\"",
		"\"Zasha, te ordeno\"",
		"Presiona el botón Seleccionar para elegir un Movimiento Especial. Puedes usar el movimiento elegido presionando el botón Movimiento Especial.",
		"Ahora intenta usar Invocar a Zasha. (Debes usar Puntos de Sangre para pagar)",
		"\"Tal vez pueda planear con mi paraguas\".",
		"Al mantener presionado el botón Saltar, puedes disminuir la velocidad de caída abriendo el paraguas.",
		"Cuando sueltas el botón, caes a velocidad normal.",
		"\"Un mordisco desde atrás\".",
		"Mientras estás parada detrás de un enemigo con sangre, puedes chupar sangre presionando abajo y el botón Invocar.",
		"Esto aturdirá al enemigo y ganarás 1 Punto de Sangre.",
		"(Debido a su capacidad, Lilinor solo puede alimentarse una vez por nivel)",
		"\"!?\"",
		"Presiona el botón Seleccionar para elegir Movimiento Especial, Forma de niebla y presiona el botón Movimiento Especial.",
		"Te vuelves invulnerable durante 2 s.",
		"\"Esto me agota, pero debo hacerlo\".",
		"Presiona el botón Seleccionar para elegir Movimiento Especial, Forma de murciélago y presiona el botón Movimiento Especial.",
		"Puedes volar como murciélago durante 5 s.",
		"\"La puerta está cerrada\".",
		"Terminas el nivel entrando por la puerta.",
		"\"Ese orbe parece sospechoso\".",
		"Si tocas un orbe, la puerta se abrirá.",
		"\"Esto también podría destruirlo\".",
		"Mantén la dirección hacia arriba y presiona el botón Invocar para destruir objetos encima de ti.",
		"end data"
	};

	/// <summary>
	/// Language id 6, indexed the same way as the other arrays.
	/// </summary>
	private string[] _Deutsch = new string[]
	{
		"„Ich könnte in der Lage sein, das zu zerstören.\"",
		"Drücke auf den Rufen-Button, um Gegenstände zu zerstören.",
		"„Fledermäuse könnten hier als Sprungbretter dienen ...\"",
		"um Fledermäuse zu rufen/verstreuen. ",
		"Du kannst auf die gerufenen Fledermäuse springen.",
		"Halte die obere Richtung und du kannst Fledermäuse direkt über dir rufen.",
		"Drücke so lange auf den Rufen-Button, bis die Fledermäuse zu blinken beginnen.",
		"Du kannst den Rufen-Button loslassen, um einen betäubenden Lichtblitz zu schießen.",
		"„Ich befehle den Fledermäusen, sich selbst zu zerstören.\"",
		"„Sascha, ich befehle dir.\"",
		"Drücke den Auswählen-Button, um einen Spezialmove zu wähle. Du kannst den ausgewählten Move verwenden,indem du den Spezialmove-Button drückst.",
		"Versuche jetzt, „Sascha rufen\" zu verwenden. (Du musst mit Blutpunkten bezahlen.)",
		"„Ich könnte in der Lage sein, mit meinem Regenschirm zu segeln.\"",
		"Durch Halten des Sprung-Buttons kannst du die Fallgeschwindigkeit verringern, indem du den Regenschirm öffnest.",
		"Wenn du den Button loslässt, fällst du mit normaler Geschwindigkeit.",
		"„Ein Biss von hinten.\"",
		"Wenn du hinter einem Feind mit Blut stehst, kannst du Blut saugen, indem du Unter und den Rufen-Button drückst.",
		"Dies wird den Feind betäuben und du erhältst einen Blutpunkt.",
		"(Wegen ihrer Aufnahmefähigkeit kann Lilinor nur einmal pro Etappe trinken.)",
		"„?!\"",
		"Drücke den Auswählen-Button, um den Spezialmove Nebelform zu wählen, und drücke den Spezialmoves-Button.",
		"Du wirst 2 Sekunden lang unverwundbar.",
		"„Das erschöpft mich, aber ich muss es tun.\"",
		"Drücke den Auswählen-Button, um den Spezialmove Fledermausform zu wählen, und drücke den Spezialmoves-Button.",
		"Du kannst 5 Sekunden lang als Fledermaus fliegen.",
		"„Die Tür ist zu.\"",
		"Du beendest die Etappe, indem du durch die Tür gehst.",
		"„Diese Kugel sieht verdächtig aus.\"",
		"Wenn du eine Kugel berührst, öffnet sich die Tür.",
		"„Das hier könnte ich auch zerstören.\"",
		"Halte die obere Richtung und drücke den Rufen-Button, um Gegenstände über dir zu zerstören.",
		"end data"
	};

	/// <summary>
	/// Language id 7, the last explicit language branch in GetData.
	/// </summary>
	private string[] _French = new string[]
	{
		"« Je pourrais être capable de détruire ça. »",
		"Appuyez sur le bouton Invoquer pour détruire des objets.",
		"« Les chauves-souris pourraient faire office de tremplin ici... »",
		"Appuyez sur le bouton Invoquer pour invoquer/disperser les chauves-souris.",
		"Vous pouvez sauter sur les chauves-souris invoquées.",
		"Maintenez la direction supérieure et vous pouvez invoquer des chauves-souris juste au-dessus de vous.",
		"Maintenez le bouton Invoquer enfoncé jusqu'à ce que les chauves-souris commencent à scintiller.",
		"Vous pouvez relâcher le bouton Invoquer pour lancer un éclair étourdissant.",
		"«  J'ordonne aux chauves-souris de s'autodétruire »",
		"« Zasha, je t'en donne l'ordre »",
		"Appuyez sur le bouton Sélectionner pour choisir un coup spécial.Vous pouvez utiliser le coup choisi en appuyant sur le bouton Coup Spécial.",
		"Essayez maintenant d'invoquer Zasha. (Il vous en coûtera un point de sang)",
		"« Je pourrais être capable de glisser avec mon parapluie. »",
		"En maintenant le bouton Sauter enfoncé, vous pouvez diminuer la vitesse de chute en ouvrant le parapluie.",
		"En relâchant le bouton, vous tombez à la vitesse normale.",
		"« Une morsure par derrière. »",
		"Lorsque vous vous trouvez derrière un ennemi avec du sang, vous pouvez boire du sang en appuyant sur dessous et le bouton Invoquer.",
		"Cela étourdira l'ennemi et vous gagnerez un point de sang.",
		"(En raison de sa capacité, Lilinor peut seulement se nourrir une fois par étape)",
		"« ?! »",
		"Tapez sur le bouton Sélectionner pour choisir le coup spécial, la forme de brouillard, et appuyez sur le bouton Coups Spéciaux.",
		"Vous devenez invulnérable pendant deux secondes.",
		"« Cela me fatigue, mais je dois le faire. »",
		"Tapez sur le bouton Sélectionner pour choisir le coup spécial, la forme de chauve-souris, et appuyez sur le bouton Coups Spéciaux.",
		"Vous pouvez voler en tant que chauve-souris pendant cinq secondes.",
		"« La porte est fermée. »",
		"Vous finissez cette étape en passant la porte.",
		"« Ce globe semble suspect. »",
		"Si vous touchez un globe, la porte s'ouvrira.",
		"« Je pourrais aussi détruire ça. »",
		"Maintenez la direction supérieure et appuyez sur le bouton Invoquer pour détruire les objets au-dessus de vous.",
		"end data"
	};

	public override DATA_ST GetData( int z_id, int z_segment )
	{
		// Scan position. After a failed scan it is left on the id-100 entry.
		int		data_cnt	= 0;
		// The language is read once per call from the static GameDirector._language, so a change
		// during the scan has no effect on this call.
		int		lng_id		= GameDirector._language;

		// The only stop condition is an _id of 100 or more, which the last table entry provides.
		for( ; _data[data_cnt]._id < 100; data_cnt++ )
		{
			// The local named time holds the current entry; its _text is set below before it is
			// returned.
			DATA_ST	time = _data[data_cnt];

			// Both id and segment must match, and the first match in table order wins.
			if( time._id == z_id && time._segment == z_segment )
			{
				// -1 marks a silent entry, such as the NON_ACTION and SP_ steps. It gets empty
				// text instead of being used as an array index.
				if( time._textID == -1 )
				{
					time._text = "";
				}
				else
				{
					// Language ids map as follows: 1 Japanese, 2 and 3 the two Chinese arrays, 4
					// Korean, 5 Spanish, 6 German, 7 French.
					if( lng_id == 1 )
					{
						time._text = _jpn[time._textID];
					}
					else
					if( lng_id == 2 )
					{
						time._text = _chi1[time._textID];
					}
					else
					if( lng_id == 3 )
					{
						time._text = _chi2[time._textID];
					}
					else
					if( lng_id == 4 )
					{
						time._text = _kor[time._textID];
					}
					else
					if( lng_id == 5 )
					{
						time._text = _spanish[time._textID];
					}
					else
					if( lng_id == 6 )
					{
						time._text = _Deutsch[time._textID];
					}
					else
					if( lng_id == 7 )
					{
						time._text = _French[time._textID];
					}
					else
					{
					// Language 0 and any other unmatched value land here.
					time._text = _eng[time._textID];
					}
				}

				// The return comes straight from inside the loop, so the line after the loop runs
				// only when no entry matched.
				return time;
			}
		}

		// No match: the id-100 entry is returned exactly as stored, with text "end data" and
		// _textID -1.
		return _data[data_cnt];
	}



	/// <summary>
	/// Carries out the effect of trigger number z_id. Most branches set named player action locks
	/// through PlayerActionLock and set the blood count; others do checkpoint, tile, camera and
	/// director-flag work. Only branches 4 and 10 can return true, and they do so while their
	/// condition is still unmet; once it is met they return false without calling SetEventTrigerID.
	/// Branch 0 also returns early. Every other value, including numbers with no branch, reaches
	/// SetEventTrigerID(z_id) and returns false.
	/// </summary>
	public override bool ActionTrigerActive( int z_id )
	{
		// The player is fetched before any branch runs, so this happens even for z_id 0 and for
		// numbers with no branch. It expects _director._player to carry a Player component.
		Player	player = _director._player.GetComponent<Player>();

		if( z_id == 0 )		///cut in(recive attack)
		{
			// Returns before SetEventTrigerID, so trigger 0 records nothing on the director.
			return false;
		}
		// Triggers 1, 2 and 3 each set a single lock to false. They are carried by table entries
		// id 0 segment 1, id 1 segment 3, and id 2 segment 1.
		if( z_id == 1 )				///cut in
		{
			player.PlayerActionLock( "attack",		false );
		}
		else
		if( z_id == 2 )
		{
			// The sarbant lock is set to false here, and later branches 5, 7, 15 and 20-range
			// checkpoints set it again.
			player.PlayerActionLock( "sarbant",		false );
		}
		else
		if( z_id == 3 )
		{
			// Trigger 3 sets the charge lock to false together with raising the director flag
			// below.
			player.PlayerActionLock( "charge",		false );
			// Raised here and lowered by branch 4 once a shot is active. Trigger 3 therefore has
			// to come before trigger 4, as segments 1 and 2 of id 2 do.
			_director._tutrialEvent00 = true;
		}
		else
		if( z_id == 4 )
		{
			// While _shotActive is false, each call returns true with no side effects. Once it is
			// set, both director flags are cleared and _trigerIgnore is raised before returning
			// false.
			if( _director._shotActive )
			{
				_director._tutrialEvent00 = false;
				_director._shotActive = false;
				// This is the only place in this class that sets _trigerIgnore.
				_trigerIgnore = true;

				// This return also skips SetEventTrigerID, so trigger 4 is never recorded on the
				// director.
				return false;
			}
			else
			{
				// Returning true here skips SetEventTrigerID as well.
				return true;
			}
		}
		else
		if( z_id == 5 )		///tutrial special
		{
			// Trigger 5 calls setBloodCount with 5, sets the special and sp_zasha locks to false,
			// and sets sarbant to true, which reverses the value branch 2 gave it.
			player.setBloodCount( 5 );
			player.PlayerActionLock( "special",		false );
			player.PlayerActionLock( "sp_zasha",	false );
			player.PlayerActionLock( "sarbant",		true );
		}
		else
		if( z_id == 6 )		///umblera
		{
			// Trigger 6 touches only the umblera lock. Branch 8 later sets it back to true.
			player.PlayerActionLock( "umblera",		false );
		}
		else
		if( z_id == 7 )
		{
			// Trigger 7 sets sp_zasha, sarbant and charge to true, and sets only suck to false.
			player.PlayerActionLock( "sp_zasha",	true );
			player.PlayerActionLock( "sarbant",		true );
			player.PlayerActionLock( "suck",		false );
			player.PlayerActionLock( "charge",		true );
		}
		else	///kyuuketu
		if( z_id == 8 )
		{
			// Trigger 8 sets the blood count to 3, sets umblera to true, and sets charge and
			// sarbant back to false.
			player.setBloodCount( 3 );
			player.PlayerActionLock( "umblera",		true );
			player.PlayerActionLock( "charge",		false );
			player.PlayerActionLock( "sarbant",		false );

			// _pauseLock stays raised until branch 10 sees the player hidden. That makes trigger 8
			// a precondition for what branch 10 undoes.
			_director._pauseLock		= true;
		}
		else
		if( z_id == 9 )
		{
			// Trigger 9 leaves sp_mist as the only special lock set to false. Branch 11 later
			// swaps it for sp_bat.
			player.setBloodCount( 3 );
			player.PlayerActionLock( "special",		false );
			player.PlayerActionLock( "sp_zasha",	true );
			player.PlayerActionLock( "sp_bat",		true );
			player.PlayerActionLock( "sp_mist",		false );
		}
		else
		if( z_id == 10 )
		{
			// ProgressBlocON and the submit wait are switched on at every call. They are switched
			// back off within the same call once isHide() reports true; until then the branch
			// returns true each time.
			_director.ProgressBlocON();
			player.SetTutrialWaitInputSubmit( true );

			// The hidden state is the completion test. Inside it, _pauseLock from branch 8 is
			// cleared, attack is set false, and sp_mist is set true again.
			if( player.isHide() )
			{
				_director._pauseLock			= false;
				player.PlayerActionLock( "attack",	false );
				player.PlayerActionLock( "sp_mist",	true );
				player.SetTutrialWaitInputSubmit( false );
				_director.ProgressBlocOFF();

				// Returns false but skips SetEventTrigerID, like the completed case of branch 4.
				return false;
			}

			return true;
		}
		else
		if( z_id == 11 )
		{
			// Trigger 11 sets the blood count to 2, sets sp_bat to false, and sets sp_mist back to
			// true.
			player.setBloodCount( 2 );
			player.PlayerActionLock( "special",		false );
			player.PlayerActionLock( "sp_zasha",	true );
			player.PlayerActionLock( "sp_bat",		false );
			player.PlayerActionLock( "sp_mist",		true );
		}
		else
		if( z_id == 12 )
		{
			// Trigger 12 writes the first soft-block tile from the tile manager into two cells of
			// the player's _softTile tilemap, then sets all nine action locks to false.
			UnityEngine.Tilemaps.Tilemap tmap = player._softTile;

			TileManager	mng		= _director.GetTileManager();

			// The cells are fixed at (-1, 4) and (0, 4). _SoftBlock needs at least one element for
			// index 0.
			tmap.SetTile( new Vector3Int( -1, 4, 0), mng._SoftBlock[ 0 ] );
			tmap.SetTile( new Vector3Int(  0, 4, 0), mng._SoftBlock[ 0 ] );

			///action finish
			player.PlayerActionLock( "attack",		false );
			// After this, every lock name used in this class holds false, whatever earlier
			// triggers set.
			player.PlayerActionLock( "sarbant",		false );
			player.PlayerActionLock( "charge",		false );

			player.PlayerActionLock( "special",		false );
			player.PlayerActionLock( "sp_zasha",	false );
			player.PlayerActionLock( "sp_mist",		false );
			player.PlayerActionLock( "sp_bat",		false );
			player.PlayerActionLock( "umblera",		false );
			player.PlayerActionLock( "suck",		false );
		}
		else
		if( z_id == 13 )
		{
			// Trigger 13 sets only the four special locks to false and leaves the others as they
			// were.
			player.PlayerActionLock( "special",		false );
			player.PlayerActionLock( "sp_zasha",	false );
			player.PlayerActionLock( "sp_bat",		false );
			player.PlayerActionLock( "sp_mist",		false );
		}
		else
		if( z_id == 14 )		//checkpoint
		{
			// Triggers 14 to 19 share one pattern. Each sets a blood count and some locks, then
			// calls EvFlagBackUp and UpdateRestartPos on the parent and ActionLockBackUp on the
			// player.
			player.setBloodCount( 5 );
			player.PlayerActionLock( "attack",		false );
			player.PlayerActionLock( "sarbant",		false );

			// The parent calls come after the lock changes, and ActionLockBackUp comes last, so it
			// sees the values just set.
			_parent.EvFlagBackUp();
			_parent.UpdateRestartPos();
			// Branches 15 to 19 repeat these three calls in the same order.
			player.ActionLockBackUp();
		}
		else
		if( z_id == 15 )
		{
			// Trigger 15 differs from 14 by setting sarbant to true and charge to false.
			player.setBloodCount( 5 );
			player.PlayerActionLock( "attack",		false );
			player.PlayerActionLock( "sarbant",		true );
			player.PlayerActionLock( "charge",		false );

			_parent.EvFlagBackUp();
			_parent.UpdateRestartPos();
			player.ActionLockBackUp();
		}
		else
		if( z_id == 16 )
		{
			// Trigger 16 sets the blood count to 2 and sets sp_zasha to true, while the other
			// locks it names are set to false.
			player.setBloodCount( 2 );
			player.PlayerActionLock( "attack",		false );
			player.PlayerActionLock( "sarbant",		false );
			player.PlayerActionLock( "charge",		false );

			player.PlayerActionLock( "special",		false );
			// sp_zasha is the only lock this branch sets to true.
			player.PlayerActionLock( "sp_zasha",	true );

			_parent.EvFlagBackUp();
			_parent.UpdateRestartPos();
			player.ActionLockBackUp();
		}
		else
		if( z_id == 17 )
		{
			// Trigger 17 matches 16 and additionally sets umblera to false.
			player.setBloodCount( 2 );
			player.PlayerActionLock( "attack",		false );
			player.PlayerActionLock( "sarbant",		false );
			player.PlayerActionLock( "charge",		false );

			player.PlayerActionLock( "special",		false );
			player.PlayerActionLock( "sp_zasha",	true );
			player.PlayerActionLock( "umblera",		false );

			_parent.EvFlagBackUp();
			_parent.UpdateRestartPos();
			player.ActionLockBackUp();
		}
		else
		if( z_id == 18 )
		{
			// Trigger 18 sets the blood count to 3 and sets attack to true and suck to false.
			// Branches 14 to 17 all set attack to false.
			player.setBloodCount( 3 );
			player.PlayerActionLock( "attack",		true );
			player.PlayerActionLock( "sarbant",		false );
			player.PlayerActionLock( "charge",		false );

			player.PlayerActionLock( "special",		false );
			player.PlayerActionLock( "sp_zasha",	true );
			player.PlayerActionLock( "umblera",		false );
			player.PlayerActionLock( "suck",		false );

			_parent.EvFlagBackUp();
			_parent.UpdateRestartPos();
			player.ActionLockBackUp();
		}
		else
		if( z_id == 19 )
		{
			// Trigger 19 sets no value for sp_zasha, so that lock keeps whatever earlier triggers
			// left.
			player.setBloodCount( 2 );
			player.PlayerActionLock( "attack",		false );
			player.PlayerActionLock( "sarbant",		false );
			player.PlayerActionLock( "charge",		false );

			player.PlayerActionLock( "special",		false );
			player.PlayerActionLock( "umblera",		false );
			player.PlayerActionLock( "suck",		false );

			_parent.EvFlagBackUp();
			_parent.UpdateRestartPos();
			player.ActionLockBackUp();
		}
		else
		if( z_id == 20 )
		{
			// Saves the current camera in _cameraStock before moving it, so that branch 21 can
			// return to it.
			_cameraStock = _director._MainCamera.GetComponent<GameCamera>().GetNowCamera();
			// Moves toward a fixed point. The table entries id 4 segments 0 and 4 bracket this
			// pair with triggers 20 and 21.
			_director._MainCamera.GetComponent<GameCamera>().SetAutoCamera( new Vector3( -5.0f, 11.0f, -10.0f ), 0.5f, true );
		}
		else
		if( z_id == 21 )
		{
			// Restores the camera saved by branch 20. If 20 had not run, _cameraStock holds
			// whatever value was stored last.
			_director._MainCamera.GetComponent<GameCamera>().SetAutoCamera( _cameraStock, 0.5f, false );
		}
		else
		if( z_id == 22 )
		{
			// Performs the same save as branch 20, overwriting any earlier stored value.
			_cameraStock = _director._MainCamera.GetComponent<GameCamera>().GetNowCamera();
			_director._MainCamera.GetComponent<GameCamera>().SetAutoCamera( new Vector3( 8.0f, 0.0f, -10.0f ), 0.5f, true );
		}
		else
		if( z_id == 23 )
		{
			// Moves to a second point without saving, so branch 24 still returns to the position
			// saved by 22. Entries id 10 segments 0, 3 and 6 run triggers 22, 23 and 24 in that
			// order.
			_director._MainCamera.GetComponent<GameCamera>().SetAutoCamera( new Vector3( 8.0f, 6.0f, -10.0f ), 0.5f, true );
		}
		else
		if( z_id == 24 )
		{
			// Restores the position saved by branch 22, skipping the point set by 23.
			_director._MainCamera.GetComponent<GameCamera>().SetAutoCamera( _cameraStock, 0.5f, false );
		}
		else
		if( z_id == 25 )
		{
			// Trigger 25, from entry id 7 segment 0, only raises _tutrialTriger00 on the director.
			_director._tutrialTriger00 = true;
		}


		// Reached by every z_id except 0 and the early returns of branches 4 and 10, including
		// numbers with no branch.
		_director.SetEventTrigerID( z_id );

		// Branches 4 and 10 supply the only true results, so this tail can only report false.
		return false;	///please return false
	}

}
