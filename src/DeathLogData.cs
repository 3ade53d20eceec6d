/*
 * Keeps up to 50 death positions for each of 40 stages in per-stage ring buffers and stores them
 * in "DRdata.bin" through BinaryStream. Init must run first: it builds the empty stages and reads
 * the file synchronously. AddNewLog fills a stage and then overwrites its oldest entry. GetLog
 * reads entries oldest first. Save encodes every non-empty stage into the stream's buffer and
 * writes it.
 */
using UnityEngine;


public class DeathLogData
{
	public bool _isWorking;
    private static int _stageMax = 40;
    private static int _dataMax = 50;
	private Stage[] _logData;
	private BinaryStream _RWinterface;
	private int _decodeCounter;

	//--------
	private static string _DethLogFileName = "DRdata.bin";



	public void Init()
    {
		_logData = new Stage[_stageMax];
		for (int i=0; i< _stageMax; i++)
		{
			_logData[i] = new Stage(i);
		}

		_RWinterface = new BinaryStream();

        _isWorking = true;
        FirstLoad();
	}
	private void Update()
	{
	}
	public class DeathLogST
	{
		/// <summary>
		/// One entry takes six bytes: stage, slot, then x and y, each as a 16-bit little-endian
		/// value of (v + 32) * 100, so x = 1.5 becomes 3350, bytes 0x16, 0x0D.
		/// </summary>
		public static int _serSize = 6;
		public int _stageID { get; set; }
		public int _offset { get; set; }
		public float _x { get; set; }
		public float _y { get; set; }

		/// <summary>
		/// Fills the first six bytes of a new eight-byte array.
		/// </summary>
		public byte[] selialize()
		{
			byte[] buf = new byte[_serSize+2];

			int z_ofs = 0;
			selialize(buf, ref z_ofs);
			return buf;
		}
		public void selialize(byte[] z_buf, ref int z_ofs)
		{
			z_buf[z_ofs] = (byte)(_stageID);
			z_buf[z_ofs + 1] = (byte)(_offset);

			int velue = (int)((_x + 32.0f) * 100.0f);
			int velue2 = (int)((_y + 32.0f) * 100.0f);

			z_buf[z_ofs + 2] = (byte)(velue & 0xff);
			z_buf[z_ofs + 3] = (byte)((velue >> 8) & 0xff);
			z_buf[z_ofs + 4] = (byte)(velue2 & 0xff);
			z_buf[z_ofs + 5] = (byte)((velue2 >> 8) & 0xff);

			z_ofs += _serSize;
		}

		public void deserialize(byte[] z_buf, int z_ofs = 0)
		{
			_stageID = (int)(z_buf[z_ofs]);
			_offset = (int)(z_buf[z_ofs + 1]);

			int velue = z_buf[z_ofs + 2] + (z_buf[z_ofs + 3] << 8);
			int velue2 = z_buf[z_ofs + 4] + (z_buf[z_ofs + 5] << 8);

			_x = (((float)velue) / 100.0f) - 32.0f;
			_y = (((float)velue2) / 100.0f) - 32.0f;
		}
	}
	private class Stage
	{
		public int _stageID { get; set; }
		public int _max { get; set; }
		public int _ofs { get; set; }

		public DeathLogST[] _data;
		public Stage(int z_id)
        {
			_stageID = z_id;

			_data = new DeathLogST[_dataMax];

			for (int i = 0; i < _dataMax; i++)
			{
				_data[i] = new DeathLogST();
				_data[i]._offset = i;
				_data[i]._stageID = z_id;
			}
		}
		/// <summary>
		/// Bytes for a non-empty stage: a four-byte header record plus seven bytes per entry (type
		/// byte and entry), so 3 entries take 25.
		/// </summary>
		public int CulcSerialDataLength()
        {
			int ret = 0;
			if  (_max>0)
            {
				ret += 4;
				ret += (DeathLogST._serSize + 1) * _max;
			}
			return ret;
        }
	}

	private void FirstLoad()
	{
		_RWinterface.SetFileName(_DethLogFileName);
		_RWinterface.ReadSync();
		
		// Without file data every stage stays empty.
		if (!_RWinterface.isData())
		{
			_isWorking = false;
			return;
		}

		byte[] indata = _RWinterface.GetBuffer();
		int datalen = indata.Length;

		try
		{
			Decode(indata, datalen);
		}
		catch (System.IndexOutOfRangeException)
		{
			// 壊れた記録は捨てて空から始める
			for (int i = 0; i < _stageMax; i++)
			{
				_logData[i] = new Stage(i);
			}
		}
		_isWorking = false;
		return;
	}
	/// <summary>
	/// Skips the four-byte length header and reads typed records until z_size. Type 1 sets a
	/// stage's _ofs and _max, type 2 reads one entry, and type 0 skips one byte. Bad stage or slot
	/// numbers throw IndexOutOfRangeException, which FirstLoad catches.
	/// </summary>
	private void Decode(byte[] z_data, int z_size)
	{
		_decodeCounter = 0;
		_decodeCounter += 4;
		while (_decodeCounter < z_size)
		{
			byte bType = z_data[_decodeCounter++];
			int iStage;
			switch (bType)
			{
				case 0:
					_decodeCounter++;
					break;
				case 1:		// 基本情報
					iStage = z_data[_decodeCounter++];
                    _logData[iStage]._ofs = z_data[_decodeCounter++];
                    _logData[iStage]._max = z_data[_decodeCounter++];
 					break;
				case 2:
					{
						int offs = _decodeCounter;
						int iStage2 = z_data[offs++];
						int iOfs = z_data[offs++];

						// Passes _decodeCounter, not offs, because the entry's own first two bytes
						// are the stage and slot.
						_logData[iStage2]._data[iOfs].deserialize(z_data, _decodeCounter);
						_decodeCounter += DeathLogST._serSize;
					}
					break;
				default:
					break;
			}
		}
	}


	private int CulcSerialDataLength()
    {
		{
			int ret = 0;
			for (int i=0; i<_stageMax; i++)
            {
				ret += _logData[i].CulcSerialDataLength();
			}
			return ret;
		}
	}
    //--------------

	public void AddNewLog(int z_stage , float z_x , float z_y)
    {
        // Appends while the stage holds fewer than 50 entries. Once full, nowMax is 50: the slot
        // at _ofs, which is the oldest, is overwritten and _ofs moves on by one modulo 50.
        Stage wk = _logData[z_stage];
		int nowMax = wk._max ;
		int ofs = wk._ofs;

		if (nowMax < _dataMax)
        {
			int now = nowMax;
			_logData[z_stage]._data[now]._x = z_x;
			_logData[z_stage]._data[now]._y = z_y;
			_logData[z_stage]._max++;
		}
		else
        {
			int now = ofs;
			_logData[z_stage]._data[now]._x = z_x;
			_logData[z_stage]._data[now]._y = z_y;
			ofs++;
			ofs %= nowMax;
			_logData[z_stage]._ofs = ofs;
        }
	}
	//--------------
	public int GetLogMax(int z_stage)
    {
		return _logData[z_stage]._max;
	}

	//--------------
	public DeathLogST GetLog(int z_stage , int z_ofs)
    {
		// Adds the ring start, so z_ofs 0 is the oldest entry; with _ofs 10, z_ofs 45 reads slot
		// 5.
		int ofs = z_ofs + _logData[z_stage]._ofs;
		ofs %= _dataMax;

		return _logData[z_stage]._data[ofs];
	}


	//-------------------
	private int makeSaveData()
    {
		int len = CulcSerialDataLength();
		len += 4;
		byte[] buf = _RWinterface.CreateBuffer(len);
		int ofs = 4;

		for (int i = 0; i < _stageMax; i++)
		{
			Stage wk = _logData[i];
			int max = wk._max;
			if (max > 0)
            {
				buf[ofs++] = 1;
				buf[ofs++] = (byte)(i);
				buf[ofs++] = (byte)(wk._ofs);
				buf[ofs++] = (byte)(wk._max);

				for (int j = 0; j < max; j++)
				{
					buf[ofs++] = 2;

					var outData = wk._data[j];
					outData.selialize(buf,ref ofs);
				}
			}
		}

		// Total length, header included, stored little-endian.
		buf[0] = (byte)(len & 0xff);
		buf[1] = (byte)((len >> 8) & 0xff);
		buf[2] = (byte)((len >> 16) & 0xff);
		buf[3] = (byte)((len >> 24) & 0xff);

		return len;
	}
	public void Save()
	{
		makeSaveData();

		_RWinterface.Write();
	}
	/// <summary>
	/// Reports busy while the first load runs or while the stream is still working.
	/// </summary>
	public bool isWorking()
	{
		if (_isWorking) { return true; }
		if (_RWinterface.isWorking()) { return true; }
		return false;
	}
}
