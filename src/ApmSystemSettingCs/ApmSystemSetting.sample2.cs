/*
 * Builds a console version of the system-settings report, where each ApmDll.ApmSystemSetting
 * getter returns a bool and fills its argument, and a false result leaves "Invalid" in that line.
 * All lines, including the seven weekday closing times and the time left to closing, go into one
 * string with "\n" between lines. That string is written once to standard output at the end.
 */
using System;

/**
* @brief サンプル用名前空間
* @attention サンプル動作用の名前空間です。
*/
namespace ApmSystemSettingCs
{
	/**
	* @brief ApmSystemSetting.hのサンプル
	*/
	class Program
	{
		/**
		* @brief サンプル用Mainプログラム
		*	@param[in] args 引数
		*/
		static void Main(string[] args)
		{
			String BufferMsg = "\n[APM SYSTEM_SETTING]\n";
			// 宣伝音の有無
			{
				// Must be assigned before being passed by ref; its value only matters when the
				// getter succeeds.
				bool isEnable = false;
				String resultMsg = "Invalid";
				if (ApmDll.ApmSystemSetting.GetAdvertizeSound(ref isEnable))
				{
					resultMsg = isEnable ? "Enable" : "Disable";
				}
				BufferMsg += "ADVERTIZE SOUND : ";
				BufferMsg += resultMsg;
				BufferMsg += "\n";
			}

			// 正面モニター遅延状態かの確認
			{
				bool isEnable = false;
				String resultMsg = "Invalid";
				if (ApmDll.ApmSystemSetting.GetFixedTitle(ref isEnable))
				{
					resultMsg = isEnable ? "Enable" : "Disable";
				}
				BufferMsg += "FIXED TITLE : ";
				BufferMsg += resultMsg;
				BufferMsg += "\n";
			}

			// グループ名称の取得
			{
				ApmDll.ApmSystemSetting.MatchingGroup groupdata = new ApmDll.ApmSystemSetting.MatchingGroup();

				String resultMsg_alph = "Invalid";
				String resultMsg_num = "Invalid";
				if (ApmDll.ApmSystemSetting.GetMatchingGroup(ref groupdata))
				{
					resultMsg_alph = groupdata.Alphabet.ToString();
					resultMsg_num = groupdata.Number.ToString();
				}
				BufferMsg += "MATCHING GROUP(ALPHABET) : ";
				BufferMsg += resultMsg_alph;
				BufferMsg += "\n";
				BufferMsg += "MATCHING GROUP(NUMBER) : ";
				BufferMsg += resultMsg_num;
				BufferMsg += "\n";
			}

			{
				// クローズ時間の取得
				ApmDll.ApmSystemSetting.ClosingTimes closingTimes = new ApmDll.ApmSystemSetting.ClosingTimes();
				// The array is created with seven slots before the call; the loop below reads
				// indices 0 to 6 for Sunday through Saturday.
				closingTimes.ClosingTime = new ApmDll.ApmSystemSetting.ClosingTime[7];

				String[] resultMsg = {"Invalid", "Invalid", "Invalid", "Invalid", "Invalid", "Invalid" , "Invalid"};
				if (ApmDll.ApmSystemSetting.GetClosingTimes(ref closingTimes))
				{
					for (int i = 0; ((int)i < 7); ++i)
					{
						// クローズ時間のH*M数ともに0なら時間未設定
						if ((closingTimes.ClosingTime[i].Hour == 0) && (closingTimes.ClosingTime[i].Min == 0))
						{
							// Zero hours and zero minutes together mean no time is set, so an
							// entry of 0:00 prints "None" rather than a time.
							resultMsg[i] = "None";
						}
						else
						{
							// 時間はh:mmフォーマット
							String BufferTime = closingTimes.ClosingTime[i].Hour.ToString() + ":";
							// Only minutes are padded, so Hour 21 and Min 0 give "21:00" and Hour
							// 7 and Min 30 give "7:30".
							BufferTime += closingTimes.ClosingTime[i].Min.ToString().PadLeft(2,'0');
							resultMsg[i] = BufferTime;
						}
					}
				}
				BufferMsg += "CLOSING TIME(SUN) : ";
				BufferMsg += resultMsg[0];
				BufferMsg += "\n";
				BufferMsg += "CLOSING TIME(MON) : ";
				BufferMsg += resultMsg[1];
				BufferMsg += "\n";
				BufferMsg += "CLOSING TIME(TUE) : ";
				BufferMsg += resultMsg[2];
				BufferMsg += "\n";
				BufferMsg += "CLOSING TIME(WED) : ";
				BufferMsg += resultMsg[3];
				BufferMsg += "\n";
				BufferMsg += "CLOSING TIME(THU) : ";
				BufferMsg += resultMsg[4];
				BufferMsg += "\n";
				BufferMsg += "CLOSING TIME(FRI) : ";
				BufferMsg += resultMsg[5];
				BufferMsg += "\n";
				BufferMsg += "CLOSING TIME(SAT) : ";
				BufferMsg += resultMsg[6];
				BufferMsg += "\n";

				// クローズカウント関係
				BufferMsg += "\n[CLOSING TIME INFO]\n";
				// クローズ時間までの残り時間（秒単位）
				uint closetime = 0;
				String resultMsg_closetime = "Invalid";
				if (ApmDll.ApmSystemSetting.GetTimeToClosingTime(ref closetime))
				{
					// 0xFFFFFFFF, the largest uint, prints as "Infinity"; other values are
					// seconds, so 90 prints "90 S".
					resultMsg_closetime = closetime == 0xFFFFFFFF ? "Infinity" : (closetime.ToString() + " S");
				}
				BufferMsg += "TIME TO CLOSING TIME : ";
				BufferMsg += resultMsg_closetime;
				BufferMsg += "\n";
			}
			// Nothing is printed until every section has been queried.
			Console.WriteLine(BufferMsg);
		}
	}
}
