/*
 * Keeps one persistent singleton that tracks 20 achievements as bit flags, plus progress counters,
 * in a single int array. The array is copied from the game's save block once that block has
 * loaded, and is written back only through AchivementToSaveDateUpDate, which AllOn and AllOff also
 * call. Gameplay code calls the trigger and counter methods to set a flag, stamp the local date
 * and time, and queue the id. Update does nothing until the save data has been copied in. It then
 * runs a small state machine that takes one queued id at a time, shows its title in the current
 * language for about two seconds, and hides the panel. Display code uses the title, comment,
 * unlock-date and percentage getters.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;

/*====================================================================================
	実績管理クラス
===================================================================================*/
public class AchievementManager : SingletonMonoBehaviour<AchievementManager>
{
	/// <summary>
	/// Parent notice panel. Awake, Start and display step 3 hide it, and display step 1 shows it.
	/// </summary>
	public GameObject				_plate;		// 実績通知盤
	/// <summary>
	/// One view per language index 0–7, each with a TextMeshProUGUI on its first child. DisplayWork
	/// indexes this array by language, so it needs at least eight entries.
	/// </summary>
	public GameObject[]				_views;		// アチーブゲット表示

	// Achievement ids, the index of the text tables below.
	public enum TYPE { BOSS_MINOTAULUS_TRIGER = 4, }
	public static class TRIGER_0 { public const int ST1_BOOS = 2; }
	public enum WATCH_MODE { ACHIVE_TRIGER_FALL_M_BOSS = 3, }
	/// <summary>
	/// Values 5, 15, 16 and 17 line up with the bite entry and the three special-move entries of
	/// the text tables below.
	/// </summary>
	public enum WATCH_TRIGER { KILL_BITE = 5, BAT_WARP = 12, USE_BAT = 15, USE_MIST = 16, USE_WUPLU = 17, }
	/// <summary>
	/// One localized text entry. Lookups index the table arrays directly by achievement id and
	/// never read _id, so array position is what counts.
	/// </summary>
	public struct ACHV_TXT_ST
	{
		public int		_id;
		public string	_title;
		public string	_comments;
	}
	/// <summary>
	/// English texts, for language index 0. GetTitle and GetComment also fall back to this table
	/// for any index outside 0–7. Every table must keep 20 entries in id order, because the id is
	/// used directly as the array index.
	/// </summary>
	ACHV_TXT_ST[]	_eng = new ACHV_TXT_ST[]{	new ACHV_TXT_ST() { _id = 0, _title = "Acquired a new Haven."
												, _comments = "Game Cleared"}			//   0
											, new ACHV_TXT_ST() { _id = 1, _title = "Medusa destroyed"
												, _comments = "Medusa must be destroyed."}			//   1
											, new ACHV_TXT_ST() { _id = 2, _title = "Hydra destroyed"
												, _comments = "Hydra must be destroyed."}			//   2
											, new ACHV_TXT_ST() { _id = 3, _title = "Harpy destroyed"
												, _comments = "Harpy must be destroyed."}			//   3
											, new ACHV_TXT_ST() { _id = 4, _title = "Minotaur destroyed"
												, _comments = "Minotaur must be destroyed."}			//   4
											, new ACHV_TXT_ST() { _id = 5, _title = "Take a bite"
												, _comments = "Succeed in feeding blood."}			//   5
											, new ACHV_TXT_ST() { _id = 6, _title = "Sightseeing flight"
												, _comments = "Stay airborne for more than 15 seconds."}			//   6
											, new ACHV_TXT_ST() { _id = 7, _title = "I needed not exercise my full strength."
												, _comments = "Beat the game without using Special Move on Normal difficulty."}			//   7
											, new ACHV_TXT_ST() { _id = 8, _title = "Retainer's duty"
												, _comments = "Use bats as shield for 100th times."}			//   8
											, new ACHV_TXT_ST() { _id = 9, _title = "Britzkrieg"
												, _comments = "Beat the game within 30 minutes without continue on Normal difficulty."}			//   9
											, new ACHV_TXT_ST() { _id = 10, _title = "Relentless Pursuit"
												, _comments = "Continue 30 times"}			//   10
											, new ACHV_TXT_ST() { _id = 11, _title = "Unflinching Persistence"
												, _comments = "Continue 50 times"}			//   11
											, new ACHV_TXT_ST() { _id = 12, _title = "Ready for the real thing."
												, _comments = "Finish tutorials"}			//   12
											, new ACHV_TXT_ST() { _id = 13, _title = "No continue"
												, _comments = "Beat the game without continue on Normal difficulty."}			//   13
											, new ACHV_TXT_ST() { _id = 14, _title = "Flavorful blood?"
												, _comments = "Feed from the lizardman, giant beetle, giant spider, Cyclops, thieves, wolves."}			//   14
											, new ACHV_TXT_ST() { _id = 15, _title = "Flatter in the night"
												, _comments = "Use Special Move “Form of Bat”"}			//   15
											, new ACHV_TXT_ST() { _id = 16, _title = "Invulnerable but intangible"
												, _comments = "Use Special Move “Form of Mist”"}			//   16
											, new ACHV_TXT_ST() { _id = 17, _title = "Please Zasha"
												, _comments = "Use Special Move “Summon Zasha”"}			//   17
											, new ACHV_TXT_ST() { _id = 18, _title = "Zasha, my favorite"
												, _comments = "Defeat 6 or more enemies using “Summon Zasha”"}			//   18
											, new ACHV_TXT_ST() { _id = 19, _title = "Bronze Golem destroyed"
												, _comments = "Bronze Golem must be destroyed."}			//   19
	};







	/// <summary>
	/// Japanese texts, language index 1, in the same id order.
	/// </summary>
	ACHV_TXT_ST[]	_jpn = new ACHV_TXT_ST[]{	new ACHV_TXT_ST() { _id = 0, _title = "新しい住処ゲット"
												, _comments = "ゲームをクリアする。"}			//   0
											, new ACHV_TXT_ST() { _id = 1, _title = "メデューサ撃破"
												, _comments = "メデューサを倒す。"}			//   1
											, new ACHV_TXT_ST() { _id = 2, _title = "ヒドラ撃破"
												, _comments = "ヒドラを倒す。"}			//   2
											, new ACHV_TXT_ST() { _id = 3, _title = "ハーピー撃破"
												, _comments = "ハーピーを倒す。"}			//   3
											, new ACHV_TXT_ST() { _id = 4, _title = "ミノタウロス撃破"
												, _comments = "ミノタウロスを倒す。"}			//   4
											, new ACHV_TXT_ST() { _id = 5, _title = "ガプッと"
												, _comments = "吸血を成功させる。"}			//   5
											, new ACHV_TXT_ST() { _id = 6, _title = "遊覧飛行"
												, _comments = "日傘での滞空を15秒持続させる。"}			//   6
											, new ACHV_TXT_ST() { _id = 7, _title = "本気を出すまでもない"
												, _comments = "難易度ノーマルで、特殊技を一切使わずにゲームをクリアする。"}			//   7
											, new ACHV_TXT_ST() { _id = 8, _title = "下僕の定め"
												, _comments = "コウモリを100回盾にする。"}			//   8
											, new ACHV_TXT_ST() { _id = 9, _title = "電光石火"
												, _comments = "難易度ノーマルで、一度もコンティニューせずに 30分内にゲームをクリアする。"}			//   9
											, new ACHV_TXT_ST() { _id = 10, _title = "七転び八起き"
												, _comments = "コンティニューを30回する。"}			//   10
											, new ACHV_TXT_ST() { _id = 11, _title = "絶対諦めない"
												, _comments = "コンティニューを50回する。"}			//   11
											, new ACHV_TXT_ST() { _id = 12, _title = "準備OK"
												, _comments = "チュートリアルをすべて終わらせる。"}			//   12
											, new ACHV_TXT_ST() { _id = 13, _title = "ノーコンティニュー"
												, _comments = "難易度ノーマルで、一度もコンティニューせずにゲームをクリアする。"}			//   13
											, new ACHV_TXT_ST() { _id = 14, _title = "テイスティー？"
												, _comments = "リザードマン、ジャイアントビートル、ジャイアントスパイダー、サイクロプス、 シーフ、ウルフの六種全てに吸血する。"}			//   14
											, new ACHV_TXT_ST() { _id = 15, _title = "夜に羽ばたく"
												, _comments = "特殊技の蝙蝠化を使用した。"}			//   15
											, new ACHV_TXT_ST() { _id = 16, _title = "無敵だけど無害"
												, _comments = "特殊技の霧化を使用した。"}			//   16
											, new ACHV_TXT_ST() { _id = 17, _title = "ザシャお願い"
												, _comments = "特殊技のザシャ召喚を使用した。"}			//   17
											, new ACHV_TXT_ST() { _id = 18, _title = "ザシャ素敵"
												, _comments = "6体以上の敵をまとめて倒す。"}			//   18
											, new ACHV_TXT_ST() { _id = 19, _title = "ブロンズゴーレム撃破"
												, _comments = "ブロンズゴーレムを倒す。"}			//   19
	};



	/// <summary>
	/// Simplified Chinese texts, language index 2.
	/// </summary>
	ACHV_TXT_ST[]	_chs = new ACHV_TXT_ST[]{	new ACHV_TXT_ST() { _id = 0, _title = "新住所获得"
												, _comments = "游戏通关"}			//   0
											, new ACHV_TXT_ST() { _id = 1, _title = "击败美杜莎"
												, _comments = "打倒美杜莎"}			//   1
											, new ACHV_TXT_ST() { _id = 2, _title = "击败希多拉"
												, _comments = "打倒希多拉"}			//   2
											, new ACHV_TXT_ST() { _id = 3, _title = "击败哈皮"
												, _comments = "打倒哈皮"}			//   3
											, new ACHV_TXT_ST() { _id = 4, _title = "击败牛头人"
												, _comments = "打倒牛头人"}			//   4
											, new ACHV_TXT_ST() { _id = 5, _title = "砰地一声"
												, _comments = "成功发动吸血。"}			//   5
											, new ACHV_TXT_ST() { _id = 6, _title = "观光飞行"
												, _comments = "让遮阳伞持续滞空15秒。"}			//   6
											, new ACHV_TXT_ST() { _id = 7, _title = "还用不着我使出全力。"
												, _comments = "在正常难度中不使用特殊移动取得胜利。"}			//   7
											, new ACHV_TXT_ST() { _id = 8, _title = "仆人的宿命"
												, _comments = "将蝙蝠做100次盾。"}			//   8
											, new ACHV_TXT_ST() { _id = 9, _title = "电光火石"
												, _comments = "不使用继续的情况下，30 分钟内在正常难度中取得胜利。"}			//   9
											, new ACHV_TXT_ST() { _id = 10, _title = "百折不挠"
												, _comments = "继续30次"}			//   10
											, new ACHV_TXT_ST() { _id = 11, _title = "绝对不会放弃"
												, _comments = "继续50次"}			//   11
											, new ACHV_TXT_ST() { _id = 12, _title = "准备OK"
												, _comments = "通关新手教程"}			//   12
											, new ACHV_TXT_ST() { _id = 13, _title = "不再继续"
												, _comments = "不使用继续的情况下，在正常难度中取得胜利。"}			//   13
											, new ACHV_TXT_ST() { _id = 14, _title = "命运？"
												, _comments = "对蜥蜴人，巨型甲虫，巨型蜘蛛, 环孢杆菌，盗贼，狼六种敌人使出吸血。"}			//   14
											, new ACHV_TXT_ST() { _id = 15, _title = "朝着夜色展翅"
												, _comments = "使用了特殊技蝙蝠化。"}			//   15
											, new ACHV_TXT_ST() { _id = 16, _title = "虽然无敌但也无害"
												, _comments = "使用了特殊技雾化。"}			//   16
											, new ACHV_TXT_ST() { _id = 17, _title = "扎沙，拜托了"
												, _comments = "使用了特殊技召唤扎沙。"}			//   17
											, new ACHV_TXT_ST() { _id = 18, _title = "扎沙，太棒了。"
												, _comments = "使用召唤扎沙集中击败6个以上的敌人。"}			//   18
											, new ACHV_TXT_ST() { _id = 19, _title = "击败青铜巨人"
												, _comments = "打倒青铜巨人"}			//   19
	};




	/// <summary>
	/// Traditional Chinese texts, language index 3.
	/// </summary>
	ACHV_TXT_ST[]	_cht = new ACHV_TXT_ST[]{	new ACHV_TXT_ST() { _id = 0, _title = "新住所獲得"
												, _comments = "遊戲通關"}			//   0
											, new ACHV_TXT_ST() { _id = 1, _title = "擊敗美杜莎"
												, _comments = "打倒美杜莎"}			//   1
											, new ACHV_TXT_ST() { _id = 2, _title = "擊敗希多拉"
												, _comments = "打倒希多拉"}			//   2
											, new ACHV_TXT_ST() { _id = 3, _title = "擊敗哈皮"
												, _comments = "打倒哈皮"}			//   3
											, new ACHV_TXT_ST() { _id = 4, _title = "擊敗牛頭人"
												, _comments = "打倒牛頭人"}			//   4
											, new ACHV_TXT_ST() { _id = 5, _title = "砰地壹聲"
												, _comments = "成功發動吸血。"}			//   5
											, new ACHV_TXT_ST() { _id = 6, _title = "觀光飛行"
												, _comments = "讓遮陽傘持續滯空15秒。"}			//   6
											, new ACHV_TXT_ST() { _id = 7, _title = "還用不著我使出全力。"
												, _comments = "在不使用任何特殊技能的情況下，以普通難度等級擊敗遊戲。"}			//   7
											, new ACHV_TXT_ST() { _id = 8, _title = "仆人的宿命"
												, _comments = "將蝙蝠做100次盾。"}			//   8
											, new ACHV_TXT_ST() { _id = 9, _title = "電光火石"
												, _comments = "在 30 分鐘內以普通難度等級通過擊敗遊戲而不繼續。"}			//   9
											, new ACHV_TXT_ST() { _id = 10, _title = "百折不撓"
												, _comments = "繼續30次"}			//   10
											, new ACHV_TXT_ST() { _id = 11, _title = "絕對不會放棄"
												, _comments = "繼續50次"}			//   11
											, new ACHV_TXT_ST() { _id = 12, _title = "準備OK"
												, _comments = "通關新手教程"}			//   12
											, new ACHV_TXT_ST() { _id = 13, _title = "不再繼續"
												, _comments = "要在普通難度等級中擊敗遊戲而無需繼續進行。"}			//   13
											, new ACHV_TXT_ST() { _id = 14, _title = "命運？"
												, _comments = "對蜥蜴人，巨型甲蟲，巨型蜘蛛，環孢桿菌，盜賊，狼六種敵人使出吸血。"}			//   14
											, new ACHV_TXT_ST() { _id = 15, _title = "朝著夜色展翅"
												, _comments = "使用了特殊技蝙蝠化。"}			//   15
											, new ACHV_TXT_ST() { _id = 16, _title = "雖然無敵但也無害"
												, _comments = "使用了特殊技霧化。"}			//   16
											, new ACHV_TXT_ST() { _id = 17, _title = "紮沙，拜托了"
												, _comments = "使用了特殊技召喚紮沙。"}			//   17
											, new ACHV_TXT_ST() { _id = 18, _title = "紮沙，太棒了。"
												, _comments = "使用召喚紮沙集中擊敗6個以上的敵人。"}			//   18
											, new ACHV_TXT_ST() { _id = 19, _title = "擊敗青銅巨人"
												, _comments = "打倒青銅巨人"}			//   19
	};



	/// <summary>
	/// Korean texts, language index 4.
	/// </summary>
	ACHV_TXT_ST[]	_kor = new ACHV_TXT_ST[]{	new ACHV_TXT_ST() { _id = 0, _title = "새로운 거처 입수"
												, _comments = "게임을 클리어한다."}			//   0
											, new ACHV_TXT_ST() { _id = 1, _title = "메두사 격파"
												, _comments = "메두사를 쓰러트린다."}			//   1
											, new ACHV_TXT_ST() { _id = 2, _title = "히드라 격파"
												, _comments = "히드라를 쓰러트린다."}			//   2
											, new ACHV_TXT_ST() { _id = 3, _title = "하피 격파"
												, _comments = "하피를 쓰러트린다"}			//   3
											, new ACHV_TXT_ST() { _id = 4, _title = "미노타우로스 격파"
												, _comments = "미노타우로스를 격파한다."}			//   4
											, new ACHV_TXT_ST() { _id = 5, _title = "와그작"
												, _comments = "흡혈을 성공시킨다."}			//   5
											, new ACHV_TXT_ST() { _id = 6, _title = "유람비행"
												, _comments = "양산을 이용한 체공을 15초 지속한다."}			//   6
											, new ACHV_TXT_ST() { _id = 7, _title = "실력을 보여줄 필요도 없어"
												, _comments = "보통 난이도에서 스페셜 무브를 사용하지 않고 게임을 이기세요."}			//   7
											, new ACHV_TXT_ST() { _id = 8, _title = "사역마의 의무"
												, _comments = "박쥐를 100번 방패로 삼는다."}			//   8
											, new ACHV_TXT_ST() { _id = 9, _title = "전광석화"
												, _comments = "보통 난이도에서 '이어서 하기' 없이 30분내로 게임을 이기세요."}			//   9
											, new ACHV_TXT_ST() { _id = 10, _title = "칠전팔기"
												, _comments = "30번 컨티뉴 한다."}			//   10
											, new ACHV_TXT_ST() { _id = 11, _title = "절대 포기하지 않아"
												, _comments = "50번 컨티뉴 한다."}			//   11
											, new ACHV_TXT_ST() { _id = 12, _title = "준비완료"
												, _comments = "튜토리얼을 클리어한다."}			//   12
											, new ACHV_TXT_ST() { _id = 13, _title = "노 컨티뉴"
												, _comments = "보통 난이도에서 '이어서 하기'없이 게임을 이기세요."}			//   13
											, new ACHV_TXT_ST() { _id = 14, _title = "맛있어?"
												, _comments = "리저드 맨, 자이언트 비틀, 자이언트 스파이더, 키클롭스, 시프, 울프의 6종 모두를 흡혈한다."}			//   14
											, new ACHV_TXT_ST() { _id = 15, _title = "밤하늘을 날다"
												, _comments = "특수기 “박쥐 변신”을 사용한다."}			//   15
											, new ACHV_TXT_ST() { _id = 16, _title = "무적이지만 무해"
												, _comments = "특수기 “안개 변신”을 사용한다."}			//   16
											, new ACHV_TXT_ST() { _id = 17, _title = "자샤, 부탁해"
												, _comments = "특수기 “자샤 소환”을 사용한다."}			//   17
											, new ACHV_TXT_ST() { _id = 18, _title = "자샤, 바로 그거야"
												, _comments = "자샤 소환을 사용하여 6마리 이상의 적을 한 번에 격파한다."}			//   18
											, new ACHV_TXT_ST() { _id = 19, _title = "브론즈 골렘 격파"
												, _comments = "브론즈 골렘를 쓰러트린다."}			//   19
	};



	/// <summary>
	/// Spanish texts, language index 5.
	/// </summary>
	ACHV_TXT_ST[]	_spn = new ACHV_TXT_ST[]{	new ACHV_TXT_ST() { _id = 0, _title = "Posesión de un nuevo refugio."
												, _comments = "Juego desbloqueado"}			//   0
											, new ACHV_TXT_ST() { _id = 1, _title = "Medusa destruida"
												, _comments = "Medusa debe ser destruida."}			//   1
											, new ACHV_TXT_ST() { _id = 2, _title = "Hidra destruida"
												, _comments = "Hidra debe ser destruida."}			//   2
											, new ACHV_TXT_ST() { _id = 3, _title = "Arpía destruida"
												, _comments = "Arpía debe ser destruida."}			//   3
											, new ACHV_TXT_ST() { _id = 4, _title = "Minotauro destruido"
												, _comments = "Minotauro debe ser destruido."}			//   4
											, new ACHV_TXT_ST() { _id = 5, _title = "Toma un mordisco"
												, _comments = "Alimentación con sangre exitosa."}			//   5
											, new ACHV_TXT_ST() { _id = 6, _title = "Vuelo de paseo"
												, _comments = "Mantente en el aire por más de 15 segundos."}			//   6
											, new ACHV_TXT_ST() { _id = 7, _title = "No necesitaba ejercitar toda mi fuerza."
												, _comments = "Vence el juego sin usar el Movimiento Especial en dificultad Normal."}			//   7
											, new ACHV_TXT_ST() { _id = 8, _title = "Tarea del guardián"
												, _comments = "Usa los murciélagos como escudo por centésima vez."}			//   8
											, new ACHV_TXT_ST() { _id = 9, _title = "Blitzkrieg"
												, _comments = "Vence el juego dentro de 30 minutos sin continuar en dificultad Normal."}			//   9
											, new ACHV_TXT_ST() { _id = 10, _title = "Búsqueda incesante"
												, _comments = "Continuar 30 veces"}			//   10
											, new ACHV_TXT_ST() { _id = 11, _title = "Persistencia inquebrantable"
												, _comments = "Continuar 50 veces"}			//   11
											, new ACHV_TXT_ST() { _id = 12, _title = "Listo para lo auténtico."
												, _comments = "Terminar tutoriales"}			//   12
											, new ACHV_TXT_ST() { _id = 13, _title = "No continuar"
												, _comments = "Vence el juego sin continuar en dificultad Normal."}			//   13
											, new ACHV_TXT_ST() { _id = 14, _title = "¿Sangre sabrosa?"
												, _comments = "Aliméntate del hombre lagarto, escarabajo gigante, araña gigante, cíclope, ladrones, lobos."}			//   14
											, new ACHV_TXT_ST() { _id = 15, _title = "Favorecedor en la noche"
												, _comments = "Utiliza el Movimiento Especial \"Forma de murciélago\""}			//   15
											, new ACHV_TXT_ST() { _id = 16, _title = "Invulnerable pero intocable"
												, _comments = "Utiliza el Movimiento Especial \"Forma de niebla\""}			//   16
											, new ACHV_TXT_ST() { _id = 17, _title = "Complace a Zasha"
												, _comments = "Utiliza el Movimiento Especial \"Invocar a Zasha\""}			//   17
											, new ACHV_TXT_ST() { _id = 18, _title = "Zasha, mi favorito"
												, _comments = "Derrota a 6 o más enemigos con \"Invocar a Zasha\""}			//   18
											, new ACHV_TXT_ST() { _id = 19, _title = "Golem de bronce destruida"
												, _comments = "Golem de bronce debe ser destruida."}			//   19
	};



	/// <summary>
	/// German texts, language index 6.
	/// </summary>
	ACHV_TXT_ST[]	_Deutsch = new ACHV_TXT_ST[]{	new ACHV_TXT_ST() { _id = 0, _title = "Einen neuen Zufluchtsort eingenommen."
												, _comments = "Spiel durchgespielt"}			//   0
											, new ACHV_TXT_ST() { _id = 1, _title = "Medusa zerstört"
												, _comments = "Medusa muss zerstört werden."}			//   1
											, new ACHV_TXT_ST() { _id = 2, _title = "Hydra zerstört"
												, _comments = "Hydra muss zerstört werden."}			//   2
											, new ACHV_TXT_ST() { _id = 3, _title = "Harpyie zerstört"
												, _comments = "Harpyie muss zerstört werden."}			//   3
											, new ACHV_TXT_ST() { _id = 4, _title = "Minotaur zerstört"
												, _comments = "Minotaur muss zerstört werden."}			//   4
											, new ACHV_TXT_ST() { _id = 5, _title = "Nimm einen Bissen"
												, _comments = "Trinke erfolgreich Blut"}			//   5
											, new ACHV_TXT_ST() { _id = 6, _title = "Besichtigungsflug"
												, _comments = "Bleibe mehr als 15 Sekunden in der Luft"}			//   6
											, new ACHV_TXT_ST() { _id = 7, _title = "Ich musste nicht meine ganze Kraft ausüben."
												, _comments = "Spiele das Spiel auf normaler Schwierigkeit durch, ohne die Spezialattacke einzusetzen."}			//   7
											, new ACHV_TXT_ST() { _id = 8, _title = "Vasallenpflicht"
												, _comments = "Verwende 100 Mal Fledermäuse als Schild."}			//   8
											, new ACHV_TXT_ST() { _id = 9, _title = "Blitzkrieg"
												, _comments = "Spiele das Spiel innerhalb von 30 Minuten auf normaler Schwierigkeit durch, ohne ein Continue zu nutzen."}			//   9
											, new ACHV_TXT_ST() { _id = 10, _title = "Unnachgiebige Verfolgungsjagd"
												, _comments = "Mache 30 Mal weiter"}			//   10
											, new ACHV_TXT_ST() { _id = 11, _title = "Unverzagte Beharrlichkeit"
												, _comments = "Mache 50 Mal weiter"}			//   11
											, new ACHV_TXT_ST() { _id = 12, _title = "Bereit für das echte Leben"
												, _comments = "Schließe die Tutorials ab"}			//   12
											, new ACHV_TXT_ST() { _id = 13, _title = "Kein Weitermachen"
												, _comments = "Spiele das Spiel auf normaler Schwierigkeit durch, ohne ein Continue zu nutzen."}			//   13
											, new ACHV_TXT_ST() { _id = 14, _title = "Aromareiches Blut?"
												, _comments = "Trinke Blut vom Eidechsenmann, vom Riesenkäfer, von Riesenspinne, von Zyklopen, Dieben und Wölfen."}			//   14
											, new ACHV_TXT_ST() { _id = 15, _title = "Flattere in der Nacht"
												, _comments = "Verwende den Spezialmove „Fledermaus-Form\""}			//   15
											, new ACHV_TXT_ST() { _id = 16, _title = "Unverwundbar, aber nicht greifbar"
												, _comments = "Verwende den Spezialmove „Nebelform\""}			//   16
											, new ACHV_TXT_ST() { _id = 17, _title = "Bitte Sascha"
												, _comments = "Verwende den Spezialmove „Sascha rufen\""}			//   17
											, new ACHV_TXT_ST() { _id = 18, _title = "Sascha, mein Liebling"
												, _comments = "Schlage 6 oder mehr Feinde mit Hilfe von „Sascha rufen\""}			//   18
											, new ACHV_TXT_ST() { _id = 19, _title = "Bronze Golem zerstört"
												, _comments = "Bronze Golem muss zerstört werden."}			//   19
	};



	/// <summary>
	/// French texts, language index 7.
	/// </summary>
	ACHV_TXT_ST[]	_French = new ACHV_TXT_ST[]{	new ACHV_TXT_ST() { _id = 0, _title = "Acquisition d'un nouveau refuge."
												, _comments = "Jeu terminé"}			//   0
											, new ACHV_TXT_ST() { _id = 1, _title = "Méduse détruite"
												, _comments = "Méduse doit être détruite."}			//   1
											, new ACHV_TXT_ST() { _id = 2, _title = "Hydre détruite"
												, _comments = "Hydre doit être détruite."}			//   2
											, new ACHV_TXT_ST() { _id = 3, _title = "Harpie détruite"
												, _comments = "La Harpie doit être détruite."}			//   3
											, new ACHV_TXT_ST() { _id = 4, _title = "Minotaure détruite"
												, _comments = "Le Minotaure doit être détruit."}			//   4
											, new ACHV_TXT_ST() { _id = 5, _title = "Mordre"
												, _comments = "Réussir à boire du sang"}			//   5
											, new ACHV_TXT_ST() { _id = 6, _title = "Survol touristique"
												, _comments = "Rester en l'air plus de 15 secondes"}			//   6
											, new ACHV_TXT_ST() { _id = 7, _title = "Je n'avais pas besoin de faire valoir toute ma force."
												, _comments = "Remportez la partie sans utiliser le coup spécial au niveau de difficulté normal."}			//   7
											, new ACHV_TXT_ST() { _id = 8, _title = "Devoir de la servante"
												, _comments = "Utiliser les chauves-souris comme boucliers pour la 100e fois."}			//   8
											, new ACHV_TXT_ST() { _id = 9, _title = "Blitzkrieg"
												, _comments = "Remportez la partie en 30 minutes, sans continuer au niveau de difficulté normal."}			//   9
											, new ACHV_TXT_ST() { _id = 10, _title = "Poursuite implacable"
												, _comments = "Continuer 30 fois"}			//   10
											, new ACHV_TXT_ST() { _id = 11, _title = "Persistance inébranlable"
												, _comments = "Continuer 50 fois"}			//   11
											, new ACHV_TXT_ST() { _id = 12, _title = "Prêt à passer aux choses sérieuses."
												, _comments = "Terminer les tutoriels"}			//   12
											, new ACHV_TXT_ST() { _id = 13, _title = "Non, continuer"
												, _comments = "Remportez la partie sans continuer au niveau de difficulté normal."}			//   13
											, new ACHV_TXT_ST() { _id = 14, _title = "Du sang goûteux?"
												, _comments = "Se nourrir de l'homme lézard, du scarabée géant, de l'araignée géante, du cyclope, des voleurs, des loups."}			//   14
											, new ACHV_TXT_ST() { _id = 15, _title = "Plus plate la nuit"
												, _comments = "Utiliser le coup spécial « forme de chauve-souris »"}			//   15
											, new ACHV_TXT_ST() { _id = 16, _title = "Invulnérable mais intangible"
												, _comments = "Utiliser le coup spécial « forme de brouillard »"}			//   16
											, new ACHV_TXT_ST() { _id = 17, _title = "Faire plaisir à Zasha"
												, _comments = "Utiliser le coup spécial « invoquer Zasha »"}			//   17
											, new ACHV_TXT_ST() { _id = 18, _title = "Zasha, ma préférée"
												, _comments = "Vaincre six ennemis ou plus en utilisant « invoquer Zasha »"}			//   18
											, new ACHV_TXT_ST() { _id = 19, _title = "Golem de bronze détruite"
												, _comments = "Golem de bronze doit être détruite."}			//   19
	};

														



	/// <summary>
	/// English month abbreviations, indexed by month minus one, so January is entry 0.
	/// </summary>
	string[]	_engMonth = new string[]{	"Jan."
										, "Feb."
										, "Mar."
										, "Apr."
										, "May" 
										, "Jun."
										, "Jul."
										, "Aug."
										, "Sep."
										, "Oct."
										, "Nov."
										, "Dec."
	};

	/// <summary>
	/// Spanish month names, indexed by month minus one.
	/// </summary>
	string[]	_spnMonth = new string[]{	"Enero"
										, "Febrero"
										, "Marzo"
										, "Abril"
										, "Mayo" 
										, "Junio"
										, "Julio"
										, "Agosto"
										, "Septiembre"
										, "Octubre"
										, "Noviembre"
										, "Diciembre"
	};								
	/// <summary>
	/// French month names, indexed by month minus one. GetUnlockDateStr uses them for language 7.
	/// </summary>
	string[]	_frenchMonth = new string[]{	"Janv."
										, "Fév."
										, "mars"
										, "avril"
										, "mai"
										, "juin"
										, "Juill."
										, "août"
										, "Sept."
										, "Oct."
										, "Nov."
										, "Déc."
	};

	/// <summary>
	/// Slot in _achivement that holds the bat-shield use count for achievement 8. Slots 0 and 1
	/// hold the flag bits, so the counter slots start at 4.
	/// </summary>
	int					_acbCU_08 = 4;					//   8
	/// <summary>
	/// Slot holding the continue count toward achievement 10, which unlocks at 30.
	/// </summary>
	int					_acbCU_10 = 5;					//  10
	/// <summary>
	/// Slot holding a second, separate continue count toward achievement 11, which unlocks at 50.
	/// </summary>
	int					_acbCU_11 = 6;					//  11
	/// <summary>
	/// Slot holding a bitmask of the enemy kinds bitten, for achievement 14.
	/// </summary>
	int					_acbCU_14 = 7;					//  14
	/// <summary>
	/// Slot holding the number of stages cleared in order without a special move, for achievement
	/// 7.
	/// </summary>
	int					_acbCU_07 = 8;					//   7
	/// <summary>
	/// Number of achievements. It bounds the date and time arrays and the percentage loop, while
	/// the flag array and the save-block copy loops use a literal 20.
	/// </summary>
	int					_maxAchive = 20;				// アチーブ数

	/// <summary>
	/// Text component of the active language view. It is fetched again each time a notice is shown.
	/// </summary>
	TextMeshProUGUI	_achiveTextView;					// ゲットアチーブメント

	/// <summary>
	/// Slot 0 holds the flags for ids 0–15 and slot 1 holds ids 16–19, with bit id % 16. Slots 4–8
	/// hold counters. All 20 slots are copied to and from the save block.
	/// </summary>
	int[] 			_achivement;						// 実績情報作業エリア
	/// <summary>
	/// Unlock date per id, packed as year*10000 + month*100 + day. AllOff resets each entry to 0.
	/// </summary>
	int[] 			_achivementDates;					// 実績獲得日付
	/// <summary>
	/// Unlock time per id, packed as hour*100 + minute, so 14:05 is stored as 1405.
	/// </summary>
	int[] 			_achivementTime;					// 実績獲得時間
	/// <summary>
	/// Set once the save block has been copied in. Update skips all work until then.
	/// </summary>
	bool			_isSaveDataCheck;						// セーブデータチェック完了
	/// <summary>
	/// Becomes true when a continue is counted and false in ContinueFlagReset. GammeClearCheck
	/// reads it for the no-continue achievements.
	/// </summary>
	bool			_isContinue;						// コンティニューの有無

	/// <summary>
	/// Ids waiting to be shown, in the order they were unlocked.
	/// </summary>
	Queue<int>		_workTriger;						// 処理作業待ち行列
	/// <summary>
	/// State of DisplayWork. 0 is idle, 1–3 show one notice, and 11–12 drop one queued id without
	/// showing it.
	/// </summary>
	int				_dispraySeq;						// 表示シーケンス
	/// <summary>
	/// Seconds spent in the current display state. It is reset at each state change that starts a
	/// wait.
	/// </summary>
	float			_dispTimer;							// 表示タイマー
	/// <summary>
	/// Guards bufferInit so the arrays are allocated once.
	/// </summary>
	bool			_bufferInit;						// バッファ初期化
	/// <summary>
	/// Turned off on the first Update after the save data loads.
	/// </summary>
	bool 			_onceProc = true;

	void Awake()
	{
		// Hidden as early as possible, so the panel stays off until display step 1 turns it on.
		_plate.SetActive(false);					// 実績通知盤: OFF
	}
	/*========================================================================
		ゲーム開始前の初期化
	========================================================================*/
	void Start()
	{
		// ============ シーンが重複した場合 =================
        // ---------- 自分が新しい場合 <= 破棄する -----------
        if (this != Instance)
		{
            // A second instance created by a reloaded scene removes itself. The first instance and
            // its in-memory flags, counters and queue stay in charge.
            Destroy(this.gameObject);
            return;
            // ------------ 自分が最初の場合 => 保持する ------------
        } else
		{
            // The first instance survives scene loads, so counters, flags and pending notices
            // carry across scenes.
            DontDestroyOnLoad(this.gameObject);
        }

		// Arrays must exist before Update reads them. AchivementToSaveDateUpDate also calls
		// bufferInit, and the guard inside keeps a second call from wiping the data.
		bufferInit();

		_plate.SetActive(false);					// 実績通知盤: OFF
	}	
	// ---------------- バッファ確保 -------------------
	private void bufferInit()
	{
		// Later calls return at once, because reallocating would zero the flags, counters and
		// stamps already loaded.
		if (_bufferInit == true)
 		{
			return;
		}

		// The literal 20 matches the 20-slot copy loops in SaveDataCheck and
		// AchivementToSaveDateUpDate.
		_achivement = new int[20];
		_workTriger = new Queue<int>();
		// The date and time arrays are sized by _maxAchive and indexed by achievement id, so an id
		// must be below 20.
		_achivementDates = new int[_maxAchive];
		_achivementTime = new int[_maxAchive];

		_bufferInit = true;
	}
	/*========================================================================
		実績処理
		参考：https://partner.steamgames.com/doc/features/achievements/ach_unity_plugin_wrapper
	========================================================================*/
	void Update ()
	{
		// --------- セーブデータチェック -------------
		if (SaveDataCheck() == false)
		{
			// Until the save data has been read, no notice is shown, and queued ids wait in the
			// queue.
			return;
		}

		if (_onceProc == true)
		{
			// ================= アチーブメント情報更新 =================
			_onceProc = false;
		}

		// ----------------- 実績表示処理 ------------------
		DisplayWork();
	}
	/*==========================================================================
	  セーブデータのチェック
	========================================================================*/
	bool SaveDataCheck()
	{
		// ------------ ステータスチェック -------------
		if (_isSaveDataCheck == true)
		{
			// Once the copy is done, this check costs a single flag test per frame.
			return(true);
		}
		// --------- セーブデータチェック -------------
		if (GameDirector._saveData == null)
		{
			// The save data object does not exist yet, so the check is retried on the next frame.
			return(false);
		}
		// --------- セーブデータ読み込みチェック -------------
		if (GameDirector._saveData._isInit == false)
		{
			// The save data exists but has not finished loading, so the check is retried on the
			// next frame.
			return(false);
		}
		/*------------------------------------------
			実績管理作業エリアの初期化
		------------------------------------------*/
		SaveDataBlock	aSaveBlock = GameDirector._saveData.GetSaveBlock();
		// ---------- アチーブメント情報作成 -------------
		for (int i = 0; i < 20; i++)
		{
			// Flags and counters from the save block replace the in-memory values. Anything set in
			// memory before this point is overwritten.
			_achivement[i] = aSaveBlock.GetTrophys(i);
		}
		for (int i = 0; i < _maxAchive; i++)
		{
			// Per-id unlock stamps, in the same packed forms that SetAchiveEnable writes.
			_achivementDates[i] = aSaveBlock.GetTrophysDate(i);
			_achivementTime[i] = aSaveBlock.GetTrophysTime(i);
		}

		// ---------- 初期化完了 -------------
		_isSaveDataCheck = true;

		return(true);
	}
	/*========================================================================
		実績初期化チェック
	========================================================================*/
	public bool isInit()
	{
		// Lets callers wait for the save-data copy before they read flags or dates.
		return(_isSaveDataCheck);
	}
	/*========================================================================
		実績表示処理
	========================================================================*/
	void DisplayWork()
	{
		// Runs once per frame from Update. Each case advances _dispraySeq, so one notice finishes
		// showing before the next id is taken from the queue.
		switch (_dispraySeq)
		{
			// ------------- 実績待ち行列の監視 -----------------
			case (0):
				// ------------ 表示待ちの実績有り -------------
				if (_workTriger.Count > 0)
				{
					// The timer restarts, so step 1 waits its 0.2 s from the moment the queued id
					// was seen.
					_dispTimer = 0.0f;
					_dispraySeq++;
				}
				break;
			// ----------- 実績開放表示開始 -------------
			case (1):
				// ----------- コメント表示開始 -------------
				_dispTimer += Time.deltaTime;
				// A short 0.2 s delay before the notice appears.
				if (_dispTimer >= 0.2f)
				{
					// Checked again because AllOn or AllOff can clear the queue during the delay.
					// If the queue is empty, the state stays at 1 with the timer still running,
					// and the next id queued is shown on the following frame.
					if (_workTriger.Count > 0)
					{
						// ------------- 実績データ取り出し -------------
						int				aID = _workTriger.Dequeue(); // キューから取得

						// Hides every view except the current language's. With i = 8 and j running
						// from 1 to 7, language 2 hides views 3, 4, 5, 6, 7, 0 and 1. _language
						// must be in 0–7.
						for (int i = 8, j = (1); j < i; j++)
						{
							_views[(GameDirector._language + j) % i].SetActive(false);
						}
 
						_plate.SetActive(true);
						_views[GameDirector._language].SetActive(true);
						// The text component sits on the first child of each language view.
						_achiveTextView = _views[GameDirector._language].transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>();

						// Only the title is shown in the notice, chosen by the same language
						// mapping that GetTitle uses.
						if (GameDirector._language == 0)
						{
							_achiveTextView.text = _eng[aID]._title;
						} else if (GameDirector._language == 1) {
							_achiveTextView.text = _jpn[aID]._title;
						} else if (GameDirector._language == 2) {
							_achiveTextView.text = _chs[aID]._title;
						} else if (GameDirector._language == 3) {
							_achiveTextView.text = _cht[aID]._title;
						} else if (GameDirector._language == 4) {
							_achiveTextView.text = _kor[aID]._title;
						} else if (GameDirector._language == 5) {
							_achiveTextView.text = _spn[aID]._title;
						} else if (GameDirector._language == 6) {
							_achiveTextView.text = _Deutsch[aID]._title;
						} else if (GameDirector._language == 7) {
							_achiveTextView.text = _French[aID]._title;
						}

						// Notification sound, played once for each notice shown.
						SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se0039");

						Debug.Log("Achive put = " + _achiveTextView.text);
						// The timer restarts, so step 2 holds the notice for a full 2 s after it
						// appears.
						_dispTimer = 0.0f;
						_dispraySeq++;
					}
				}
				break;
			// ------------ 実績表示維持 ------------
			case (2):
				_dispTimer += Time.deltaTime;
				// After 2 s, step 3 hides the panel on the next frame.
				if (_dispTimer >= 2.0f)
				{
					_dispraySeq++;
				}
				break;
			// ------------ 実績表示終了 ------------
			case (3):
				// Back to idle. If more ids are queued, step 0 picks up the next one on the
				// following frame.
				_dispraySeq = 0;
				_plate.SetActive(false);
				break;
			// ==================== 実績キューの強制消去 =====================
			case (11):
				// Drop path. After 0.2 s, one queued id is removed without being shown. With an
				// empty queue, the state waits here until something is queued.
				_dispTimer += Time.deltaTime;
				if (_dispTimer >= 0.2f)
				{
					if (_workTriger.Count > 0)
					{
						// ------------- 実績データ取り出し -------------
						_workTriger.Dequeue(); // キューから取得

						_dispTimer = 0.0f;
						_dispraySeq++;
					}
				}
				break;
			// ------------ 実績クリア待機 ------------
			case (12):
				// Then it waits 2 s before returning to idle, matching the timing of a shown
				// notice.
				_dispTimer += Time.deltaTime;
				if (_dispTimer >= 2.0f)
				{
					_dispraySeq = 0;
				}
				break;
		}
	}
	/*========================================================================
		実績ワークの作成
	========================================================================*/
	public void AchivementToSaveDateUpDate()
	{
		// ------------- イニシャルチェック -------------
		bufferInit();

		/*------------------------------------------
			実績管理作業エリアからセーブデータへ
		------------------------------------------*/
		SaveDataBlock	aSaveBlock = GameDirector._saveData.GetSaveBlock();
		// --------- 実績情報の作成 ------------
		for (int i = 0; i < 20; i++)
		{
			// Writes the in-memory flags, counters and unlock stamps into the save block, and
			// needs GameDirector._saveData to exist. All 20 slots are written, so the counters in
			// slots 4–8 are kept along with the flag bits.
			aSaveBlock.SetTrophys(i, _achivement[i]);
		}
		for (int i = 0; i < _maxAchive; i++)
		{
			// The date and time for each id are written together in one call.
			aSaveBlock.SetAchiveDateDirect(i, _achivementDates[i], _achivementTime[i]);
		}
	}
	/*========================================================================
		実績情報の状態チェック
	// 返送	true ： 実績済み
	//		false ： 未実績
	========================================================================*/
	public bool isAchivement(int z_id)
	{
		// Id 19 gives slot 1 and bit 3, which is mask 8. Ids 0–15 all live in slot 0.
		int		aPos = z_id / 16;
		int		aFlag = z_id % 16;

		int		aBIT = 1 << aFlag;			// ビットの位置を計算
		// Any set bit gives a positive result, because the masks never go above bit 15.
		if ((_achivement[aPos] & aBIT) > 0)
		{
			return(true);
		}
		return(false);
	}
	/*========================================================================
		実績情報の作成
	========================================================================*/
	public void SetAchiveEnable(int z_id)
	{
		// Uses the same slot and bit mapping as isAchivement. Calling this for an id whose bit is
		// already set leaves the bit alone but rewrites its timestamp.
		int		aPos = z_id / 16;
		int		aBit = z_id % 16;
		int 	aBITCode = 1 << aBit;

		// --------- 実績情報の作成 ------------
		int		aCode = _achivement[aPos];
				aCode |= aBITCode;
		_achivement[aPos] = aCode;

		// Uses local clock time, so the stamps follow the machine's time zone.
		DateTime		aDayTime = System.DateTime.Now;

		// ------------ 取得日付作成 -------------
		int				aYear = aDayTime.Year;
		int				aMonth = aDayTime.Month;
		int				aDay = aDayTime.Day;
		// Month 3, day 7 adds 307 to year*10000. The packed numbers order the same way as the
		// dates, and GetUnlockDateStr unpacks them.
		int				aDate = (aYear * 10000) + (aMonth * 100) + aDay;

		// ------------ 取得時間作成 -------------
		int				aHour = aDayTime.Hour;
		int				aMinute = aDayTime.Minute;
		// 14:05 becomes 1405.
		int				aGetTime = (aHour * 100) + aMinute;

		// ------------- 実績開放時間を記録 -------------
		_achivementDates[z_id] = aDate;
		// z_id must be below _maxAchive (20) to index these arrays.
		_achivementTime[z_id] = aGetTime;
	}
	/*========================================================================
		実績情報の作成
	========================================================================*/
	public void SetAchiveDisabele(int z_id)
	{
		int		aPos = z_id / 16;
		int		aBit = z_id % 16;
		int 	aBITCode = 1 << aBit;

		// --------- 実績情報の作成 ------------
		int		aCode = _achivement[aPos];
				// Clears only this bit of the slot. The stored unlock date and time are left as
				// they were.
				aBITCode = ~aBITCode;
				aCode &= aBITCode;
		_achivement[aPos] = aCode;
	}
	/*========================================================================
		実績開放表示の依頼
	========================================================================*/
	void AchieveDisplay(int z_id)
	{
		// Only queues the id. DisplayWork shows it once the save data is loaded and all earlier
		// notices are done.
		_workTriger.Enqueue(z_id);
	}
	/*========================================================================
		実績状態の確認
	========================================================================*/
	public void TrigerWatch(int z_id)
	{
		// -------------- プラットフォーム確認 ------------
		if (PlatformCheck() == false)
		{
			// On Steam, nothing is recorded until the Steam object exists, so triggers that arrive
			// before then are not recorded.
			return;
		}

		if (isAchivement(z_id) == false)
		{
			// The flag is set first, so a second trigger for the same id is a no-op. The save data
			// takes it at the next SaveManager.DataUpdate.
			SetAchiveEnable(z_id);
			AchieveDisplay(z_id);
		}
	}
	/*========================================================================
		吸血した敵の名前チェック
		「味のある血？」のチェック

		この実績は、シーン内の敵の名前を見て判断する。
		他の実績チェック方法とは異なるので注意。
	========================================================================*/
	public void BiteEnemyName(string z_name)
	{
		// -------------- プラットフォーム確認 ------------
		if (PlatformCheck() == false)
		{
			// Returns before any tracking when the platform check fails, so the bite is not added
			// to the mask.
			return;
		}

		// Achievement 14 tracks bites by enemy name, using a 6-bit mask kept in slot 7.
		int				aAchiv = 14;
		if (isAchivement(aAchiv) == true)
		{
			return;
		}
		// Names not listed leave aData at 0. The mask then stays the same, but the threshold check
		// still runs.
		int				aData = 0;

		if (z_name == "Beetle")
		{
			aData = 1;
		} else if (z_name == "Cyclops")
		{
			aData =2;
		} else if (z_name == "Dog")
		{
			aData = 4;
		} else if (z_name == "Lizardman")
		{
			aData = 8;
		} else if (z_name == "Thief")
		{
			aData = 16;
		} else if (z_name == "Spider")
		{
			aData = 32;
		}

		// OR makes repeat bites of the same kind harmless. For example, Beetle, Dog and Spider
		// give 1|4|32 = 37.
		_achivement[_acbCU_14] |= aData;		// 実績チェック用バイトパーツ
		Debug.Log("[Flavorful blood?] Enemy code = " + aData + " now code = " + _achivement[_acbCU_14]);

		// 63 means all six bits are set (1+2+4+8+16+32), which happens only after every listed
		// name has been bitten.
		if (_achivement[_acbCU_14] >= 63)
		{
			SetAchiveEnable(aAchiv);
			AchieveDisplay(aAchiv);
		}
	}
	/*========================================================================
		シールド実績チェック
		「下僕の定め」
	========================================================================*/
	public void BatShieldCountUp()
	{
		// -------------- プラットフォーム確認 ------------
		if (PlatformCheck() == false)
		{
			return;
		}

		// Once achievement 8 is set, the method returns early and the counter stops growing.
		int				aAchiv = 8;
		if (isAchivement(aAchiv) == true)
		{
			return;
		}

		_achivement[_acbCU_08]++;						// コウモリシールドの使用カウント
		Debug.Log("[下僕の定め] CountUp = " + _achivement[_acbCU_08]);

		// The 100th counted shield use unlocks achievement 8. The count lives in slot 4 and is
		// saved with the flags.
		if (_achivement[_acbCU_08] >= 100)
		{
			SetAchiveEnable(aAchiv);
			AchieveDisplay(aAchiv);
		}
	}
	/*========================================================================
		コンティニュースタートのカウント
	========================================================================*/
	public void ContinueCountUp()
	{
		// -------------- プラットフォーム確認 ------------
		if (PlatformCheck() == false)
		{
			return;
		}

		// Two separate counters in slots 5 and 6 run side by side, and each stops once its own
		// achievement is set. The 30th continue unlocks 10, while slot 6 keeps counting toward 50
		// for 11.
		int				aAchiv10 = 10;
		int				aAchiv11 = 11;

		if (isAchivement(aAchiv10) == false)
		{
			_achivement[_acbCU_10]++;					// コンティニューカウント
			if (_achivement[_acbCU_10] >= 30)
			{
				SetAchiveEnable(aAchiv10);
				AchieveDisplay(aAchiv10);
			}
		}

		if (isAchivement(aAchiv11) == false)
		{
			_achivement[_acbCU_11]++;					// コンティニューカウント
			if (_achivement[_acbCU_11] >= 50)
			{
				SetAchiveEnable(aAchiv11);
				AchieveDisplay(aAchiv11);
			}
		}

		// Set even after both counts have finished, so any continue still blocks achievements 13
		// and 9 at game clear.
		_isContinue = true;								// コンティニューフラグセット
	}
	/*========================================================================
		沙夏の持ち込み実績
	========================================================================*/
	public void ZashaMulchAttack()
	{
		// Goes through TrigerWatch, so it shares the platform check and the rule that an id
		// unlocks only once.
		int	achive = 18;
		TrigerWatch(achive);
	}
	/*========================================================================
		コンティニューフラグリセット
	========================================================================*/
	public void ContinueFlagReset()
	{
		// GammeClearCheck awards achievements 13 and 9 only while this stays false.
		_isContinue = false;								// コンティニューフラグリセット
	}
	/*========================================================================
		特殊技未使用処理
	========================================================================*/
	public void SpecialUse()
	{
		// A special move resets the in-order stage counter for achievement 7 only on NORMAL
		// difficulty. On other difficulties the counter is untouched.
		if (GameDirector._DifficultyLevel == GameDirector.DIFF_ST.NORMAL)
		{
			_achivement[_acbCU_07] = 0;					// 必殺技未使用カウントリセット
			Debug.Log("====XXX 本気を出すまでもない リセット XXX==== ");
		}
	}
	/*========================================================================
		特殊技未使用チェック
	========================================================================*/
	public void SpecialUseCheck(int z_stageID)
	{
		// The counter moves only when the cleared stage id equals its current value, so stages
		// must be reported in order from 0 with no reset in between. At 2, clearing stage 2 gives
		// 3, but after a reset to 0, clearing stage 3 leaves it at 0.
		if (_achivement[_acbCU_07] == z_stageID)
		{
			_achivement[_acbCU_07]++;					// 必殺技未使用ステージあげ
			Debug.Log("==== 本気を出すまでもない ==== CountUp = " + _achivement[_acbCU_07]);
		} else
		{
			Debug.Log("==== 本気を出すまでもない ==== Now Count = " + _achivement[_acbCU_07] + " / stage Order = " + z_stageID);
		}
	}
	/*========================================================================
		ゲームクリアチェック
	========================================================================*/
	public void GammeClearCheck(int z_lastStage)
	{
		// The game-clear achievement is requested on every call. The other three depend on the
		// state of the run.
		TrigerWatch(0);										// ゲームクリア

		Debug.Log("GammeClearCheck = " + _achivement[_acbCU_07] + " / " + z_lastStage);
		// Achievement 7 needs the counter to equal the value the caller passes. Passing 5, for
		// example, needs five in-order increments, for stages 0 to 4.
		if (_achivement[_acbCU_07] == z_lastStage)
		{
			TrigerWatch(7);									// 本気を出すまでもない
		}
		// Both achievement 13 and achievement 9 need _isContinue to be false. Difficulty is not
		// checked in this method.
		if (_isContinue == false)
		{
			TrigerWatch(13);								// ノーコンティニュー
			// 1800 seconds is the 30-minute limit, compared against GameDirector._playScoreTime.
			if (GameDirector._playScoreTime <= 1800.0f)
			{
				TrigerWatch(9);								// 電光石火
			}
		}
	}
	/*========================================================================
		落下時間チェック
	========================================================================*/
	public void FallWatch(float z_fallTime)
	{
		// 15 seconds or more in the air unlocks achievement 6. Shorter durations do nothing.
		if (z_fallTime >= 15.0f)
		{
			TrigerWatch(6);
		}
	}
	/*========================================================================
		実績題名・解説文取得
	========================================================================*/
	public string GetTitle(int z_id) 
	{
		// Language indexes 0–7 pick a table, and any other value falls back to English. z_id must
		// be in 0–19.
		if (GameDirector._language == 0)
		{
			return (_eng[z_id]._title);
		} else if (GameDirector._language == 1)
		{
			return (_jpn[z_id]._title);
		} else if (GameDirector._language == 2)
		{
			return (_chs[z_id]._title);
		} else if (GameDirector._language == 3)
		{
			return (_cht[z_id]._title);
		} else if (GameDirector._language == 4)
		{
			return (_kor[z_id]._title);
		} else if (GameDirector._language == 5)
		{
			return (_spn[z_id]._title);
		} else if (GameDirector._language == 6)
		{
			return (_Deutsch[z_id]._title);
		} else if (GameDirector._language == 7)
		{
			return (_French[z_id]._title);
		}
		return (_eng[z_id]._title);
	}
	/*========================================================================
		実績題名・解説文取得
	========================================================================*/
	public string GetComment(int z_id)
	{
		// Uses the same language mapping as GetTitle but returns the condition text.
		if (GameDirector._language == 0)
		{
			return (_eng[z_id]._comments);
		} else if (GameDirector._language == 1)
		{
			return (_jpn[z_id]._comments);
		} else if (GameDirector._language == 2)
		{
			return (_chs[z_id]._comments);
		} else if (GameDirector._language == 3)
		{
			return (_cht[z_id]._comments);
		} else if (GameDirector._language == 4)
		{
			return (_kor[z_id]._comments);
		} else if (GameDirector._language == 5)
		{
			return (_spn[z_id]._comments);
		} else if (GameDirector._language == 6)
		{
			return (_Deutsch[z_id]._comments);
		} else if (GameDirector._language == 7)
		{
			return (_French[z_id]._comments);
		}
		return (_eng[z_id]._comments);
	}
	/*========================================================================
		日付の文字列化
	========================================================================*/
	public string GetUnlockDateStr(int z_id)
	{
		string	aStr;
		// Meaningful only for an unlocked id. The stored value has the form year*10000 + month*100
		// + day.
		int		aDate = _achivementDates[z_id];
		int		aYear = aDate / 10000;
		// For a value ending in 0307, (aDate/100)%100 gives month 3 and aDate%100 gives day 7.
		int		aMonth = (aDate / 100) % 100;
		int		aDay = (aDate % 100);
		if (GameDirector._language == 0)
		{
			// English and French look up a month name, so the month must be 1–12. For month 3, day
			// 7, English gives "Mar. 07." followed by the four-digit year.
			aStr = _engMonth[aMonth - 1] + " " + aDay.ToString("00") + "." + aYear.ToString("0000");
		} else if (GameDirector._language == 1)
		{
			aStr = aYear.ToString("0000") + "/" + aMonth.ToString("00") + "/" + aDay.ToString("00");
		} else if (GameDirector._language == 2)
		{
			aStr = aYear.ToString("0000") + "-" + aMonth.ToString("00") + "-" + aDay.ToString("00");
		} else if (GameDirector._language == 3)
		{
			aStr = aYear.ToString("0000") + "/" + aMonth.ToString("00") + "/" + aDay.ToString("00");
		} else if (GameDirector._language == 4)
		{
			aStr = aYear.ToString("0000") + "." + aMonth.ToString("00") + "." + aDay.ToString("00");
		} else if (GameDirector._language == 5)
		{
			// Spanish writes the digits as month/day/year.
			aStr = aMonth.ToString("00") + "/" + aDay.ToString("00") + "/" + aYear.ToString("0000");
		} else if (GameDirector._language == 6)
		{
			// German writes day.month.year.
			aStr = aDay.ToString("00") + "." + aMonth.ToString("00") + "." + aYear.ToString("0000");
		} else if (GameDirector._language == 7)
		{
			// French writes the day, the month name, then the year, for example "07 mars" followed
			// by the year.
			aStr = aDay.ToString("00") + " " + _frenchMonth[aMonth - 1] + " " + aYear.ToString("0000");
		} else
		{
			// Any other language index uses year/month/day.
			aStr = aYear.ToString("0000") + "/" + aMonth.ToString("00") + "/" + aDay.ToString("00");
		}
		return(aStr);
	}
	/*========================================================================
		達成率のパーセント取得
	========================================================================*/
	public int GetUnlockPersent()
	{
		// Counts the unlocked ids 0–19 and rounds down. For example, 7 unlocked gives 700 / 20 =
		// 35.
		int		aWork = 0;

		for (int i = (0); i < _maxAchive; i++)
		{
			if (isAchivement(i) == true)
			{
				aWork++;
			}
		}
		return((aWork * 100) / _maxAchive);
	}
	/*========================================================================
		実績のオールオン
	========================================================================*/
	public void	AllOn() 
	{
		// Pending notices are dropped, and none are queued for the new flags, so this unlocks
		// without any pop-up.
		_workTriger.Clear();

		// Sets ids 0–18 and stamps each with the current time. Id 19 is left as it was.
		for (int i = (0); i < (20 - 1); i++)		// NG 隠し実績
		{
			SetAchiveEnable(i);
		}
		// Pushes the result to the save block right away.
		AchivementToSaveDateUpDate();
	}
	/*========================================================================
		実績のオールオフ
	========================================================================*/
	public void	AllOff() 
	{
		// Clears slots 0–3, the slots below _acbCU_08, which hold every flag bit. The counters in
		// slots 4–8 keep their values.
		for (int i = (0); i < _acbCU_08; i++)
		{
			_achivement[i] = 0;
		}
		// Queued notices are dropped as well.
		_workTriger.Clear();

		// Every unlock date and time goes back to 0.
		for (int i = (0); i < _maxAchive; i++)
		{
			_achivementDates[i] = 0;
			_achivementTime[i] = 0;
		}
		// Pushes the cleared state to the save block right away.
		AchivementToSaveDateUpDate();
	}
	/*========================================================================
		実績をSteamに送信する
	========================================================================*/
	public void	AchiveStatsUpload()
	{
	}
	/*========================================================================
		セーブデータを Steam クラウドに同期させる
	========================================================================*/
	public void	SaveCloudSync()
	{
	}
	/*========================================================================
		プラットフォーム確認
	========================================================================*/
	bool	PlatformCheck()
	{
		// -------------- プラットフォーム確認 ------------
		if (GameDirector._platform != GameDirector.PLATFORM_ST.STEAM)
		{
			// Platforms other than Steam pass this check.
			return (true);
		}
		// -------------- Steam 初期化済み ------------
		if (GameDirector._steam != null)
		{
			// On Steam, tracking starts only once the Steam object exists.
			return (true);
		}
		return (false);
	}
}
