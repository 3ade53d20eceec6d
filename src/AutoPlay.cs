using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Demo input on the player, one frame per FixedUpdate: 5 buttons and 2 axes. With _Record on it
/// keeps the live input, and DataOutput writes it to StreamingAssets/AutoPlay&lt;stage&gt;.bin. With
/// _Play on, OutPutData replaces the input from that stage's file until the recording ends.
/// </summary>
public class AutoPlay : MonoBehaviour
{
    public bool _Play = false;
    public bool _Record = false;

    // 1フレーム = ボタン 1byte + 軸 float×2
    const int FRAME_SIZE = 9;

    private List<byte> _rec = new List<byte>();
    private int _recStage = -1;
    private byte[] _playData;
    private int _playStage = -1;
    private int _playPos;

    static string GetPath(int z_stage)
    {
        return Application.streamingAssetsPath + "/AutoPlay" + z_stage + ".bin";
    }

    public void InputData(bool[] z_buttons, float[] z_axis)
    {
        if (!_Record || _Play)
        {
            return;
        }
        int bits = 0;
        for (int i = 0; i < 5; i++)
        {
            if (z_buttons[i]) { bits |= 1 << i; }
        }
        _rec.Add((byte)bits);
        _rec.AddRange(System.BitConverter.GetBytes(z_axis[0]));
        _rec.AddRange(System.BitConverter.GetBytes(z_axis[1]));
    }

    /// <summary>
    /// Returns true when this frame's input came from the recording.
    /// </summary>
    public bool OutPutData(ref bool[] z_buttons, ref float[] z_axis, int z_stage)
    {
        // 新しいステージの記録は今フレーム分から
        if (_recStage != z_stage && _rec.Count >= FRAME_SIZE)
        {
            _rec.RemoveRange(0, _rec.Count - FRAME_SIZE);
        }
        _recStage = z_stage;
        if (!_Play)
        {
            return false;
        }
        if (_playStage != z_stage)
        {
            _playStage = z_stage;
            _playPos = 0;
            BinaryStream rs = new BinaryStream();
            rs.SetFileNameDirect(GetPath(z_stage));
            _playData = rs.ReadSync() ? rs.GetBuffer() : null;
        }
        if (_playData == null || _playPos + FRAME_SIZE > _playData.Length)
        {
            return false;
        }
        int bits = _playData[_playPos];
        for (int i = 0; i < 5; i++)
        {
            z_buttons[i] = (bits & (1 << i)) != 0;
        }
        z_axis[0] = System.BitConverter.ToSingle(_playData, _playPos + 1);
        z_axis[1] = System.BitConverter.ToSingle(_playData, _playPos + 5);
        _playPos += FRAME_SIZE;
        return true;
    }

    // 記録を書き出して次の記録を始める
    public void DataOutput()
    {
        if (!_Record || _Play || _rec.Count == 0)
        {
            return;
        }
        BinaryStream ws = new BinaryStream();
        ws.SetFileNameDirect(GetPath(_recStage));
        byte[] buf = ws.CreateBuffer(_rec.Count);
        _rec.CopyTo(buf);
        ws.Write();
        _rec.Clear();
    }
}
