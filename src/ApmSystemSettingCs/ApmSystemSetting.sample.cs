/*
 * Reads system settings through ApmDll.ApmSystemSetting getters and writes them to the Unity
 * console in two Debug.Log calls. Each getter fills a ref or struct argument and returns a bool,
 * and on false the line keeps the "Invalid" placeholder. The first message holds the advertize
 * sound and fixed title flags. The buffer is then cleared, so the second message holds only the
 * matching group, the seven closing times and the time left to closing. Lines are separated by "\r
 * " rather than newlines.
 */
using System;
using UnityEngine;
namespace ApmSystemSettingCs
{
    class ApmSetting
    {
        public static void Proc()
        {
            String BufferMsg = "\n[APM SYSTEM_SETTING]\r ";
            // 宣伝音の有無
            {
                // Initialized because a ref argument must be definitely assigned before the call;
                // its value is only read when the getter returns true.
                bool isEnable = false;
                String resultMsg = "Invalid";
                if(ApmDll.ApmSystemSetting.GetAdvertizeSound(ref isEnable)) {
                    resultMsg = isEnable ? "Enable" : "Disable";
                }
                BufferMsg += "ADVERTIZE SOUND : ";
                BufferMsg += resultMsg;
                BufferMsg += "\r ";
            }
            // 正面モニター遅延状態かの確認
            {
                bool isEnable = false;
                String resultMsg = "Invalid";
                if(ApmDll.ApmSystemSetting.GetFixedTitle(ref isEnable)) {
                    resultMsg = isEnable ? "Enable" : "Disable";
                }
                BufferMsg += "FIXED TITLE : ";
                BufferMsg += resultMsg;
                BufferMsg += "\r ";
            }
            Debug.Log(":" + BufferMsg);

            // Cleared so the second log does not repeat the two flag lines already logged.
            BufferMsg = "";
            // グループ名称の取得
            {
                ApmDll.ApmSystemSetting.MatchingGroup groupdata = new ApmDll.ApmSystemSetting.MatchingGroup();

                String resultMsg_alph = "Invalid";
                String resultMsg_num = "Invalid";
                if(ApmDll.ApmSystemSetting.GetMatchingGroup(ref groupdata)) {
                    resultMsg_alph = groupdata.Alphabet.ToString();
                    resultMsg_num = groupdata.Number.ToString();
                }
                BufferMsg += "MATCHING GROUP(ALPHABET) : ";
                BufferMsg += resultMsg_alph;
                BufferMsg += "\r ";
                BufferMsg += "MATCHING GROUP(NUMBER) : ";
                BufferMsg += resultMsg_num;
                BufferMsg += "\r ";
            }
            {
                // クローズ時間の取得
                ApmDll.ApmSystemSetting.ClosingTimes closingTimes = new ApmDll.ApmSystemSetting.ClosingTimes();
                // Seven entries, one per weekday; the loop and the SUN to SAT lines below read
                // indices 0 to 6, so the length must stay seven.
                closingTimes.ClosingTime = new ApmDll.ApmSystemSetting.ClosingTime[7];

                String[] resultMsg = { "Invalid", "Invalid", "Invalid", "Invalid", "Invalid", "Invalid" , "Invalid" };
                if(ApmDll.ApmSystemSetting.GetClosingTimes(ref closingTimes)) {
                    for(int i = 0; (int)i < 7; ++i) {
                        // クローズ時間のH*M数ともに0なら時間未設定
                        if((closingTimes.ClosingTime[i].Hour == 0) && (closingTimes.ClosingTime[i].Min == 0)) {
                            // Hour and Min both zero are reported as "None", so a 0:00 entry reads
                            // the same as an unset one; any other pair, such as Hour 0 and Min 30,
                            // becomes "0:30".
                            resultMsg[i] = "None";
                        } else {
                            // 時間はh:mmフォーマット
                            String BufferTime = closingTimes.ClosingTime[i].Hour.ToString() + ":";
                            // Minutes are zero-padded to two digits while hours are not, so Hour 9
                            // and Min 5 give "9:05".
                            BufferTime += closingTimes.ClosingTime[i].Min.ToString().PadLeft(2,'0');
                            resultMsg[i] = BufferTime;
                        }
                    }
                }
                BufferMsg += "CLOSING TIME(SUN) : ";
                // Index 0 is Sunday and 6 is Saturday; a failed GetClosingTimes leaves all seven
                // as "Invalid".
                BufferMsg += resultMsg[0];
                BufferMsg += "\r ";
                BufferMsg += "CLOSING TIME(MON) : ";
                BufferMsg += resultMsg[1];
                BufferMsg += "\r ";
                BufferMsg += "CLOSING TIME(TUE) : ";
                BufferMsg += resultMsg[2];
                BufferMsg += "\r ";
                BufferMsg += "CLOSING TIME(WED) : ";
                BufferMsg += resultMsg[3];
                BufferMsg += "\r ";
                BufferMsg += "CLOSING TIME(THU) : ";
                BufferMsg += resultMsg[4];
                BufferMsg += "\r ";
                BufferMsg += "CLOSING TIME(FRI) : ";
                BufferMsg += resultMsg[5];
                BufferMsg += "\r ";
                BufferMsg += "CLOSING TIME(SAT) : ";
                BufferMsg += resultMsg[6];
                BufferMsg += "\r ";

                // クローズカウント関係
                BufferMsg += "\n[CLOSING TIME INFO]\n";
                // クローズ時間までの残り時間（秒単位）
                uint closetime = 0;
                String resultMsg_closetime = "Invalid";
                if(ApmDll.ApmSystemSetting.GetTimeToClosingTime(ref closetime)) {
                    // The maximum uint value 0xFFFFFFFF is printed as "Infinity"; any other value
                    // is a count of seconds, so 3600 becomes "3600 S".
                    resultMsg_closetime = closetime == 0xFFFFFFFF ? "Infinity" : (closetime.ToString() + " S");
                }
                BufferMsg += "TIME TO CLOSING TIME : ";
                BufferMsg += resultMsg_closetime;
                BufferMsg += "\r ";
            }
            Debug.Log(":" + BufferMsg);
        }
    }
}
