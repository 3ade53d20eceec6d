/*
 * Runs the loading screen. While assets load, it cycles a "Now Loading" dot animation and asks the
 * server for hi-score ranking data through APMController. It stores the reply once it arrives,
 * then loads the title scene after AssetBundleMN reports the load as finished. Asset loading has
 * two stages: stage 00 is started if its open-read is not done, and stage 01 starts only after
 * that. A ranking request still in progress holds the screen, but a disabled APM or ABaaS path
 * does not.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadDirector : MonoBehaviour
{
    private string[] _mes =
    {
        "Now Loading",
        "Now Loading.",
        "Now Loading..",
        "Now Loading...",
        ""
    };
    private int _seq;

    public GameObject _tag;
    public Text _text;
    private float _time;

    private bool _RankingComp;

    private void Awake()
    {
        _tag.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
        // The text cycles through four entries every 2 s: id = (int)(_time × 2) is 0–3, so _time
        // 1.3 gives id 2. The empty fifth entry is only set explicitly when loading ends.
        if(_seq<=2)
        {
            _time += Time.deltaTime;
            while(_time>=2)
            {
                _time -= 2;
            }
            int id = (int)(_time * 2);
            _text.text = _mes[id];
        }
        
       switch (_seq)
        {
            case 0:
                if (!SingletonMonoBehaviour<AssetBundleMN>.Instance.isOpenReadFinish())
                {
                    SingletonMonoBehaviour<AssetBundleMN>.Instance.AssetLoad_00_Start();
                }

                // サーバランキングの代入
                if(SingletonMonoBehaviour<APMController>.Instance.isAPMenable())
                {
                    if(SingletonMonoBehaviour<APMController>.Instance.isAbaasEnable())
                    {
                        SingletonMonoBehaviour<APMController>.Instance.GetABaasController().RequestHiscoreData(LilinorJsonGate._rankingRequest);
                    }
                    else
                    {
                        Debug.Log("** ABaaSGs foult!!");
                    }
                }
                else
                {
                    Debug.Log("** APM is foult !!");
                }
                // Cleared so that state 2 reads the server reply.
                _RankingComp = false;
                _seq++;
                break;

            case 1:
                if (SingletonMonoBehaviour<AssetBundleMN>.Instance.isOpenReadFinish())
                {
                    SingletonMonoBehaviour<AssetBundleMN>.Instance.AssetLoad_01_Start();
                    _seq++;
                }
                break;

            case 2:
                // サーバーデータの取得
                if ((SingletonMonoBehaviour<APMController>.Instance.isAPMenable()) && (!_RankingComp))
                {
                    if (SingletonMonoBehaviour<APMController>.Instance.isAbaasEnable())
                    {
                        ABaasController abaasgs = SingletonMonoBehaviour<APMController>.Instance.GetABaasController();
                        if (abaasgs.isServerOK())
                        {
                            if (abaasgs.isWorking())
                            {
                                // Leaving here while the request is still working also skips the
                                // load-finish check below, so the screen waits for the reply.
                                break;
                            }
                            if (abaasgs.isRequestCompleate())
                            {
                                string work = abaasgs.GetReciveJson();
                                Debug.Log("recieve HiScoreData : " + work);
                                LilinorJsonGate.RegistServerRankingJson(work);
                            }

                            // Marked done whether or not a reply was registered, so the server
                            // data is read at most once.
                            _RankingComp = true;
                        }
                    }

                }

                if (SingletonMonoBehaviour<AssetBundleMN>.Instance.isLoadFinish())
                {
                    _text.text = _mes[4];
                    _tag.SetActive(false);
                    _seq++;
                }
                break;

            case 3:
                _seq = 100;
                break;

            case 100:
                SingletonMonoBehaviour<AssetBundleMN>.Instance.LoadSceneTitle();
                break;



        }
    }


}
