/*
 * Plays the intro cutscene as a frame-by-frame state machine on _seq. It fades in with the
 * player's sprite overridden and shows seven dialogue lines through MessageController. It then
 * walks the player and Zasha off to the right while fading out. Outside MULTI mode it next asks
 * whether to play the tutorial, and finally loads the main scene. Each dialogue step pairs a show
 * state, which sets face, text and a 0.1 s input lock, with a wait state that advances on a
 * Submit/Cancel press or when the text timer runs out.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class IntroDirector : MonoBehaviour
{
    //************************************
    //外部パラメータ
    public FadeScreen _fade;
    /// <summary>
    /// Dialogue window holding the MessageController fetched in Start; it is hidden in Awake and
    /// visible only from state 50 until the last line ends in state 63.
    /// </summary>
    public GameObject _talk;
    private MessageController _message;
    //************************************
    //内部パラメータ
    public GameObject _field;
    public GameObject _player;
    public GameObject _zashaObj;
    public GameObject _messEN;
    public GameObject _messJP;
    public GameObject _messCH1;
    public GameObject _messCH2;
    public GameObject _messKOR;
    public GameObject _messSP;
    public GameObject _messDE;
    public GameObject _messFR;
    private GameObject _messObj;
    /// <summary>
    /// Current state of the Update state machine; the values used are 0–2, 50–63, 100–102 and 1000,
    /// and WaitAnimeKeep treats any value of 100 or more as the walk-off phase.
    /// </summary>
    private int _seq;
    /// <summary>
    /// Seconds elapsed within a state; capped at 1.4 during the fade-in and reset to 0 when the
    /// walk-off starts, so Zasha's 0.7 s delay counts from that moment.
    /// </summary>
    private float _timer;
    /// <summary>
    /// Counts down every frame; SetMessageID sets it to 8 so a line advances on its own, and the
    /// end of the walk-off sets it to 30 as the tutorial prompt timeout.
    /// </summary>
    private float _textTimer;
    /// <summary>
    /// Short lock set whenever a new line appears, so a press is not read during the first 0.1 s of
    /// that line.
    /// </summary>
    private float _inputWait;
    /// <summary>
    /// Language index copied from GameDirector in Awake; 1–7 select the matching array below, while
    /// 0 or any other value uses the English text.
    /// </summary>
    private int _language;
    private int _messageID;
    /// <summary>
    /// Delay before the main scene loads; every outcome of the tutorial prompt sets it to 1.5 s.
    /// </summary>
    private float _SceneWait;

    /// <summary>
    /// Seven lines indexed by message ID; every language array below must keep the same count and
    /// order, because SetMessageID indexes all of them with the same ID.
    /// </summary>
    private string[] _mes = {
        "“Zasha, I have decided...Yes, this will be our new haven.”",
        "“Grrr”",
        "“The monsters? They will serve as a nice scarecrow to keep the humans away.”",
        "“We'll leave them be for now unless they act against us.”",
        "“Bow wow!”",
        "“Yes, for now we'll go down to the deepest lair.”",
        "“We'll find and defeat the biggest one, that will show them how things are going to be from now on.”"
    };

    private string[] _mesJP = {
        "「ザシャ、決めたわ、ここを私の新たな城にしましょう",
        "「ＧＲＲＲ",
        "「魔物たちはどうするのかですって？",
        "「人避けに丁度いいから邪魔されないかぎりほっときましょう",
        "「ＢＯＷ　ＷＯＷ！",
        "「うん、とりあえず最下層まで行く。",
        "「大物は倒して上下関係はきっちりさせてきましょう"
    };

    private string[] _mesCH1 = {
        "“扎沙，我决定了，这里就是我们的新城堡了。”",
        "“GRRR”",
        "“你说魔物怎么办是吗？”",
        "“正好我们要躲避人类，有魔物在就不会被打扰了，就别管它们了。”",
        "“BOW WOW”",
        "“嗯，总之先去最下层吧。”",
        "“让我们打倒那个大家伙让他们臣服于我们吧。”"
    };
    private string[] _mesCH2 = {
        "“紮沙，我決定了，這裏就是我們的新城堡了。”",
        "“GRRR”",
        "“你說魔物怎麽辦是嗎？”",
        "“正好我們要躲避人類，有魔物在就不會被打擾了，就別管它們了。”",
        "“BOW WOW”",
        "“嗯，總之先去最下層吧。”",
        "“讓我們打倒那個大家夥讓他們臣服於我們吧。”"
    };

    private string[] _mesKOR = {
        "「자샤, 결정했어. 이곳을 우리의 새로운 성으로 만들자」",
        "「그르르르…」",
        "「마물 들은 어떻게 할 거냐고? 인간들을 막아주잖아.」",
        "「방해되지 않는다면 그냥 내버려 두자」",
        "「멍! 멍!」",
        "「그래. 일단 가장 아래까지 내려가 보자.」",
        "「큰 녀석들을 쓰러트리면 상하 관계가 확실해질 테니까」"
    };

    private string[] _mesSP = {
        "\"Zasha, lo he decidido... Sí, este será nuestro nuevo refugio\".",
        "\"Grrr\"",
        "\"¿Los monstruos? Servirán como un bonito espantapájaros para mantener alejados a los humanos\".",
        "\"Los dejaremos por ahora a menos que actúen contra nosotros\".",
        "\"¡Guau guau!\"",
        "\"Sí, por ahora bajaremos a la guarida más profunda\".",
        "\"Encontraremos al más grande y lo venceremos, eso les enseñará cómo serán las cosas de ahora en más\"."
    };

    private string[] _mesDE = {
        "„Sascha, ich habe mich entschieden … Ja, das wird unser neuer Zufluchtsort.\"",
        "„Grrr.\"",
        "„Die Monster? Sie werden uns als schöne Vogelscheuchen dienen, um die Menschen fernzuhalten.\"",
        "„Wir lassen sie erst einmal in Ruhe, es sei denn, sie greifen uns an.\"",
        "„Bau wau!\"",
        "„Ja, jetzt gehen wir erst einmal in ihr tiefstes Versteck.\"",
        "„Wir werden das größte Monster finden und besiegen. Das wird ihnen zeigen, wie es ab jetzt läuft.\""
    };

    private string[] _mesFR = {
        "« Zasha, j'ai décidé… Oui, ce sera notre nouveau refuge. »",
        "« Grrr »",
        "« Les monstres ? Ils feront office d'épouvantails pour tenir les humains à l'écart. »",
        "« Nous les laisserons tranquilles pour le moment, à moins qu'ils ne nous attaquent. »",
        "« Ouaf ouaf ! »",
        "« Oui, pour le moment, nous allons descendre dans la tanière la plus profonde. »",
        "« Nous allons trouver et vaincre le plus gros, cela leur montrera comment les choses vont se passer à l'avenir. »"
    };

    /// <summary>
    /// True until Zasha's walk animation has been started in state 100; after that, Zasha is moved
    /// every frame.
    /// </summary>
    private bool _zasha=true;

    private void Awake()
    {
        // Hidden before the first frame, so the window only appears once state 50 opens it.
        _talk.SetActive(false);
        _language = GameDirector._language;
    }

    private void Start()
    {
        // GetComponent also works on the inactive _talk object, so the controller can be fetched
        // even though Awake has just hidden it.
        _message = _talk.GetComponent<MessageController>();
        _textTimer = 0;
    }

    private void Update()
    {
        const float WAITTIME = 0.1f;
        // Both countdowns run before the switch, so a value set by a state this frame starts
        // decreasing on the next frame.
        if (_textTimer > 0)
        {
            _textTimer -= Time.deltaTime;
        }
        if (_inputWait > 0)
        {
            _inputWait -= Time.deltaTime;
        }
        switch (_seq)
        {
            case 0:
                
                _seq++;
                break;

            case 1:
                _timer = 0;
                // Applies the body type and _playerUmbleraType stored in GameDirector before the
                // picture fades in.
                GetComponent<PlayerTextureManager>().OverRideSprite(GameDirector._playerBodyType, GameDirector._playerUmbleraType);
                _fade.FedeIn(1.5f);
                _seq++;
                break;

            case 2:
                _timer += Time.deltaTime;
                if (_timer >= 1.4f)
                {
                    _timer = 1.4f;
                }
                float rate = _timer / 1.4f;

                // A Submit or Cancel press while the fade is still running skips the fade.
                if (isButtonInput() && _fade.isFadeWork())
                {
                    _inputWait = WAITTIME;
                    _fade.FadeSkip();
                }

                // The dialogue begins on the next frame, whether the fade finished on its own or
                // was skipped.
                if (!_fade.isFadeWork())
                {
                    _seq = 50;
                }
                break;

            case 50:
                _talk.SetActive(true);
                // Face 0 is the player portrait, chosen by body type in MessageController.SetFace.
                SetMessageFace(0);
                SetMessageID(0);
                _inputWait = WAITTIME;
                _seq++;
                break;
            // Wait state: it holds while the input lock is active, then advances on a press or
            // once the 8 s set by SetMessageID has run out. For example, with no input the line
            // with ID 0 stays about 8 s before state 52 shows ID 1.
            case 51:
                if (_inputWait > 0)
                {
                    break;
                }
                if (!isButtonInput() && _textTimer > 0)
                {
                    break;
                }
                _seq++;
                break;
            case 52:
                // Faces 1 and 2 are used only for IDs 1 and 4; every other line uses the player
                // portrait 0.
                SetMessageFace(1);
                SetMessageID(1);
                _inputWait = WAITTIME;
                _seq++;
                break;
            case 53:
                if (_inputWait > 0)
                {
                    break;
                }
                if (!isButtonInput() && _textTimer > 0)
                {
                    break;
                }
                _seq++;
                break;
            case 54:
                SetMessageFace(0);
                SetMessageID(2);
                _inputWait = WAITTIME;
                _seq++;
                break;

            case 55:
                if (_inputWait > 0)
                {
                    break;
                }
                if (!isButtonInput() && _textTimer > 0)
                {
                    break;
                }
                _seq++;
                break;

            case 56:
                SetMessageFace(0);
                SetMessageID(3);
                _inputWait = WAITTIME;
                _seq++;
                break;

            case 57:
                if (_inputWait > 0)
                {
                    break;
                }
                if (!isButtonInput() && _textTimer > 0)
                {
                    break;
                }
                _seq++;
                break;

            case 58:
                SetMessageFace(2);
                SetMessageID(4);
                _inputWait = WAITTIME;
                _seq++;
                break;

            case 59:
                if (_inputWait > 0)
                {
                    break;
                }
                if (!isButtonInput() && _textTimer > 0)
                {
                    break;
                }
                _seq++;
                break;

            case 60:
                SetMessageFace(0);
                SetMessageID(5);
                _inputWait = WAITTIME;
                _seq++;
                break;

            case 61:
                if (_inputWait > 0)
                {
                    break;
                }
                if (!isButtonInput() && _textTimer > 0)
                {
                    break;
                }
                _seq++;
                break;
            case 62:
                SetMessageFace(0);
                SetMessageID(6);
                _inputWait = WAITTIME;
                _seq++;
                break;

            case 63:
                if (_inputWait > 0)
                {
                    break;
                }
                // This is the same advance test as the earlier wait states, written the other way
                // round, but here it also ends the dialogue.
                if (isButtonInput() || _textTimer <= 0)
                {
                    // The walk animation and a 1.5 s fade-out start together, so the player walks
                    // off while the screen darkens.
                    _player.GetComponentInChildren<Animator>().Play("walk");
                    _talk.SetActive(false);
                    _fade.FedeOut(1.5f);
                    _seq = 100;
                    // Reset so that state 100 can time Zasha's delayed start from zero.
                    _timer = 0;
                }
                break;

            case 100:
                _timer += Time.deltaTime;
                Vector3 work2 = _player.transform.localPosition;
                // Moves 6 units per second along local x, independent of frame rate; over a 1.5 s
                // fade this comes to about 9 units.
                work2.x += Time.deltaTime * 6;
                _player.transform.localPosition = work2;
                // Zasha's walk starts at 0.7 s. Because of the else, movement only begins on the
                // following frame, so Zasha trails the player by roughly 0.7 × 6 = 4.2 units.
                if (_zasha&&_timer>=0.7f)
                {
                    _zashaObj.GetComponent<Animator>().Play("walk");
                    _zasha = false;
                }
                else if(!_zasha)
                {
                    Vector3 work3 = _zashaObj.transform.localPosition;
                    work3.x += Time.deltaTime * 6;
                    _zashaObj.transform.localPosition = work3;
                }

                // When the fade-out ends, the prompt gets a 30 s timeout. MULTI mode instead turns
                // the tutorial off and jumps straight to 1000 with _SceneWait still at 0, so the
                // main scene loads on the next frame.
                if (!_fade.isFadeWork())
                {
                    _textTimer = 30;
                     _seq++;

                    if (GameDirector._gameMode == GameDirector.GAME_MODE.MULTI)
                    {
                        GameDirector.TutorialOn(false);
                        _seq = 1000;
                    }

               }
                break;


            case 101:
                {
                    UIsound.NextSelectSoundMute(1);
                    string messWork;
                    // Picks the system message object and prompt text for the language; 0 and any
                    // value outside 1–7 use the English object and text.
                    if (_language==1)
                    {
                        _messObj = _messJP;
                        messWork = "チュートリアルをプレイしますか？";
                    }
                    else if(_language==2)
                    {
                        _messObj = _messCH1;
                        messWork = "您要播放本教程吗？";
                    }
                    else if (_language == 3)
                    {
                        _messObj = _messCH2;
                        messWork = "您要播放本教程嗎？";
                    }
                    else if(_language == 4)
                    {
                        _messObj = _messKOR;
                        messWork = "튜토리얼을 하시겠습니까?";
                    }
                    else if (_language == 5)
                    {
                        _messObj = _messSP;
                        messWork = "¿Quieres ir al tutorial?";
                    }
                    else if (_language == 6)
                    {
                        _messObj = _messDE;
                        messWork = "Möchtest du das Tutorial spielen?";
                    }
                    else if (_language == 7)
                    {
                        _messObj = _messFR;
                        messWork = "Souhaitez-vous regarder le tutoriel ?";
                    }
                    else 
                    {
                        _messObj = _messEN;
                        messWork = "Do you want to play the tutorial?";
                    }
                    _messObj.SetActive(true);
                    _messObj.GetComponent<SystemMessageControl>().SetMessage(messWork);

                    // OK gets focus unless GameDirector._apm exists and reports isAPMenable(), in
                    // which case Cancel is preselected.
                    bool okSelect = true;

                    if (GameDirector._apm != null)
                    {
                        if (GameDirector._apm.isAPMenable())
                        {
                            okSelect = false;
                        }
                    }
                    if (okSelect)
                    {
                        _messObj.GetComponent<SystemMessageControl>()._OK.Select();
                    }
                    else
                    {
                        _messObj.GetComponent<SystemMessageControl>()._Cancel.Select();
                    }

                    _seq++;
                }
                break;

            // All three exits lead to the same 1.5 s wait: OK turns the tutorial on, Cancel turns
            // it off, and letting the 30 s timer expire counts the same as Cancel.
            case 102:
                if (_messObj.GetComponent<SystemMessageControl>().isPushOKButton())
                {
                    _messObj.SetActive(false);
                    GameDirector.TutorialOn(true);
                    _SceneWait = 1.5f;
                    _seq = 1000;

                }
                else if (_messObj.GetComponent<SystemMessageControl>().isPushCancelButton())
                {
                    _messObj.SetActive(false);
                    GameDirector.TutorialOn(false);

                    _SceneWait = 1.5f;
                    _seq = 1000;

                }
                else if(_textTimer<=0)
                {
                    _messObj.SetActive(false);
                    GameDirector.TutorialOn(false);

                    _SceneWait = 1.5f;
                    _seq = 1000;
                }
                break;

            // Counts _SceneWait down, then asks AssetBundleMN to load the main scene; _seq is not
            // changed afterwards.
            case 1000:
                if (_SceneWait > 0)
                {
                    _SceneWait -= Time.deltaTime;
                }
                else
                {
                    _SceneWait = 0;
                    SingletonMonoBehaviour<AssetBundleMN>.Instance.LoadSceneMain();
                }
                break;
        }
        // Runs after the state step on every frame, but does nothing once _seq reaches 100.
        WaitAnimeKeep();

    }

    //---------------------------------
    // 外部メソッド
    public void SetMessageID(int z_id)
    {
        // z_id must be 0–6, the length of each array, or the first _mes lookup throws
        // IndexOutOfRangeException.
        _messageID = z_id;
        // English is the starting value, so a language outside 0–7 still shows the English line.
        string work = _mes[z_id];
        if(_language==0)
        {
            work = _mes[z_id];
        }
        else if(_language==1)
        {
            work = _mesJP[z_id];
        }
        else if (_language == 2)
        {
            work = _mesCH1[z_id];
        }
        else if (_language == 3)
        {
            work = _mesCH2[z_id];
        }
        else if (_language == 4)
        {
            work = _mesKOR[z_id];
        }
        else if (_language == 5)
        {
            work = _mesSP[z_id];
        }
        else if (_language == 6)
        {
            work = _mesDE[z_id];
        }
        else if (_language == 7)
        {
            work = _mesFR[z_id];
        }
        // MessageController shows the text in the component for _language, and the 8 s timer gives
        // the line its automatic advance.
        _message.SetMessageText(work, _language);
        _textTimer = 8;
    }

    public void SetMessageFace(int z_id)
    {
        // Only forwards the call to MessageController, so it can only be used after Start has
        // fetched _message.
        _message.SetFace(z_id);
    }

    //---------------------------------
    // 内部メソッド
    private bool isButtonInput()
    {
        // Submit and Cancel both count as the advance and skip button.
        if(InputEX.GetButtonDown("Submit") || InputEX.GetButtonDown("Cancel"))
        {
            return true;
        }
        return false;
    }

    private void WaitAnimeKeep()
    {
        // The idle loop is kept only before the walk-off; from state 100 on, the walk animation
        // plays untouched.
        if (_seq >= 100)
        {
            return;
        }

        AnimatorStateInfo info = _player.GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0);
        if (info.IsName("wait"))
        {
            Animator anime = _player.GetComponentInChildren<Animator>();
            // normalizedTime reaching 1 means one full play of the clip; restarting at time 0
            // keeps "wait" looping whether or not the clip loops by itself.
            if (anime.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
            {
                anime.Play("wait", 0, 0);
            }
        }
    }

}
