/*
 * Configures a shared ABaaSGs client singleton and runs its server checks and user-data downloads
 * as Unity coroutines. On Start, abaasInit reads the keychip, location, game id and server name
 * from ApmDll and pushes the client, title-server and connection configs in that order. Update
 * calls Execute each frame, which calls the library's update. RequestSaveData admits one download
 * at a time through a static busy flag and leaves the result in a static string. pushButton runs a
 * sample that checks the server, waits a second, downloads a fixed user record and appends
 * progress to msgText.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ABaaSGsCs : MonoBehaviour
{
    /// <summary>
    /// The library object is static, so every instance of this component shares it, and the static
    /// flags and JSON buffers below are shared the same way.
    /// </summary>
    static ABaaSGs abaasGs = ABaaSGs.Instance;
    public Text msgText;
    /// <summary>
    /// Set true only from a checkServer callback that reports OK, and reset to false before each
    /// check.
    /// </summary>
    static bool _ServerOK = false;
    static int _RequestState = 0;
    /// <summary>
    /// True from the moment RequestSaveData accepts a request until the download callback or
    /// OnDestroy clears it.
    /// </summary>
    static bool _works = false;
    static string _requestJson;
    /// <summary>
    /// Holds the last downloaded JSON, or an empty string when the download failed or returned no
    /// body.
    /// </summary>
    static string _reciveJson;
    /// <summary>
    /// Marks that this instance started the download that currently holds _works, so OnDestroy
    /// releases only its own hold.
    /// </summary>
    bool _requesting = false;

    /// <summary>
    /// These serializable structs follow the shape of the request JSON,
    /// {"user":{"user_id":...,"savedata":{...}}}.
    /// </summary>
    [System.Serializable]
    private struct ABaaSGsData
    {
        public UserData user;
    }
    [System.Serializable]
    private struct SaveData
    {
        public byte[] _Colors;
        public byte _useBody;
        public byte _useUmblella;
        public byte[] _Stages;
        public byte[] _Blood;
    }
    [System.Serializable]
    private struct UserData
    {
        public int user_id;
        public SaveData savedata;
    }
    // Start is called before the first frame update
    void Start()
    {
        // The configuration is pushed on Start so that it is in place before any request coroutine
        // runs.
        abaasInit();
    }

    // Update is called once per frame
    void Update()
    {
        Execute();
    }

    void OnDestroy()
    {
        // A download cut off by this component's destruction never calls back, so the busy flag
        // it holds is released here.
        if (_requesting)
        {
            _works = false;
        }
    }
    public void pushButton() {
        StartCoroutine(executeSample());
    }
    public static void Execute()
    {
        abaasGs.update();
    }

    public static void abaasInit()
    {
        // --- ここからユーザ編集パート ---
        // クライアント設定
        ApmDll.ApmSystem.SerialId keychip = ApmDll.ApmSystem.GetKeychipId();
        uint location = ApmDll.Auth.GetLocationId();
        string id = ApmDll.ApmSystem.GetGameId();
        string url = ApmDll.Auth.GetAbaasGsServerName();

        var clientConfig = new ABaaSGs.CLIENT_CONFIG
        {
            keychipId = "ACAX99Z1234",
            locationId = 257
        };


        // Hyphens are removed from the keychip serial, so "AB-12" becomes "AB12".
        string before = keychip.Id.StandardSerialIdValueStr();
        string after = before.Replace("-", "");
        clientConfig.keychipId = after;
        // The cast keeps only the low 16 bits of the location, so 65793 becomes 257.
        clientConfig.locationId = (ushort)location;
        Debug.Log("keychipId:" + before + " to " + after);
        // Each setter's status is only logged, and initialization goes on whatever value it
        // returns.
        var clientConfigStatus = abaasGs.setClientConfig(clientConfig);
        Debug.Log("setClientConfig:" + clientConfigStatus + "\n");

        // タイトルサーバ設定
        var titleServerConfig = new ABaaSGs.TITLESERVER_CONFIG
        {
            strGameId = "GAME_ID",
            strServerURI = "10.23.193.69",
            majorVersion = 1,
            minorVersion = 0,
            titleKey = new byte[]
            {
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
            },
        };

        // The game id and server name from ApmDll replace the placeholder strings set above.
        titleServerConfig.strGameId = id;
        titleServerConfig.strServerURI = url;
        var titleServerConfigStatus = abaasGs.setTitleServerConfig(titleServerConfig);
        Debug.Log("setTitleServerConfig:" + titleServerConfigStatus + "\n");

        // サーバ通信設定
        var connectionConfig = new ABaaSGs.CONNECTION_CONFIG
        {
            connectionTimeoutSec = 5,
            bandLimitted = 128,
            strDefaultUserAgent = "ABaaSGs",
            bCompress = true,
            bEncrypt = true,
        };
        var connectionConfigStatus = abaasGs.setConnectionConfig(connectionConfig);
        Debug.Log("setConnectionConfig:" + connectionConfigStatus + "\n");
        // --- ここまでユーザ編集パート ---
    }
    IEnumerator ServerCheck()
    {
        // Resetting the flag before waiting means a failed check leaves it false.
        _ServerOK = false;
        yield return StartCoroutine(abaasGs.checkServer(0,
            (status) =>
            {
                if (status.libStatus != ABaaSGs.LIBAPI_STATUS.OK)
                {

                }
                else
                {
                    _ServerOK = true;
                }
            }));
    }

    IEnumerator UserRequest()
    {
        byte sector = 0;             // 利用するセクター番号を指定(0 ~ 15)
        bool forceReadFromServer = false;// サーバから最新版を強制的に入手する場合はtrueを設定
        _RequestState = 0;
        string requestJson = "{\"user\":{\"user_id\":1000,\"savedata\":{}}}";
        // The JSON stored by RequestSaveData is the payload that gets sent.
        requestJson = _requestJson;

        // Yielding on StartCoroutine waits until the download coroutine finishes, and the callback
        // runs inside it.
        yield return StartCoroutine(abaasGs.downloadUserData(sector, forceReadFromServer, requestJson,
            (status, recvJson) =>
            {
                if (status.libStatus != ABaaSGs.LIBAPI_STATUS.OK)
                {
                    _reciveJson = "";

                }
                else
                {
                    // An OK status with an empty body is handled like a failure, so _reciveJson
                    // becomes "".
                    if (recvJson.Length > 0)
                    {
                        _reciveJson = recvJson;

                    }
                    else
                    {
                        _reciveJson = "";

                    }
                }
                // _works is cleared here, after _reciveJson is set, and that is what lets
                // RequestSaveData accept the next request, or OnDestroy when this component is
                // destroyed first.
                _works = false;
                _requesting = false;
            }));

    }
    /// <summary>
    /// Returns false without starting anything while a request is in flight. The JSON goes into a
    /// static field because UserRequest reads it from there.
    /// </summary>
    public bool RequestSaveData(string z_requestJson)
    {
        if (!_works) {
            _requestJson = z_requestJson;
            _works = true;
            _requesting = true;
            StartCoroutine(UserRequest());
            return true;
        }
        return false;
    }

    IEnumerator executeSample()
    {
        // Each step label is followed by 成功 or 失敗, which the callbacks append.
        msgText.text = "サーバ死活確認：";
        _ServerOK = false;

        yield return StartCoroutine(abaasGs.checkServer(0,
            (status) =>
            {
                if (status.libStatus != ABaaSGs.LIBAPI_STATUS.OK)
                {
                    msgText.text += "失敗\n";
                    msgText.text += "checkServer ERROR: return = " + status.libStatus + "\n";
                }
                else
                {
                    _ServerOK = true;
                    msgText.text += "成功\n";
                }
            }));

        // The one-second pause runs whatever the check result was, and the download below runs
        // even after a failed check.
        yield return new WaitForSeconds(1.0f);


        msgText.text += "ユーザデータの取得：";
        byte sector = 0;             // 利用するセクター番号を指定(0 ~ 15)
        bool forceReadFromServer = false;// サーバから最新版を強制的に入手する場合はtrueを設定
        // A fixed request for user_id 1000 with empty savedata.
        string requestJson = "{\"user\":{\"user_id\":1000,\"savedata\":{}}}";
        // 以下が通信処理
        yield return StartCoroutine(abaasGs.downloadUserData(sector, forceReadFromServer, requestJson,
            (status, recvJson) =>
            {
                if (status.libStatus != ABaaSGs.LIBAPI_STATUS.OK)
                {
                    // エラー時の処理を記述する
                    msgText.text += "失敗\n";
                    msgText.text += "downloadUserData ERROR: return = " + status.libStatus + "\n";
                }
                else
                {
                    if (recvJson.Length > 0)
                    {
                        msgText.text += "成功\n";
                        msgText.text += recvJson;
                    }
                    else
                    {
                        msgText.text += "失敗\n";
                        // Reached when the library status is OK but the body is empty, so the HTTP
                        // code and server status are shown instead.
                        msgText.text += "http code = " + status.serverStatus.httpStatus + "mts code = " + status.serverStatus.abaasGsStatus + "\n";
                    }
                }
            }));
    }
}
