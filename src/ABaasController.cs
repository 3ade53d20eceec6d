/*
 * Wraps the ABaaSGs client in a singleton that survives scene loads, runs one network request at a
 * time and reports the outcome through flags that callers poll. Awake configures the library once,
 * and Update ticks it every frame. Each public Request method stores its JSON and request number,
 * raises _isRequestWorks and starts a coroutine. Every coroutine first checks the server and waits
 * 0.1 s, then calls the library in a loop with 0.1 s gaps until its callback clears
 * _isRequestWorks, either on success or after a retry limit. Callers poll isBusy or isWorking,
 * then read isRequestCompleate, GetReciveJson, isSaveFault, isMulchiLogin and isLoadError.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ABaasController : SingletonMonoBehaviour<ABaasController>
{

    /// <summary>
    /// Request body for RequestSaveData and RequestHiscoreData. It is copied into a local after the
    /// server check, so later changes do not reach a request that is already in its retry loop.
    /// </summary>
    private string _requestJson = "";
    /// <summary>
    /// Last response body. It is set to "" when a download request gives up or the server check
    /// fails, and also when a successful call returns an empty body.
    /// </summary>
    private string _reciveJson = "";
    /// <summary>
    /// Body sent by UploadRequest and EndRequest. It is set by SetUploadRequestJson, or by
    /// RequestUpload when its argument has at least two characters.
    /// </summary>
    private string _uploadJson = "";
    /// <summary>
    /// Result of the latest checkServer call from any coroutine; it stays false until the first
    /// check finishes.
    /// </summary>
    private bool _ServerOK = false;
    private int _RequestState = 0;
    /// <summary>
    /// Busy flag, and also the loop condition of every request coroutine. The Request methods set
    /// it, and a coroutine clears it when it succeeds, gives up or finds the server down. While it
    /// is true, further Request calls return false.
    /// </summary>
    private bool _isRequestWorks = false;
    private bool _PlayStartCall = false;
    /// <summary>
    /// Request number passed to the library: 0 for save, upload and end requests, and 4 for ranking
    /// requests.
    /// </summary>
    private byte _requestNo = 0;
    /// <summary>
    /// Set when a save request made with z_PlayStart passes its server check. It is cleared by
    /// EndRequest or PlayReset.
    /// </summary>
    private bool _isPlaying = false;
    /// <summary>
    /// Each Request method resets this and a successful callback sets it. For UserRequest and
    /// RankingRequest it is set only when the response body is non-empty.
    /// </summary>
    private bool _WorkComplete = false;
    /// <summary>
    /// Failure flag for UploadRequest and EndRequest. isSaveFault reads it and clears it.
    /// </summary>
    private bool _SaveFault = false;
    /// <summary>
    /// Shared library instance, used by both the static abaasInit and the request coroutines.
    /// </summary>
    private static ABaaSGs abaasGs = ABaaSGs.Instance;
    /// <summary>
    /// Snapshot taken by CopyBuffJson, which isMatchJsonBuffData compares against later.
    /// </summary>
    private string _CompJson = "";
    /// <summary>
    /// Stays 0 until SetUploadRequestJson supplies an ID; isPlaying reports false while it is 0.
    /// </summary>
    private int _userID = 0;

    /// <summary>
    /// Set by UserRequest when a successful call returns server status code 100.
    /// </summary>
    private bool _MulchiLogin = false;

    /// <summary>
    /// Set when UserRequest finds the server down or runs out of retries, and cleared when a call
    /// succeeds.
    /// </summary>
    private bool _WorkingError = false;


    // Use this for initialization
    void Awake()
    {
        // Any object that is not the singleton instance destroys its GameObject and returns before
        // it configures the library.
        if (this != SingletonMonoBehaviour<ABaasController>.Instance)
        {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);

        _ServerOK = false;

        abaasInit();

    }
    private void Start()
    {
       

    }

    // Update is called once per frame
    void Update()
    {
        //カウンター更新
        abaasGs.update();
    }
    public void ServerCheck()
    {
        // Starts an independent server check. It is not guarded by _isRequestWorks and only
        // updates _ServerOK.
        StartCoroutine(CallServerCheck());
    }
    public bool RequestSaveData(string z_requestJson, bool z_PlayStart)
    {
        // Returns true when the request has started and false when another request is still
        // running. Nothing is queued, so the caller must try again later.
        if (!_isRequestWorks)
        {
           
            _requestJson = z_requestJson;
            _requestNo = 0;
            // When true, the coroutine marks _isPlaying and passes the flag on to
            // downloadUserData.
            _PlayStartCall = z_PlayStart;
            _isRequestWorks = true;
            _WorkComplete = false;
            
            
            StartCoroutine(UserRequest());
            return true;
        }
        else
        {
            Debug.Log("ABaasGs Download Request is BUSY!");
        }
        return false;
    }
    public bool RequestHiscoreData(string z_requestJson)
    {
        if (!_isRequestWorks)
        {

            _requestJson = z_requestJson;
            // Ranking requests use request number 4 and never mark a play start.
            _requestNo = 4;
            _PlayStartCall = false;
            _isRequestWorks = true;
            _WorkComplete = false;
            Debug.Log("** Request HiScoredata = " + _requestJson);
            StartCoroutine(RankingRequest());
            return true;
        }
        else
        {
            Debug.Log("** Can not RequestHiscoreData()");
        }
        return false;
    }

    public bool RequestUpload(string z_requestJson, bool z_end=false)
    {
        if (!_isRequestWorks)
        {

            // A shorter string such as "" keeps the previous _uploadJson. For example,
            // RequestUpload("") sends the body stored earlier by SetUploadRequestJson.
            if (z_requestJson.Length >= 2)
            {
                _uploadJson = z_requestJson;
            }

            _requestNo = 0;
            _PlayStartCall = false;
            _isRequestWorks = true;
            _WorkComplete = false;
            // z_end chooses endPlay through EndRequest, which also clears _isPlaying when it
            // finishes. Otherwise uploadUserData runs through UploadRequest.
            if (z_end == true)
            {
                Debug.Log("Request Upload End Json : " + _uploadJson);
                StartCoroutine(EndRequest());
            }
            else
            {
                Debug.Log("Request Upload Normal Json : " + _uploadJson);
                StartCoroutine(UploadRequest());
            }
            return true;
        }
        else
        {
            Debug.Log("ABaasGs Upload Request is BUSY!");
        }
        return false;
    }

    /// <summary>
    /// Stores the upload body and the user ID without starting a request. A non-zero ID lets
    /// isPlaying report the play flag.
    /// </summary>
    public void SetUploadRequestJson(string z_json,int z_userID)
    {
        _userID = z_userID;
        _uploadJson = z_json;
    }
    
    public bool isWorking()
    {
        return (_isRequestWorks);
    }
    public bool isPlaying()
    {
        // Reports false until SetUploadRequestJson has supplied a non-zero user ID, whatever
        // _isPlaying holds.
        if(_userID==0)
        {
            return (false) ;
        }
        return (_isPlaying);
    }
    public bool isServerOK()
    {
        return (_ServerOK);
    }


    /// <summary>
    /// Static setup run from Awake. It reads the keychip, location, game ID and server name from
    /// ApmDll, passes a client config and then a title server config to the library, and logs each
    /// returned status.
    /// </summary>
    public static void abaasInit()
    {
        {
            // 型番で変える場合
            ApmDll.ApmSystem.SerialId kcId = ApmDll.ApmSystem.GetKeychipId();
            uint location = ApmDll.Auth.GetLocationId();
            string gameID = ApmDll.ApmSystem.GetGameId();
            string apiURI = ApmDll.Auth.GetAbaasGsServerName();

            Debug.Log("===== ABaaSGs SetUp =====");
            Debug.Log("GameID = " + gameID + " Server = " + apiURI );
            //ABaaSGs Set UP
            ABaaSGs.CLIENT_CONFIG _client_config = new ABaaSGs.CLIENT_CONFIG
            {
                keychipId = "ACAX99Z1234",
                locationId = 257
            };

            // Dashes are stripped from the keychip serial before it replaces the initializer
            // value.
            string kcid = kcId.Id.StandardSerialIdValueStr().Replace("-", "");

            _client_config.keychipId = kcid;
            // The location ID is narrowed to ushort, so a value above 65535 keeps only its low 16
            // bits.
            _client_config.locationId = (ushort)location;
            ABaaSGs.LIBAPI_STATUS apiRet = abaasGs.setClientConfig(_client_config);

            Debug.Log("KeyChipID = " + _client_config.keychipId+ " location = " + _client_config.locationId);
            Debug.Log("setClientConfig:" + apiRet + '\n');
            {
                // タイトルサーバの初期設定
                ABaaSGs.TITLESERVER_CONFIG titleServerConfig ;

                titleServerConfig = new ABaaSGs.TITLESERVER_CONFIG
                {
                    strGameId = "SDHP",
                    strServerURI = "title-test.example",
                    majorVersion = 1,
                    minorVersion = 0,
                    titleKey = new byte[]{
                        0x00, 0x00, 0x00, 0x00 ,   0x00, 0x00, 0x00, 0x00 ,   0x00, 0x00, 0x00, 0x00 ,   0x00, 0x00, 0x00, 0x00,
					    0x00, 0x00, 0x00, 0x00 ,   0x00, 0x00, 0x00, 0x00 ,   0x00, 0x00, 0x00, 0x00 ,   0x00, 0x00, 0x00, 0x00,
			        }
                };
                

                // The game ID and server URI read above overwrite the initializer values. Only the
                // version numbers and the title key from the initializer reach
                // setTitleServerConfig unchanged.
                titleServerConfig.strGameId = gameID;
                titleServerConfig.strServerURI = apiURI;

                apiRet = abaasGs.setTitleServerConfig(titleServerConfig);
                Debug.Log("GameID = " + gameID + " Server = " + apiURI);
                Debug.Log("setTitleServerConfig:" + apiRet + '\n');
            }

        }
    }

    /// <summary>
    /// Standalone check started by ServerCheck. It writes _ServerOK and touches no request flags.
    /// </summary>
    IEnumerator CallServerCheck()
    {

        yield return StartCoroutine(abaasGs.checkServer(0,
            (ABaaSGs.ABAASGS_STATUS status) =>
            {
                // 戻り値取得
                if (status.libStatus != ABaaSGs.LIBAPI_STATUS.LIBAPI_STATUS_SUCCESS)
                {

                    Debug.Log("** ABaaSGs Server is Down **");
                    _ServerOK = false;
                }
                else
                {

                    Debug.Log("** ABaaSGs Server is OK **");
                    _ServerOK = true;

                }

            })
        );

    }

    IEnumerator UserRequest()
    {
        // Clears the multi-login result before the request starts; isMulchiLogin also hides it
        // while the request runs.
        MultiLoginFlagReset();
        _WorkingError = false;



        yield return StartCoroutine(abaasGs.checkServer(0,
            (ABaaSGs.ABAASGS_STATUS status) =>
            {
                // 戻り値取得
                if (status.libStatus != ABaaSGs.LIBAPI_STATUS.LIBAPI_STATUS_SUCCESS)
                {
                    _ServerOK = false;
                }
                else
                {
                    _ServerOK = true;

                }

            })
        );
        // When the server is down, the request ends with _WorkingError set and no download is
        // attempted, so _WorkComplete stays false.
        if (!_ServerOK)
        {
            _reciveJson = "";
            _WorkingError = true;
            _isRequestWorks = false;
            Debug.Log("ABaaSGs Server is Down");
            yield break;

        }
        yield return new WaitForSeconds(0.1f);

        int z_ErrorCounter = 0;
        byte z_requestNo = _requestNo;
        bool z_playStart = _PlayStartCall;
        // _isPlaying is raised here, before the download result is known, and it is not cleared if
        // the download later fails.
        if (_PlayStartCall )
        {
            _isPlaying = true;
        }
        _RequestState = 0;

        string sendJson = "{\"user\":{\"user_id\":1000,\"savedata\":{}}}";
        sendJson = _requestJson;

        // Each pass makes one downloadUserData call. A failed call below the retry limit returns
        // from the callback with _isRequestWorks still true, so the loop waits 0.1 s and tries
        // again.
        while (_isRequestWorks)
        {
            yield return StartCoroutine(abaasGs.downloadUserData(// await
                            z_requestNo,
                            z_playStart,
                            sendJson,
                            (ABaaSGs.ABAASGS_STATUS status, string recvJson) =>
                            {

                                if (status.libStatus != ABaaSGs.LIBAPI_STATUS.LIBAPI_STATUS_SUCCESS)
                                {
                                    // error
                                    z_ErrorCounter++;
                                    // Gives up on the fourth failure. Attempts 1 to 3 log a retry,
                                    // and attempt 4 clears the busy flag and sets _WorkingError.
                                    if (z_ErrorCounter > 3)
                                    {
                                        Debug.Log("Request Recived is Failed : downloadUserData ERROR: return = " + status.libStatus);
                                        Debug.Log("<color=red>* * *</color> Request Recived is Failed : // http code = " + status.serverStatus.httpStatus + "// mts code = " + status.serverStatus.abaasGsStatus);
                                        _reciveJson = "";
                                        _isRequestWorks = false;
                                        _WorkingError = true;
                                    }
                                    else
                                    {
                                        Debug.Log("Request Recived is Failed : downloadUserData ERROR: return = " + status.libStatus + " RETRY : " + z_ErrorCounter);
                                    }
                                    return; // 中断
                                }
                                // An empty body with a success status still ends the request, but
                                // it leaves _reciveJson empty and _WorkComplete false.
                                if (recvJson.Length != 0)
                                {
                                    Debug.Log("<color=cyan>* * *</color>Request Recived is Complele : " + recvJson);
                                    Debug.Log("// http code = " + status.serverStatus.httpStatus + "// mts code = " + status.serverStatus.abaasGsStatus);

                                    _reciveJson = recvJson;
                                    _WorkComplete = true;

                                }
                                else
                                {
                                    Debug.Log("<color=red>* * *</color> Request Recived is Failed : // http code = " + status.serverStatus.httpStatus + "// mts code = " + status.serverStatus.abaasGsStatus);
                                    _reciveJson = "";
                                }


                    _MulchiLogin = false;
                    // Server status 100 on a successful call is reported as a multi-login through
                    // isMulchiLogin.
                    if (status.serverStatus.abaasGsStatus== 100)
                    {
                        _MulchiLogin = true;

                    }


                    _WorkingError = false;

                                // Ends the loop after any successful library status, whether or
                                // not a body was received.
                                _isRequestWorks = false;

                            })
                        );

            // This is checked after the library coroutine finishes, so the 0.1 s pause only
            // happens before a retry.
            if (!_isRequestWorks)
            {
                yield break;
            }
            yield return new WaitForSeconds(0.1f);
        }


    }
    /// <summary>
    /// Same shape as UserRequest, but it calls downloadRankingData and never sets _WorkingError, so
    /// isLoadError does not report ranking failures.
    /// </summary>
    IEnumerator RankingRequest()
    {
        yield return StartCoroutine(abaasGs.checkServer(0,
            (ABaaSGs.ABAASGS_STATUS status) =>
            {
                // 戻り値取得
                if (status.libStatus != ABaaSGs.LIBAPI_STATUS.LIBAPI_STATUS_SUCCESS)
                {
                    _ServerOK = false;
                }
                else
                {
                    _ServerOK = true;

                }

            })
        );
        if (!_ServerOK)
        {
            _reciveJson = "";
            _isRequestWorks = false;
            Debug.Log("ABaaSGs Server is Down");
            yield break;

        }
        yield return new WaitForSeconds(0.1f);
        int z_ErrorCounter = 0;
        byte z_requestNo = _requestNo;
        bool z_playStart = _PlayStartCall;
        if (_PlayStartCall)
        {
            _isPlaying = true;
        }
        _RequestState = 0;

        string sendJson = "{\"user\":{\"user_id\":1000,\"savedata\":{}}}";
        sendJson = _requestJson;

        while (_isRequestWorks)
        {
            yield return StartCoroutine(abaasGs.downloadRankingData(// await
                            z_requestNo,
                            sendJson,
                            (ABaaSGs.ABAASGS_STATUS status, string recvJson) =>
                            {

                                if (status.libStatus != ABaaSGs.LIBAPI_STATUS.LIBAPI_STATUS_SUCCESS)
                                {
                                    // error
                                    z_ErrorCounter++;
                                    // Gives up on the third failure, one attempt fewer than
                                    // UserRequest. Earlier failures retry without logging.
                                    if (z_ErrorCounter >= 3)
                                    {
                                        Debug.Log("Request Recived is Failed : downloadUserData ERROR: return = " + status.libStatus);
                                        _reciveJson = "";
                                        _isRequestWorks = false;
                                    }
                                    return; // 中断
                                }
                                if (recvJson.Length != 0)
                                {
                                    Debug.Log("Request Recived is Complele : " + recvJson);
                                    Debug.Log("// http code = " + status.serverStatus.httpStatus + "// mts code = " + status.serverStatus.abaasGsStatus);

                                    _reciveJson = recvJson;
                                    _WorkComplete = true;

                                }
                                else
                                {
                                    Debug.Log("<color=red>***</color> Request Recived is Failed : // http code = " + status.serverStatus.httpStatus + "// mts code = " + status.serverStatus.abaasGsStatus);
                                    _reciveJson = "";
                                }


                                    // Ends the loop after any successful status, including one
                                    // with an empty body.
                                    _isRequestWorks = false;

                            })
                        );

            if (!_isRequestWorks)
            {
                yield break;
            }
            yield return new WaitForSeconds(0.1f);
        }


    }
    /// <summary>
    /// Sends _uploadJson with uploadUserData. A failed server check, or three failed calls, sets
    /// _SaveFault; success sets _WorkComplete.
    /// </summary>
    IEnumerator UploadRequest()
    {
        // Cleared at the start so that isSaveFault reports only this upload's outcome.
        _SaveFault = false;
        yield return StartCoroutine(abaasGs.checkServer(0,
            (ABaaSGs.ABAASGS_STATUS status) =>
            {
                // 戻り値取得
                if (status.libStatus != ABaaSGs.LIBAPI_STATUS.LIBAPI_STATUS_SUCCESS)
                {
                    _ServerOK = false;
                }
                else
                {
                    _ServerOK = true;

                }

            })
        );
        if (!_ServerOK)
        {
            _reciveJson = "";
            _isRequestWorks = false;
            _SaveFault = true;
            Debug.Log("ABaaSGs Server is Down");
            yield break;

        }
        yield return new WaitForSeconds(0.1f);

        int z_ErrorCounter = 0;
        byte z_requestNo = _requestNo;
        bool z_playStart = _PlayStartCall;

        _RequestState = 0;

        string sendJson = "{\"user\":{\"user_id\":1000,\"savedata\":{}}}";
        sendJson = _uploadJson;

        while (_isRequestWorks)
        {
            yield return StartCoroutine(abaasGs.uploadUserData(// await
                            z_requestNo,
                            z_playStart,
                            sendJson,
                            (ABaaSGs.ABAASGS_STATUS status) =>
                            {

                                if (status.libStatus != ABaaSGs.LIBAPI_STATUS.LIBAPI_STATUS_SUCCESS)
                                {
                                    // error
                                    z_ErrorCounter++;
                                    // Only the third consecutive failure gives up. For example,
                                    // fail, fail, success ends as a success with _SaveFault false.
                                    if (z_ErrorCounter >= 3)
                                    {
                                        Debug.Log("Upload ERROR : downloadUserData ERROR: return = " + status.libStatus);
                                        _reciveJson = "";
                                        _isRequestWorks = false;
                                        _SaveFault = true;
                                    }
                                    else
                                    {
                                        Debug.Log("Upload ERROR : downloadUserData ERROR: return = " + status.libStatus + " RETRY : " + z_ErrorCounter);
                                        
                                    }
                                    return; // 中断
                                }
                                else
                                {
                                    Debug.Log("Upload DATA OK ");
                                    _isRequestWorks = false;
                                    _WorkComplete = true;

                                    _SaveFault = false;
                                }
                               

                            })
                        );

            if (!_isRequestWorks)
            {
                yield break;
            }
            yield return new WaitForSeconds(0.1f);
        }


    }

    /// <summary>
    /// Works like UploadRequest but calls endPlay, and it clears _isPlaying on every exit path.
    /// </summary>
    IEnumerator EndRequest()
    {
        _SaveFault = false;
        yield return StartCoroutine(abaasGs.checkServer(0,
            (ABaaSGs.ABAASGS_STATUS status) =>
            {
                // 戻り値取得
                if (status.libStatus != ABaaSGs.LIBAPI_STATUS.LIBAPI_STATUS_SUCCESS)
                {
                    _ServerOK = false;
                }
                else
                {
                    _ServerOK = true;

                }

            })
        );
        if (!_ServerOK)
        {
            _reciveJson = "";
            _isRequestWorks = false;
            // Play ends even when the end request could not reach the server.
            _isPlaying = false;
            _SaveFault = true;
            Debug.Log("ABaaSGs Server is Down");
            yield break;

        }
        yield return new WaitForSeconds(0.1f);

        int z_ErrorCounter = 0;
        byte z_requestNo = _requestNo;
        bool z_playStart = _PlayStartCall;

        _RequestState = 0;

        string sendJson = "{\"user\":{\"user_id\":1000,\"savedata\":{}}}";
        sendJson = _uploadJson;

        while (_isRequestWorks)
        {
            yield return StartCoroutine(abaasGs.endPlay(// await
                            z_requestNo,
                            sendJson,
                            (ABaaSGs.ABAASGS_STATUS status) =>
                            {

                                if (status.libStatus != ABaaSGs.LIBAPI_STATUS.LIBAPI_STATUS_SUCCESS)
                                {
                                    // error
                                    z_ErrorCounter++;
                                    if (z_ErrorCounter >= 3)
                                    {
                                        Debug.Log("Upload  <color=red>END ERROR</color> : downloadUserData ERROR: return = " + status.libStatus);
                                        _reciveJson = "";
                                        _isRequestWorks = false;
                                        _SaveFault = true;
                                    }
                                    else
                                    {
                                        Debug.Log("Upload <color=red>END  ERROR</color> : downloadUserData ERROR: return = " + status.libStatus + " RETRY : " + z_ErrorCounter);

                                    }
                                    return; // 中断
                                }
                                else
                                {
                                    Debug.Log("Upload <color=cyan>END OK</color> ");
                                    _isRequestWorks = false;
                                    _WorkComplete = true;

                                    _SaveFault = false;
                                }


                            })
                        );

            if (!_isRequestWorks)
            {
                // Clears the play state both after success and after giving up.
                _isPlaying = false;
                yield break;
            }
            yield return new WaitForSeconds(0.1f);
        }

        // Reached only if the loop condition was already false on entry.
        _isPlaying = false;
    }

    /// <summary>
    /// Holds the body of the latest successful download, or "" after a failure or an empty
    /// response. Read it once isBusy is false.
    /// </summary>
    public string GetReciveJson()
    {
        return _reciveJson;
    }

    public void PlayReset()
    {
        _isPlaying = false;
    }

    /// <summary>
    /// Reading this does not clear it; it stays true until the next Request method resets it.
    /// </summary>
    public bool isRequestCompleate()
    {
        return _WorkComplete;
    }
    public bool isSaveFault()
    {
        // Read-and-clear, so a fault is reported only once. For example, two calls after a failed
        // upload return true and then false.
        bool r = _SaveFault;

            _SaveFault = false;

        return (r);
    }

    public void MultiLoginFlagReset()
    {
        _MulchiLogin = false;
    }
    public bool isMulchiLogin()
    {
        // Reports false while a request runs, so a stale result from the previous request is not
        // seen.
        if (_isRequestWorks)
        {
            return (false);
        }


        return (_MulchiLogin);
    }
    /// <summary>
    /// Also false while a request runs; it is true only after UserRequest found the server down or
    /// ran out of retries.
    /// </summary>
    public bool isLoadError()
    {
        if (_isRequestWorks)
        {
            return (false);
        }
        return (_WorkingError);
    }
    public bool isBusy()
    {
        return (_isRequestWorks);
    }
    /// <summary>
    /// Stores the tail of _reciveJson starting at the "user" object, or "" if that key is absent,
    /// for a later isMatchJsonBuffData call.
    /// </summary>
    public void CopyBuffJson()
    {
        int stIndex = _reciveJson.IndexOf("\"user\":{");
        if(stIndex >= 0)
        {
            _CompJson = _reciveJson.Substring(stIndex);
            return;
        }
        _CompJson = "";
    }
    /// <summary>
    /// Compares the same tail of the current _reciveJson with the snapshot. It returns false
    /// whenever the key is missing, even if the snapshot is also "".
    /// </summary>
    public bool isMatchJsonBuffData()
    {
        
        int stIndex = _reciveJson.IndexOf("\"user\":{");
        string sText = "";
        if (stIndex >= 0)
        {
            sText = _reciveJson.Substring(stIndex);
        }
        else
        {
            return (false);
        }

        if(_CompJson == sText)
        {
            return (true);
        }

        return (false);
    }
}
