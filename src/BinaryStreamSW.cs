/*
 * Subclass of BinaryStream whose overrides match the base bodies: the file name is joined to the
 * persistent data folder or used as given, reads load the whole file into _buffer, and writes
 * replace the file with the buffer.
 */
using System.IO;
using System.Diagnostics;

public class BinaryStreamSW : BinaryStream
{
    public override void SetFileName(string z_name)
    {
        string TMP_PATH = UnityEngine.Application.persistentDataPath;
        _path = TMP_PATH + "/" + z_name;

        UnityEngine.Debug.Log("binary pathname = " + _path);
    }

    public override void SetFileNameDirect(string z_name)
    {
        _path = z_name;

        UnityEngine.Debug.Log("binary pathname = " + _path);
    }


    //subclass impliment
    protected override void ReadWork()
    {
        if (!File.Exists(_path))
        {
            _working = false;
            _buffer = null;
            return;
        }
        _buffer = File.ReadAllBytes(_path);
        _isData = true;

        _working = false;

    }


    protected override void WriteWork()
    {

        // Bufferをファイルに書出す
        FileStream fs = new FileStream(_path, System.IO.FileMode.Create);
        BinaryWriter bw = new BinaryWriter(fs);
        bw.Write(_buffer);
        bw.Close();
        fs.Close();

        _working = false;

    }

}
