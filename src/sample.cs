/*
 * Connects to the ABaaSGs game-server library and runs a demo request sequence, reporting results
 * in a UI Text. Start applies client, title-server and connection settings once, and Update calls
 * the library's update every frame. pushButton launches a coroutine that checks the server, waits
 * one second, then downloads user data, appending each outcome to msgText.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Sample : MonoBehaviour
{
    /// <summary>
    /// Taken from the library singleton once, when this component is constructed, and shared by all
    /// calls below.
    /// </summary>
    ABaaSGs abaasGs = ABaaSGs.Instance;

    public Text msgText;
    bool _ServerOK = false;

    // Start is called before the first frame update
    void Start()
    {
        abaasInit();
    }

    // Update is called once per frame
    void Update()
    {
        abaasGs.update();
    }

    public void pushButton()
    {
        StartCoroutine(executeSample());
    }

    /// <summary>
    /// Each setter's returned status is only logged, so a rejected setting does not stop the later
    /// setters.
    /// </summary>
    void abaasInit()
    {
        ApmDll.ApmSystem.SerialId keychipId = ApmDll.ApmSystem.GetKeychipId();
        uint locationId = ApmDll.Auth.GetLocationId();
        string gameId = ApmDll.ApmSystem.GetGameId();
        string abaasGsServerName = ApmDll.Auth.GetAbaasGsServerName();
        {
            ABaaSGs.CLIENT_CONFIG conf = new ABaaSGs.CLIENT_CONFIG
            {
                keychipId = "ACAX99Z1234",
                locationId = 0x0101,
            };
            // The literal keychip and location values above are replaced here by those read from
            // the DLL.
            conf.keychipId = keychipId.Id.StandardSerialIdValueStr();
            // The cast keeps only the low 16 bits, so a location id of 0x10101 becomes 0x0101.
            conf.locationId = (ushort)locationId;
            ABaaSGs.LIBAPI_STATUS ret = abaasGs.setClientConfig(conf);
            Debug.Log("setClientConfig:" + ret + "\n");
        }
        {
            ABaaSGs.TITLESERVER_CONFIG conf = new ABaaSGs.TITLESERVER_CONFIG
                {
                    strGameId = "XXXX",
                    strServerURI = "10.23.193.69",      //臨時サーバ
                    majorVersion = 1,
                    minorVersion = 0,
                    titleKey = new byte[] { 
                        0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                        0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                        0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                        0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                        }
                };

            // Game id and server name come from the DLL, while the key and version numbers keep
            // the values set above.
            conf.strGameId = gameId;                //dllへ問い合わせる
            conf.strServerURI = abaasGsServerName;  //dllへ問い合わせる　

            ABaaSGs.LIBAPI_STATUS ret = abaasGs.setTitleServerConfig(conf);
            Debug.Log("setTitleServerConfig:" + ret + "\n");
        }
        ABaaSGs.CONNECTION_CONFIG con = new ABaaSGs.CONNECTION_CONFIG
        {
            connectionTimeoutSec = 5,
            bandLimitted = 128,
            strDefaultUserAgent = "ABaaSGs",
            bCompress = true,
            bEncrypt = true,
        };
        ABaaSGs.LIBAPI_STATUS res = abaasGs.setConnectionConfig(con);
        Debug.Log("setConnectionConfig:" + res + "\n");
    }

    IEnumerator executeSample()
    {
        msgText.text = string.Format("サーバ死活確認：");

        _ServerOK = false;
        // Yielding on the nested coroutine holds this one until checkServer finishes, so the steps
        // run in order rather than overlapping.
        yield return StartCoroutine(
            abaasGs.checkServer(0, delegate (ABaaSGs.ABAASGS_STATUS status)
              {
                  if (status.libStatus != ABaaSGs.LIBAPI_STATUS.LIBAPI_STATUS_OK)
                  {
                      msgText.text += "失敗\n";
                      msgText.text += "checkServer ERROR: return = "
                             + status.libStatus + "\n";
                  }
                  else
                  {
                      _ServerOK = true;
                      msgText.text += "成功\n";
                  }
              }
          )
        );

        yield return new WaitForSeconds(1); // 1秒間待つ

        msgText.text += "ユーザデータの取得：";

        // Request body asking for user 1000 with an empty savedata object.
        string sendJson = "{\"user\":{\"user_id\":1000,\"savedata\":{}}}";

        yield return StartCoroutine(
            abaasGs.downloadUserData(0, false, sendJson, delegate (ABaaSGs.ABAASGS_STATUS status, string recvJson)
            {

                if (status.libStatus != ABaaSGs.LIBAPI_STATUS.LIBAPI_STATUS_OK)
                {
                    msgText.text += "失敗\n";
                    msgText.text += "downloadUserData ERROR: return = "
                        + status.libStatus + "\n";
                }
                else
                {
                    // An OK library status with an empty body still counts as failure, and the
                    // HTTP and server status codes are shown instead.
                    if (recvJson.Length > 0)
                    {
                        msgText.text += "成功\n";
                        msgText.text += recvJson;
                    }
                    else
                    {
                        msgText.text += "失敗\n";
                        msgText.text += "http code = " + status.serverStatus.httpStatus +
                                     "mts code = " + status.serverStatus.abaasGsStatus + "\n";
                    }
                }
            }
            )
        );
    }
}
