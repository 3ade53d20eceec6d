/*
 * Holds one byte buffer bound to a file path and moves it between memory and disk, either on the
 * calling thread or on a thread-pool task. A path is set first with SetFileName or
 * SetFileNameDirect. ReadSync, ReadASync or Write then runs ReadWork or WriteWork, which
 * subclasses may replace. The _working flag is the shared busy marker: the async entry points
 * refuse to start while it is set, and the work methods clear it when they finish. Callers poll
 * isWorking, isCompleted or isData, then take the result from GetBuffer.
 */
using System.Threading.Tasks;
using System.IO;
using System.Diagnostics;
public class BinaryStream
{

    /// <summary>
    /// Busy marker set by the entry points and cleared by ReadWork or WriteWork; ReadASync and
    /// Write return false while it is true.
    /// </summary>
    protected bool _working = false;
    /// <summary>
    /// True only after a read found the file and loaded it; it is reset to false at the start of
    /// each read.
    /// </summary>
    protected bool _isData = false;
    /// <summary>
    /// Task of the last asynchronous read, write or test-data build; isCompleted and isFaulted
    /// query this one task.
    /// </summary>
    private Task _RWTask;

    protected string _path = "";
    protected byte[] _buffer = null;

    //test
    private Stopwatch _sw;
    private int _testProcSeq = 0;
    private int _debugCounter;

    public virtual void SetFileName(string z_name)
    {
        string TMP_PATH = UnityEngine.Application.persistentDataPath;
        // Joined with a forward slash, so "a.bin" becomes the persistent data folder plus
        // "/a.bin".
        _path = TMP_PATH + "/" + z_name;

        UnityEngine.Debug.Log("binary pathname = " + _path);
    }

    public virtual void SetFileNameDirect(string z_name)
    {
        _path = z_name;

        UnityEngine.Debug.Log("binary pathname = " + _path);
    }


    public byte[] CreateBuffer(int z_size)
    {
        // Reuses the existing array when the size matches, so its old contents stay; otherwise a
        // fresh zeroed array replaces it.
        if (_buffer == null || z_size != _buffer.Length)
        {
            _buffer = new byte[z_size];
        }

        return _buffer;
    }


    //sync other mem copy
    public bool ReadSync()
    {
        // Runs ReadWork on the calling thread; the return value is the _isData flag that ReadWork
        // leaves behind.
        _working = true;
        _isData = false;

        ReadWork();
        return _isData;
    }
    //async/
    public bool ReadASync()
    {
        // Returns false without queuing anything while a read or write is marked busy; true means
        // a task was started, not that data was found.
        if (_working == true) return false;

        _working = true;
        _isData = false;

        _RWTask = ReadData();

        return true;
    }
    private async Task ReadData()
    {
        await Task.Run(() =>
        {
            ReadWork();
        });
    }



    //async 書き込みも WriteWork使うのだが・・・
    public bool Write()
    {
        if (_working == true) return false;
        _working = true;
        _RWTask = WriteData();
        return true;
    }
    private async Task WriteData()
    {
        await Task.Run(() =>
        {
            WriteWork();
        });
    }


    //access
    public bool isCompleted()
    {
        return _RWTask.IsCompleted;
    }
    public bool isFaulted()
    {
        return _RWTask.IsFaulted;
    }


    public bool isWorking()
    {
        return _working;
    }

    public bool isData()
    {
        return _isData;
    }


    //subclass impliment
    protected virtual void ReadWork()
    {
        if (!File.Exists(_path))
        {
            _working = false;
            // A missing file clears the buffer, so GetDataSize then reports 0 and isData stays
            // false.
            _buffer = null;
            return;
        }
        // Replaces _buffer with a new array sized to the file, so arrays taken earlier from
        // GetBuffer keep the old data.
        _buffer = File.ReadAllBytes(_path);

        _isData = true;

        _working = false;
    }


    protected virtual void WriteWork()
    {
        // Bufferをファイルに書出す
        FileStream fs = new FileStream(_path, System.IO.FileMode.Create);
        BinaryWriter bw = new BinaryWriter(fs);
        // Writes the raw bytes with no length prefix; FileMode.Create has already truncated any
        // existing file.
        bw.Write(_buffer);
        bw.Close();
        fs.Close();

        _working = false;
    }

    public int GetDataSize()
    {
        if (_buffer == null) return 0;
        return _buffer.Length;
    }

    public byte[] GetBuffer()
    {
        return _buffer;
    }

    public byte[] GetCreateBuffer(int z_size)
    {
        CreateBuffer(z_size);

        // Returns the same array that CreateBuffer prepared.
        return _buffer;
    }

    //Test
    private void makeTestData()
    {
        _RWTask = AsyncMakeTestData();
    }
    private async Task AsyncMakeTestData()
    {
        await Task.Run(() =>
        {
            MakeTestData();
        });
    }
    private void MakeTestData()
    {
        int XDimension= 256;
        int YDimension = 0x10000;
        // 256 x 65536 gives a 16,777,216-byte buffer in which each 256-byte row counts 0 to 255.
        int MemSize = XDimension * YDimension;

        _buffer = new byte[MemSize];

        int Loopindex = 0;
        for (int y = 0; y < YDimension; y++)
        {
            for (int x = 0; x < XDimension; x++)
            {
                _buffer[Loopindex] = (byte)x;
                Loopindex++;
            }
        }
    }

    public int TestProc()
    {
        // A per-frame step machine: state 0 idles for 201 calls, 1 builds test data asynchronously
        // and sets the file name, 2 waits for that build then starts Write, 3 waits for the write
        // and moves to 100, where no case acts.
        switch (_testProcSeq)
        {
            case 0:
                _debugCounter++;
                if (_debugCounter > 200) _testProcSeq++;
                break;
            case 1:
                _sw = new Stopwatch();
                _sw.Start();

                makeTestData();
                SetFileName("bntest.bin");

                _sw.Stop();

                UnityEngine.Debug.Log("make time = " + _sw.ElapsedMilliseconds);

                _debugCounter = 0;
                _sw.Reset();
                _sw.Start();//再計測スタート

                _testProcSeq++;
                break;
            case 2:
                // At this point _RWTask is the test-data task started in state 1.
                if (isCompleted() == true)
                {
                    _sw.Stop();//計測終了
                    UnityEngine.Debug.Log("frameTime = " + _sw.ElapsedMilliseconds + " ms");

                    _sw.Reset();
                    _sw.Start();//再計測スタート

                    Write();

                    _sw.Stop();//計測終了
                    UnityEngine.Debug.Log("setting time = " + _sw.ElapsedMilliseconds + " ms / frame = " + _debugCounter + "/flag:" + _working );

                    _sw.Reset();
                    _sw.Start();//再計測スタート

                    _testProcSeq++;
                }
                break;
            case 3:
                // After Write, _RWTask is the write task, so this waits for the file to be written
                // while _debugCounter counts the frames spent waiting.
                if (isCompleted() == true)
                {
                    _sw.Stop();//計測終了
                    UnityEngine.Debug.Log("write time = " + _sw.ElapsedMilliseconds + " ms / frame = " + _debugCounter + "/flag:" + _working);
                    _testProcSeq = 100;
                }
                _debugCounter++;
                break;
        }
        return _testProcSeq;
    }
}
