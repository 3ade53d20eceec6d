/// <summary>
/// 認証情報モジュールのサンプル
///	本サンプルは、認証情報の取得方法を解説するものです。
/// </summary>

using System;

/**
* @brief サンプル用名前空間
* @attention サンプル動作用の名前空間です。
*/
namespace AuthCs
{
    class Program
    {
        /**
        * @brief サンプル用Mainプログラム
        */
        static void Main(string[] args)
        {
            // Good or BadをboolでOutput
            bool result = ApmDll.Auth.IsGood();
            // ライブラリ認証成功時に表示させる
            string output = "AUTH : ";
            // Any false result from IsGood is printed with this same label.
            output += result ? "GOOD" : "BAD or incomplete";
            output += "\n";

            // The response details are read only after IsGood returns true; on false the output is
            // just the AUTH line.
            if(result)
            {
                // レスポンス中身確認
                output += "\n[AUTH RESPONSE]\n";
                // 開発フラグ確認
                output += "DEVELOP FLAG : ";
                output += ApmDll.Auth.IsDevelop() ? "Yes" : "No";
                output += "\n";
                // 通信先ドメイン
                output += "ABaaS GS SERVER DOMAIN NAME : ";
                output += ApmDll.Auth.GetAbaasGsServerName();
                output += "\n";
                output += "ABaaS Link SERVER DOMAIN NAME : ";
                output += ApmDll.Auth.GetAbaasLinkServerName();
                output += "\n";
                output += "LOCATION ID : ";
                output += ApmDll.Auth.GetLocationId();
                output += "\n";
                output += "LOCATION NAME : ";
                output += ApmDll.Auth.GetLocationName();
                output += "\n";

                // 店舗略称は、複数行になる可能性がある
                output += "LOCATION NICKNAME : ";
                // The part count is re-read on every pass. Parts are appended with no separator,
                // so the whole nickname lands on one line, and a count of zero leaves the line
                // empty after the label.
                for(int i = 0; i < ApmDll.Auth.GetLocationNicknamePartCount(); ++i)
                {
                    output += ApmDll.Auth.GetLocationNickname(i);
                }
                output += "\n";

                output += "REGION CODE : ";
                output += ApmDll.Auth.GetRegionCode();
                output += "\n";

                // 地域名称
                for(int i = 0; i < ApmDll.Auth.GetRegionNamePartCount(); ++i)
                {
                    // Each region name part gets its own line numbered from 1, so part index 0
                    // prints as "REGION NAME 1"; no region name lines appear when the count is
                    // zero.
                    output += "REGION NAME " + (i + 1) + " : ";
                    output += ApmDll.Auth.GetRegionName(i);
                    output += "\n";
                }

                output += "COUNTRY CODE : ";
                output += ApmDll.Auth.GetCountryCode();
                output += "\n";
            }

            // The whole report is written in one call at the end.
            Console.WriteLine(output);
        }
    }
}
