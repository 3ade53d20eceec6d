using UnityEngine;

/// <summary>
/// Builds and reads the cloud (ABaaSGs) JSON: the user request, the user record {"user_id","name","savedata"},
/// the play upload and the server ranking.
/// </summary>
public class LilinorJsonGate : MonoBehaviour
{
    [System.Serializable]
    public struct SaveData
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
        public string name;
        public SaveData savedata;
    }
    [System.Serializable]
    private class ReciveData
    {
        public int online;
        public UserData user;
    }
    //  プレイ結果（ランキングの１行と同じ形）
    [System.Serializable]
    private struct PlayData
    {
        public string name;
        public int score;
        public int hour;
        public int minute;
        public int second;
        public int stage;
        public int body;
        public int umbrella;
        public int continues;
        public string start;
        public string end;
        public string log;
    }
    [System.Serializable]
    private class RankingData
    {
        public PlayData[] ranking;
    }

    public static string _rankingRequest = "{\"ranking\":{\"count\":30}}";

    private static int _playerID = 0;
    private static string _userName = "";
    private static string _requestJson = "";
    private static SaveData _saveData;
    private static PlayData _play;

    public static string GetUserName()
    {
        return _userName;
    }
    public static void SetUserName(string z_name)
    {
        _userName = z_name ?? "";
    }
    public static void RegistPlayerID(int z_id)
    {
        _playerID = z_id;
    }
    public static int GetPlayerID()
    {
        return _playerID;
    }
    //  ダウンロード要求
    public static void makeCallString()
    {
        _requestJson = "{\"user\":{\"user_id\":" + _playerID + ",\"savedata\":{}}}";
    }
    public static string GetRequestJson()
    {
        return _requestJson;
    }
    public static void RegistSaveData(SaveData z_data)
    {
        _saveData = z_data;
    }
    public static SaveData GetSaveData()
    {
        return _saveData;
    }
    /// <summary>
    /// Reads a download answer over the registered record, so fields it lacks keep their values; the
    /// user name becomes the record's ("" when it has none).
    /// </summary>
    public static void SerializData(string z_json)
    {
        ReciveData r = new ReciveData();
        r.user.savedata = _saveData;
        r.user.name = "";
        if (!string.IsNullOrEmpty(z_json))
        {
            JsonUtility.FromJsonOverwrite(z_json, r);
        }
        _saveData = r.user.savedata;
        _userName = r.user.name ?? "";
    }
    //  サーバー上で他の筐体がプレイ中
    public static bool OnlineCheck(string z_json)
    {
        if (string.IsNullOrEmpty(z_json))
        {
            return false;
        }
        return JsonUtility.FromJson<ReciveData>(z_json).online != 0;
    }
    //  z_ms は秒
    public static void SetMakeModifyData(int z_score, int z_h, int z_m, int z_ms, int z_stage, int z_body, int z_umbrella, int z_continue)
    {
        _play.score = z_score;
        _play.hour = z_h;
        _play.minute = z_m;
        _play.second = z_ms;
        _play.stage = z_stage;
        _play.body = z_body;
        _play.umbrella = z_umbrella;
        _play.continues = z_continue;
    }
    public static void SetStartAndEndTime(string z_start, string z_end)
    {
        _play.start = z_start;
        _play.end = z_end;
    }
    public static void SetPlayLogOption(string z_log)
    {
        _play.log = z_log;
    }
    /// <summary>
    /// With the record not loaded (z_loaded false) only the user id goes up with the play, so the cloud
    /// record is left as it was.
    /// </summary>
    public static string MakeUploadRequest(bool z_loaded)
    {
        _play.name = _userName;
        string user = "{\"user_id\":" + _playerID + "}";
        if (z_loaded)
        {
            UserData u = new UserData();
            u.user_id = _playerID;
            u.name = _userName;
            u.savedata = _saveData;
            user = JsonUtility.ToJson(u);
        }
        return "{\"user\":" + user + ",\"play\":" + JsonUtility.ToJson(_play) + "}";
    }
    /// <summary>
    /// Fills the 30 ranking rows of the save block; rows past the answer are cleared with body -1 (no image).
    /// </summary>
    public static void RegistServerRankingJson(string z_json)
    {
        if (string.IsNullOrEmpty(z_json) || GameDirector._saveData == null)
        {
            return;
        }
        PlayData[] rows = JsonUtility.FromJson<RankingData>(z_json).ranking ?? new PlayData[0];
        SaveDataBlock block = GameDirector._saveData.GetSaveBlock();
        for (int i = 0; i < 30; ++i)
        {
            if (i < rows.Length)
            {
                PlayData p = rows[i];
                block.SetHiScore(i, p.name ?? "", p.stage, p.hour * 3600 + p.minute * 60 + p.second, p.score, p.body, p.umbrella);
            }
            else
            {
                block.SetHiScore(i, "", 0, 0f, 0, -1, 0);
            }
        }
    }
}
