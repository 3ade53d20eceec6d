/*
 * Holds game progress and settings (ranked high scores, reached stages per difficulty, packed
 * blood-point nibbles, color flag bits, trophies with packed date and time, items, options, key
 * bindings and DRM date slots), and turns them into JSON through Unity's JsonUtility or into a
 * tagged binary stream. DataSerialize builds the stream by repeatedly growing one byte array: an
 * 8-byte zero lead, then for each section a NEXT_ARRAY_LOOP marker carrying a record count,
 * followed by that many tagged records. DataDeSerialize reads the buffer last set by
 * RegistSaveData or DataSerialize. It alternates between reading one marker and reading the
 * announced number of records, dispatching each record by tag to a Decode helper that advances a
 * shared read offset. Key bindings move between InputEX and _keyBind only through InputReserve and
 * InputRestore.
 */
using UnityEngine;

[System.Serializable]
public class SaveDataBlock
{
    /// <summary>
    /// Each tag is written by BitConverter as a 4-byte int ahead of its record. DataSerialize emits
    /// only HI_SC_ID, the three STAGE tags, BLOOD_PT, TR_ENABLE, ITEMS, EX_COLORS, OPTIONS, KEY_ID
    /// and NEXT_ARRAY_LOOP, and the reader's switch handles exactly those. Any other value read as
    /// a tag falls to the switch's default.
    /// </summary>
    public enum DATA_TYPE_TAG
    {
        NON = 0,

        HI_SC_ID = 100,
        STAGE_N = 200,
        STAGE_E = 201,
        STAGE_VE = 202,

        TR_ENABLE = 300,
        TR_DATE = 301,
        TR_TIME = 302,

        OPTIONS = 400,
        ITEMS = 500,

        EX_COLORS = 501,

        KEY_ID = 600,
        KEY_INPUT = 601,
        KEY_OUT_0 = 602,
        KEY_OUT_1 = 603,

        BLOOD_PT = 700,

        DRM = 10000,

        ANGOU = 20000,

        NEXT_ARRAY_LOOP = 30000,
    };

    /// <summary>
    /// Only the first HI_SCORE_MAX slots of the 30-slot _hiScore are ranked by UpdateHiScore and
    /// written by DataSerialize. Slots 20 to 29 are reachable only through SetHiScore, GetHiScore
    /// and DecodeHiScore.
    /// </summary>
    public const int HI_SCORE_MAX = 20;
    /// <summary>
    /// Each reach array is this many bytes. In the stream it sits at offset 1 of a 32-byte stage
    /// block.
    /// </summary>
    public const int MAX_REACH_BYTE_SIZE = 8;
    public const int TOROPHY_MAX = 20;
    public const int OPTION_MAX = 20;
    public const int ITEM_MAX = 32;
    public const int KEY_MAX = 16;
    /// <summary>
    /// _drm holds DRM_VOLM ints. The time for id n is stored at n + DRM_ID_OFS, so valid ids are 0
    /// to 7.
    /// </summary>
    public const int DRM_VOLM = 16;
    public const int DRM_ID_OFS = 8;

    /// <summary>
    /// Entries are structs, so element fields can be assigned in place and whole-element assignment
    /// copies the values.
    /// </summary>
    [SerializeField]
    public HI_SCORE_ST[] _hiScore = new HI_SCORE_ST[30];

    /// <summary>
    /// Overwrites the slot directly, without reordering other entries, and zeroes _body and
    /// _umbrella. z_index must be 0 to 29 or the array access throws.
    /// </summary>
    public void SetHiScore(int z_index, string z_name, int z_stage, float z_time, int z_score) 
    {
        _hiScore[z_index]._name     = z_name;
        _hiScore[z_index]._stage    = z_stage;
        _hiScore[z_index]._time     = z_time;
        _hiScore[z_index]._score    = z_score;

        _hiScore[z_index]._body    = 0;
        _hiScore[z_index]._umbrella = 0;

       return;
    }

    /// <summary>
    /// Runs the five-argument form first so that its zeroing of _body and _umbrella happens before
    /// the real values are written.
    /// </summary>
    public void SetHiScore(int z_index, string z_name, int z_stage, float z_time, int z_score, int z_body, int z_umbrella) 
    {
        SetHiScore(z_index, z_name, z_stage, z_time, z_score);
        _hiScore[z_index]._body    = z_body;
        _hiScore[z_index]._umbrella = z_umbrella;

       return;
    }

    /// <summary>
    /// Inserts into the descending top-20 list and returns the slot used, or -1. Example with
    /// scores [500,300,100,0,...] and a new score of 300: the first slot where 300 &gt;= existing
    /// is 1, entries 1..18 move down one, and slot 1 takes the new score. The result is
    /// [500,300(new),300,100,...]. Ties therefore rank above the older equal score.
    /// </summary>
    public int UpdateHiScore(string z_name, int z_stage, float z_time, int z_score) {
        // A score of zero is never recorded, even into empty slots, whose scores are 0.
        if (z_score == 0) {     
            return -1;
        }

        int chk_index = -1;
        // The chk_index == -1 guard keeps the first matching slot. Later slots that also satisfy
        // >= do not replace it.
        for (int i = 0; i < HI_SCORE_MAX; i++) {
            if ((z_score >= _hiScore[i]._score) && (chk_index == -1)) {
                chk_index = i;
            }
        }

        // The score is below all 20 entries, so nothing changes.
        if (chk_index == -1) {
            return -1;
        }

        // Walks from the bottom up so each entry is copied before it is overwritten. Slot 19 falls
        // off the list.
        for (int i = (HI_SCORE_MAX - 1); i > chk_index; i--) {
            _hiScore[i] = _hiScore[i-1];
        }

        // _body and _umbrella are not written here. After the shift, chk_index still holds the
        // values of the entry that was moved down, so those two fields keep that entry's values
        // unless the six-argument overload sets them.
        _hiScore[chk_index]._name   = z_name;
        _hiScore[chk_index]._stage  = z_stage;
        _hiScore[chk_index]._time   = z_time;
        _hiScore[chk_index]._score  = z_score;

        return chk_index;
     }

    /// <summary>
    /// Sets _body and _umbrella only when the score was placed. On -1 nothing is written.
    /// </summary>
    public int UpdateHiScore(string z_name, int z_stage, float z_time, int z_score, int z_body, int z_umbrella) {
        int chk_index = UpdateHiScore(z_name, z_stage, z_time, z_score);
        if (chk_index != -1) {
            _hiScore[chk_index]._body = z_body;
            _hiScore[chk_index]._umbrella = z_umbrella;
        }
        return chk_index;
    }


    /// <summary>
    /// Returns a copy of the struct, so changes to the result do not reach _hiScore.
    /// </summary>
    public HI_SCORE_ST GetHiScore(int z_index) 
    {
        return _hiScore[z_index];
    }

    /// <summary>
    /// One _maxStage value is shared by all difficulties. DataSerialize writes it into every stage
    /// block, and each DecodeStage call overwrites it.
    /// </summary>
    public int _maxStage = 0;
    public byte[] _reachStageN  = new byte[MAX_REACH_BYTE_SIZE];
    public byte[] _reachStageVE = new byte[MAX_REACH_BYTE_SIZE];
    public byte[] _reachStageE  = new byte[MAX_REACH_BYTE_SIZE];

    public void SetMaxStage(int z_stage) {
        _maxStage = z_stage;
    }

    public int GetMaxStage() {
        return _maxStage;
    }

    /// <summary>
    /// Copies at most 8 bytes into the array chosen by z_rank. Any rank other than VERY_EASY or
    /// EASY goes to the NORMAL array. A shorter input leaves the trailing bytes unchanged, and a
    /// null input throws on Length.
    /// </summary>
    public void SetReachStage(byte[] z_st, GameDirector.DIFF_ST z_rank = GameDirector.DIFF_ST.NORMAL) {
        int cnt = z_st.Length;
        if (z_rank == GameDirector.DIFF_ST.VERY_EASY) {
            if (cnt > _reachStageVE.Length) {
                cnt = _reachStageVE.Length;
            }
            System.Array.Copy(z_st, _reachStageVE, cnt);
        
        } else if (z_rank == GameDirector.DIFF_ST.EASY) {
        
            if (cnt > _reachStageE.Length) {
                cnt = _reachStageE.Length;
            }
            System.Array.Copy(z_st, _reachStageE, cnt);

        } else {
            if (cnt > _reachStageN.Length) {
                cnt = _reachStageN.Length;
            }
            System.Array.Copy(z_st, _reachStageN, cnt);
        }
    }

    public void ResetReachStage() 
    {
        for (int i = 0; i < _reachStageN.Length; i++) {
            _reachStageN[i] = 0;
        }
        for (int i = 0; i < _reachStageE.Length; i++) {
            _reachStageE[i] = 0;
        }
        for (int i = 0; i < _reachStageVE.Length; i++) {
            _reachStageVE[i] = 0;
        }
    }

    /// <summary>
    /// Returns the stored array itself, not a copy, so writes by the caller change the saved data.
    /// </summary>
    public byte[] GetReachStage(GameDirector.DIFF_ST z_rank = GameDirector.DIFF_ST.NORMAL) 
    {
        if (z_rank == GameDirector.DIFF_ST.VERY_EASY) {
           return _reachStageVE;
        } else if (z_rank == GameDirector.DIFF_ST.EASY) {
            return _reachStageE;
        }
        return _reachStageN;
    }

    /// <summary>
    /// Holds 64 four-bit slots, two per byte. Even indexes use the low nibble and odd indexes the
    /// high nibble. Within a nibble, bits 0 to 2 hold the value (0 to 7) and bit 3 marks the slot
    /// as written.
    /// </summary>
    public byte[] _BloodPoint = new byte[32];

    public void ResetBloodPoint() 
    {
        for (int i = 0; i < _BloodPoint.Length; i++) {
            _BloodPoint[i] = 0;
        }
    }

    public byte[] GetBloodPointList() {
        return _BloodPoint;
    }

    /// <summary>
    /// Example: z_index 5 uses byte 2 and its high nibble. For a byte of 0xB3, shifting right by 4
    /// gives 0xB, and masking with 7 gives 3. The written flag is dropped from the result. Valid
    /// indexes are 0 to 63.
    /// </summary>
    public int GetBloodPoint(int z_index) {
        int index = z_index / 2;
        int mask = z_index % 2;

        int value = _BloodPoint[index];

        if (mask == 1) {
            value = value >> 4;
        }
        value &= 7;
        return value;
    }

    /// <summary>
    /// Stores z_data in slot z_index and sets that slot's written flag. With z_newDataOnly, a slot
    /// whose flag is already set is left untouched.
    /// </summary>
    public void SetBloodPoint(int z_index, byte z_data, bool z_newDataOnly) 
    {
        int index = z_index / 2;
        int mask = z_index % 2;

        byte worker = _BloodPoint[index];
        if (mask == 0) {
            // Isolates bit 3, the flag of the low nibble.
            worker &= 8;
            if ((z_newDataOnly == true) && (worker != 0)) {
                return;
            }
            // Adding 8 sets the flag bit in the nibble being written. For example, a value of 5
            // becomes 13 (0xD).
            z_data += 8;

            // Clears only the low nibble, so the odd slot sharing this byte keeps its value.
            _BloodPoint[index] &= 0xf0;
            _BloodPoint[index] |= z_data;
        } else {

            // Bit 7 (128) is the flag of the high nibble.
            worker &= 128;
            if ((z_newDataOnly == true) && (worker != 0)) {
                return;
            }
            z_data += 8;
            int nval;

            // Keeps the low nibble. For example, index 3 with data 5 writes 0xD0 into the high
            // half of byte 1.
            _BloodPoint[index] &= 0x0f;
            nval = z_data << 4;
            _BloodPoint[index] |= (byte)nval;
        }
    }

    /// <summary>
    /// z_index here is a byte index (0 to 31), not a slot. The byte sets both slots 2*z_index and
    /// 2*z_index+1 at once, flags included.
    /// </summary>
    public void SetBloodPointPair(int z_index, byte z_data) 
    {
        _BloodPoint[z_index] = z_data;
    }

    /// <summary>
    /// 64 on/off flags stored 8 per byte. Flag id n is bit n%8 of byte n/8.
    /// </summary>
    public byte[] _exColors = new byte[8];

    /// <summary>
    /// Example: z_id 13 gives byte 1 and bit 5, mask 0x20. Ids of 64 and above are ignored.
    /// </summary>
    public void SetExColor(int z_id) {
        int ch = (z_id / 8);
        int idx = z_id % 8;

        if (ch >= _exColors.Length) {
            return;
        }

        byte set_mask = (byte)(1 << idx);
        _exColors[ch] |= set_mask;
    }

    public void ClearExColor(int z_id) {
        int ch = (z_id / 8);
        int idx = z_id % 8;

        if (ch >= _exColors.Length) {
            return;
        }

        int clear_mask = (1 << idx);
        // ~ yields an int, so the result is cast back to byte before the AND, which clears just
        // that bit.
        _exColors[ch] &= (byte)(~clear_mask);
    }

    /// <summary>
    /// Uses the same mapping as SetExColor and reports false for ids past the 8 bytes.
    /// </summary>
    public bool isOnExColor(int z_id) {
        int ch = (z_id / 8);
        int idx = z_id % 8;

        if (ch >= _exColors.Length) {
            return false;
        }
        int check_mask = (1 << idx);
        int chk = (byte)(_exColors[ch] & check_mask);

        if (chk == 0) {
            return false;
        }
        return true;
    }

    public void ExColorAllClear() {
        int cnt = _exColors.Length;
        for (int i = 0; i < cnt; i++) {
            _exColors[i] = 0;
        }
    }

    public byte[] GetExColorArray() {
        return _exColors;
    }

    /// <summary>
    /// Writes the raw byte, setting flags 8*z_ch to 8*z_ch+7 together. z_ch is not range-checked.
    /// </summary>
    public void SetExColorByte(int z_ch, byte z_data) {
        _exColors[z_ch] = z_data;
    }


    /// <summary>
    /// _torophys, _torophysDate and _torophysTime are parallel arrays indexed by the same trophy
    /// id, and the stream writes them together in one record.
    /// </summary>
    public int[] _torophys = new int[TOROPHY_MAX];
    public int[] _options = new int[OPTION_MAX];
    public int[] _torophysDate = new int[TOROPHY_MAX];
    public int[] _torophysTime = new int[TOROPHY_MAX];
    public int[] _items = new int[ITEM_MAX];


    public void SetTrophys(int z_id, int z_val) {
        _torophys[z_id] = z_val;
    }

    public int GetTrophys(int z_id) {
        return _torophys[z_id];
    }


    /// <summary>
    /// Packs the date as decimal digits y*10000 + m*100 + d, and the time as h*100 + mm. For
    /// example, 13:05 becomes 1305.
    /// </summary>
    public void SetAchiveDate(int z_id, int z_y, int z_m, int z_d, int z_h, int z_mm) {
        int data;
        int time;
        data = z_y * 10000 + z_m * 100 + z_d;

        time = z_h*100 + z_mm;

        _torophysDate[z_id] = data;
        _torophysTime[z_id] = time;
    }

    /// <summary>
    /// Stores values that are already packed, such as those read back through GetTrophysDate and
    /// GetTrophysTime.
    /// </summary>
    public void SetAchiveDateDirect(int z_id, int z_y, int z_t) {
        _torophysDate[z_id] = z_y;
        _torophysTime[z_id] = z_t;
    }


    public void SetItem(int z_id, int z_val) {
        _items[z_id] = z_val;
    }

    public int GetItem(int z_id) {
        return _items[z_id];
    }


    public int GetTrophysDate(int z_id) {
        return _torophysDate[z_id];
    }

    public int GetTrophysTime(int z_id) {
        return _torophysTime[z_id];
    }

    public void SetOptions(int z_id, int z_val) {
        _options[z_id] = z_val;
    }

    public int GetOptions(int z_id) {
        return _options[z_id];
    }

    /// <summary>
    /// Copies the 16 live bindings from InputEX into _keyBind. DataSerialize and GetJsonData read
    /// only _keyBind, so bindings reach the saved data only after this has run.
    /// </summary>
    public void InputReserve() 
    {
        for (int i = 0; i < KEY_MAX; i++) {
            InputEX.KEY_BIND hi_key = InputEX.GetKeyBind(i);
            _keyBind[i]._input  = hi_key._input;
            _keyBind[i]._out0   = hi_key._output1;
            _keyBind[i]._out1   = hi_key._output2;
        }
    }

    /// <summary>
    /// Pushes _keyBind back into InputEX. After DataDeSerialize, the loaded bindings take effect
    /// only once this is called.
    /// </summary>
    public void InputRestore() 
    {
        for (int i = 0; i < KEY_MAX; i++) {
            InputEX.SetKeyBind(i, _keyBind[i]._input, _keyBind[i]._out0, _keyBind[i]._out1);
        }
    }

    public HI_KEYCONF_ST GetKeyConfig(int z_id) 
    {
        return _keyBind[z_id];
    }

    public void SetkeyConfig(int z_id, string z_a, string z_b, string z_c) 
    {
        _keyBind[z_id]._input   = z_a;
        _keyBind[z_id]._out0    = z_b;
        _keyBind[z_id]._out1    = z_c;
    }

    /// <summary>
    /// Elements start as default structs with null strings. The KEY_ID writer treats null the same
    /// as empty.
    /// </summary>
    public HI_KEYCONF_ST[] _keyBind = new HI_KEYCONF_ST[KEY_MAX];


    [System.Serializable]
    public struct HI_SCORE_ST 
    {
        public string   _name;
        public float    _time;
        public int      _stage;
        public int      _score;
        public int      _body;
        public int      _umbrella;
    }

    [System.Serializable]
    public struct HI_KEYCONF_ST 
    {
        public string   _input;
        public string   _out0;
        public string   _out1;
    }

   
    
    /// <summary>
    /// JsonUtility serializes the public fields. The private _binaryData and _decodeLoop have no
    /// SerializeField, so they are left out.
    /// </summary>
    public string GetJsonData() 
    {
        return JsonUtility.ToJson(this);
    }

    
    //  ここからバイナリデータ操作
    public int[] _drm = new int[DRM_VOLM];      // 0 - 7 date 8-15 time

    /// <summary>
    /// Uses the same decimal packing as SetAchiveDate. The date goes to _drm[z_id] and the time to
    /// _drm[z_id + 8]. These values appear in the JSON but not in the binary stream.
    /// </summary>
    public void SetDRMDate(int z_id, int z_y, int z_m, int z_d, int z_h, int z_mm) {
        int data;
        int time;
        data = z_y * 10000 + z_m * 100 + z_d;

        time = z_h*100 + z_mm;

        _drm[z_id] = data;
        _drm[z_id + DRM_ID_OFS] = time;
    }

    public void SetDRMDateDirect(int z_id, int z_y, int z_t) {
        _drm[z_id] = z_y;
        _drm[z_id + DRM_ID_OFS] = z_t;
    }

    public int GetDRMDate(int z_id) {
        return _drm[z_id];
    }

    public int GetDRMTime(int z_id) {
        return _drm[z_id + DRM_ID_OFS];
    }


    public int _angou = 0;

    public void SetAngouType(int z_type) {
        _angou = z_type;
    }

    /// <summary>
    /// The argument is not used. The single stored _angou value is always returned.
    /// </summary>
    public int GetAngouType(int z_type) {
        return _angou;
    }

    /// <summary>
    /// Holds the last stream built by DataSerialize or passed to RegistSaveData. DataDeSerialize
    /// reads from it and GetBinaryData returns it.
    /// </summary>
    private byte[] _binaryData;
    
    /// <summary>
    /// The width in bytes of each tag and loop count that DataDeSerialize steps over.
    /// </summary>
    public const int DATA_PER_BYTE = 4;

    /// <summary>
    /// Sections are written in a fixed order, each as a marker and count followed by that many
    /// records. Every append allocates a new array holding the old bytes plus the new record.
    /// </summary>
    public void DataSerialize()
    {
        int loop_cnt;

        // The stream opens with 8 zero bytes, which the reader skips by starting at offset 8.
        byte[] working = new byte[8];
        loop_cnt = 20;
        working = LoopCountArrayIn(working, loop_cnt);

        for (int i = 0; i < loop_cnt; i++) {
            // Record layout: tag, slot id, name byte count, UTF-8 name, float time, stage, score.
            // _body and _umbrella are not written. Every _name from 0 to 19 must be non-null,
            // because Encoding.UTF8.GetByteCount throws on null.
            byte[] header   = System.BitConverter.GetBytes((int)DATA_TYPE_TAG.HI_SC_ID);
            byte[] id       = System.BitConverter.GetBytes(i);

            // The prefix holds the UTF8 byte count of the payload;
            // the reader consumes exactly as many bytes as the prefix says.
            byte[] name_size= System.BitConverter.GetBytes(System.Text.Encoding.UTF8.GetByteCount(_hiScore[i]._name));
            byte[] name     = System.Text.Encoding.UTF8.GetBytes(_hiScore[i]._name);

            byte[] time     = System.BitConverter.GetBytes((float)_hiScore[i]._time);
            byte[] st       = System.BitConverter.GetBytes(_hiScore[i]._stage);
            byte[] sc       = System.BitConverter.GetBytes(_hiScore[i]._score);

            // For the name "AB", the record adds 4+4+4+2+4+4+4 = 26 bytes to working.
            byte[] tmp_a = new byte[
                header.Length +
                id.Length + 
                name_size.Length +
                name.Length +
                time.Length +
                st.Length +
                sc.Length +
                working.Length
            ];

            int ofs_tmp = 0;
            int rng_tmp = 0;

            // working goes in first, so the new record always lands after everything written so
            // far.
            MargeArray(working,     tmp_a,  ref ofs_tmp,    ref rng_tmp);
            MargeArray(header,      tmp_a,  ref ofs_tmp,    ref rng_tmp);
            MargeArray(id,          tmp_a,  ref ofs_tmp,    ref rng_tmp);
            MargeArray(name_size,   tmp_a,  ref ofs_tmp,    ref rng_tmp);
            MargeArray(name,        tmp_a,  ref ofs_tmp,    ref rng_tmp);
            MargeArray(time,        tmp_a,  ref ofs_tmp,    ref rng_tmp);
            MargeArray(st,          tmp_a,  ref ofs_tmp,    ref rng_tmp);
            MargeArray(sc,          tmp_a,  ref ofs_tmp,    ref rng_tmp);

            working = tmp_a;
        }

        Debug.Log("==> DataSerialize STAGE_N");
        loop_cnt = 1;
        working = LoopCountArrayIn(working, loop_cnt);

        for (int i = 0; i < loop_cnt; i++) {

            byte[] header       = System.BitConverter.GetBytes((int)DATA_TYPE_TAG.STAGE_N);
            // Each stage section uses a fixed 32-byte region after the tag: byte 0 is _maxStage,
            // bytes 1 to 8 are the reach array, and the rest stays zero. DecodeStage skips exactly
            // 32 bytes.
            byte[] tmp_a        = new byte[
                32 +
                header.Length +
                working.Length
            ];

            // The cast keeps only the low 8 bits, so a _maxStage above 255 is stored modulo 256.
            byte stage = (byte)_maxStage;

            int ofs_tmp = 0;
            int rng_tmp = 0;

            MargeArray(working,                     tmp_a, ref ofs_tmp, ref rng_tmp);
            MargeArray(header,                      tmp_a, ref ofs_tmp, ref rng_tmp);
            // After MargeArray, ofs_tmp + rng_tmp is the first free byte, just past the header.
            tmp_a[ofs_tmp + rng_tmp] = stage;
            System.Array.Copy(_reachStageN,     0, tmp_a, ofs_tmp + rng_tmp + 1, MAX_REACH_BYTE_SIZE);

            working = tmp_a;
        }

        Debug.Log("==> DataSerialize STAGE_E");
        loop_cnt = 1;
        working = LoopCountArrayIn(working, loop_cnt);

        for (int i = 0; i < loop_cnt; i++) {

            byte[] header       = System.BitConverter.GetBytes((int)DATA_TYPE_TAG.STAGE_E);
            byte[] tmp_a        = new byte[
                32 +
                header.Length +
                working.Length
            ];

            byte stage = (byte)_maxStage;

            int ofs_tmp = 0;
            int rng_tmp = 0;

            MargeArray(working,                     tmp_a, ref ofs_tmp, ref rng_tmp);
            MargeArray(header,                      tmp_a, ref ofs_tmp, ref rng_tmp);
            tmp_a[ofs_tmp + rng_tmp] = stage;
            System.Array.Copy(_reachStageE,     0, tmp_a, ofs_tmp + rng_tmp + 1, MAX_REACH_BYTE_SIZE);

            working = tmp_a;
        }

        Debug.Log("==> DataSerialize STAGE_VE");
        loop_cnt = 1;
        working = LoopCountArrayIn(working, loop_cnt);

        for (int i = 0; i < loop_cnt; i++) {

            byte[] header       = System.BitConverter.GetBytes((int)DATA_TYPE_TAG.STAGE_VE);
            byte[] tmp_a        = new byte[
                32 +
                header.Length +
                working.Length
            ];

            byte stage = (byte)_maxStage;

            int ofs_tmp = 0;
            int rng_tmp = 0;

            MargeArray(working,                     tmp_a, ref ofs_tmp, ref rng_tmp);
            MargeArray(header,                      tmp_a, ref ofs_tmp, ref rng_tmp);
            tmp_a[ofs_tmp + rng_tmp] = stage;
            System.Array.Copy(_reachStageVE,     0, tmp_a, ofs_tmp + rng_tmp + 1, MAX_REACH_BYTE_SIZE);

            working = tmp_a;
        }

        Debug.Log("==> DataSerialize BLOOD_PT");
        loop_cnt = 1;
        working = LoopCountArrayIn(working, loop_cnt);

        for (int i = 0; i < loop_cnt; i++) {
            byte[] header   = System.BitConverter.GetBytes((int)DATA_TYPE_TAG.BLOOD_PT);

            // The region is 40 bytes: a leading 0, the 32 blood-point bytes, then 7 zero bytes.
            // DecodeBloodPoint skips all 40.
            byte[] tmp_a    = new byte[
                40 +
                header.Length +
                working.Length
            ];
            int ofs_tmp = 0;
            int rng_tmp = 0;
            
            MargeArray(working,     tmp_a,  ref ofs_tmp,    ref rng_tmp);
            MargeArray(header,      tmp_a,  ref ofs_tmp,    ref rng_tmp);

            int datalen = _BloodPoint.Length;

            tmp_a[ofs_tmp + rng_tmp] = (byte)0;
            System.Array.Copy(_BloodPoint, 0, tmp_a, ofs_tmp + rng_tmp + 1, datalen);

            working = tmp_a;
        }

        Debug.Log("==> DataSerialize TR_ENABLE");
        loop_cnt = 20;
        working = LoopCountArrayIn(working, loop_cnt);

        for (int i = 0; i < loop_cnt; i++) {
            // Record layout: tag, index, then the unlock value, packed date and packed time, each
            // 4 bytes.
            byte[] header_0 = System.BitConverter.GetBytes((int)DATA_TYPE_TAG.TR_ENABLE);
            byte[] index    = System.BitConverter.GetBytes(i);
            byte[] val_a    = System.BitConverter.GetBytes(_torophys[i]);
            byte[] val_b    = System.BitConverter.GetBytes(_torophysDate[i]);
            byte[] val_c    = System.BitConverter.GetBytes(_torophysTime[i]);

            byte[] tmp_a    = new byte[
                header_0.Length +
                working.Length + 
                index.Length +
                val_a.Length +
                val_b.Length +
                val_c.Length
            ];

            int ofs_tmp = 0;
            int rng_tmp = 0;

            MargeArray(working,     tmp_a,  ref ofs_tmp,    ref rng_tmp);
            MargeArray(header_0,    tmp_a,  ref ofs_tmp,    ref rng_tmp);
            MargeArray(index,       tmp_a,  ref ofs_tmp,    ref rng_tmp);
            MargeArray(val_a,       tmp_a,  ref ofs_tmp,    ref rng_tmp);
            MargeArray(val_b,       tmp_a,  ref ofs_tmp,    ref rng_tmp);
            MargeArray(val_c,       tmp_a,  ref ofs_tmp,    ref rng_tmp);

            working = tmp_a;
        }

        Debug.Log("==> DataSerialize ITEMS");
        loop_cnt = 32;
        working = LoopCountArrayIn(working, loop_cnt);

        for (int i = 0; i < loop_cnt; i++) {
            // Record layout: tag, index, item value, 12 bytes in all.
            byte[] header_0 = System.BitConverter.GetBytes((int)DATA_TYPE_TAG.ITEMS);
            byte[] index    = System.BitConverter.GetBytes(i);
            byte[] val_a    = System.BitConverter.GetBytes(_items[i]);

            byte[] tmp_a    = new byte[
                header_0.Length +
                working.Length + 
                index.Length +
                val_a.Length
            ];

            int ofs_tmp = 0;
            int rng_tmp = 0;

            MargeArray(working,     tmp_a,  ref ofs_tmp,    ref rng_tmp);
            MargeArray(header_0,    tmp_a,  ref ofs_tmp,    ref rng_tmp);
            MargeArray(index,       tmp_a,  ref ofs_tmp,    ref rng_tmp);
            MargeArray(val_a,       tmp_a,  ref ofs_tmp,    ref rng_tmp);

            working = tmp_a;
        }

        Debug.Log("==> DataSerialize EX_COLORS");
        loop_cnt = 1;
        working = LoopCountArrayIn(working, loop_cnt);

        for (int i = 0; i < loop_cnt; i++) {
            byte[] header   = System.BitConverter.GetBytes((int)DATA_TYPE_TAG.EX_COLORS);

            // The 8 color bytes start right at the region's first byte, with no leading byte as in
            // BLOOD_PT. The remaining 24 bytes are zero, and DecodeExColors skips all 32.
            byte[] tmp_a    = new byte[
                32 +
                header.Length +
                working.Length
            ];
            int ofs_tmp = 0;
            int rng_tmp = 0;
            
            MargeArray(working,     tmp_a,  ref ofs_tmp,    ref rng_tmp);
            MargeArray(header,      tmp_a,  ref ofs_tmp,    ref rng_tmp);

            int datalen = _exColors.Length;

            System.Array.Copy(_exColors, 0, tmp_a, ofs_tmp + rng_tmp, datalen);

            working = tmp_a;
        }

        Debug.Log("==> DataSerialize OPTIONS");
        loop_cnt = 20;
        working = LoopCountArrayIn(working, loop_cnt);

        for (int i = 0; i < loop_cnt; i++) {
            // Record layout: tag, index, option value, 12 bytes in all.
            byte[] header0 = System.BitConverter.GetBytes((int)DATA_TYPE_TAG.OPTIONS);
            byte[] index    = System.BitConverter.GetBytes(i);
            byte[] val      = System.BitConverter.GetBytes(_options[i]);

            byte[] tmp_a    = new byte[
                header0.Length +
                index.Length +
                val.Length + 
                working.Length
            ];

            int ofs_tmp = 0;
            int rng_tmp = 0;

            MargeArray(working,     tmp_a,  ref ofs_tmp,    ref rng_tmp);
            MargeArray(header0,     tmp_a,  ref ofs_tmp,    ref rng_tmp);
            MargeArray(index,       tmp_a,  ref ofs_tmp,    ref rng_tmp);
            MargeArray(val,         tmp_a,  ref ofs_tmp,    ref rng_tmp);

            working = tmp_a;
        }

        Debug.Log("==> DataSerialize KEY_ID");
        loop_cnt = 16;
        working = LoopCountArrayIn(working, loop_cnt);

        for (int i = 0; i < loop_cnt; i++) {
            byte[] header0 = System.BitConverter.GetBytes((int)DATA_TYPE_TAG.KEY_ID);
            byte[] index    = System.BitConverter.GetBytes(i);

            // Each of the three binding strings is written as a 4-byte length followed by its
            // UTF-8 bytes. The length written is the string's Length value.
            byte[] header_wk;
            byte[] size_wk;
            if (_keyBind[i]._input == null || _keyBind[i]._input.Length == 0) 
            {
                // An empty or null string is written as the value 4 followed by four zero bytes.
                // The reader therefore consumes 8 bytes for it, which keeps later fields aligned.
                header_wk   = System.BitConverter.GetBytes(4);
                size_wk     = System.BitConverter.GetBytes(0);
            } else {
                header_wk   = System.BitConverter.GetBytes(_keyBind[i]._input.Length);
                size_wk     = System.Text.Encoding.UTF8.GetBytes(_keyBind[i]._input);
            }

            byte[] header_wk_1;
            byte[] size_wk_1;
            if (_keyBind[i]._out0 == null || _keyBind[i]._out0.Length == 0) 
            {
                header_wk_1  = System.BitConverter.GetBytes(4);
                size_wk_1    = System.BitConverter.GetBytes(0);
            } else {
                header_wk_1  = System.BitConverter.GetBytes(_keyBind[i]._out0.Length);
                size_wk_1    = System.Text.Encoding.UTF8.GetBytes(_keyBind[i]._out0);
            }

            byte[] header_wk_2;
            byte[] size_wk_2;
            if (_keyBind[i]._out1 == null || _keyBind[i]._out1.Length == 0) 
            {
                header_wk_2   = System.BitConverter.GetBytes(4);
                size_wk_2     = System.BitConverter.GetBytes(0);
            } else {
                header_wk_2   = System.BitConverter.GetBytes(_keyBind[i]._out1.Length);
                size_wk_2     = System.Text.Encoding.UTF8.GetBytes(_keyBind[i]._out1);
            }

            byte[] tmp_a    = new byte[
                header0.Length +
                index.Length + 
                header_wk.Length +
                size_wk.Length +
                header_wk_1.Length +
                size_wk_1.Length +

                header_wk_2.Length +
                size_wk_2.Length +

                working.Length
            ];

            int ofs_tmp = 0;
            int rng_tmp = 0;

            MargeArray(working,     tmp_a,  ref ofs_tmp,    ref rng_tmp);
            MargeArray(header0,     tmp_a,  ref ofs_tmp,    ref rng_tmp);
            MargeArray(index,       tmp_a,  ref ofs_tmp,    ref rng_tmp);

            MargeArray(header_wk,   tmp_a,  ref ofs_tmp,    ref rng_tmp);
            MargeArray(size_wk,     tmp_a,  ref ofs_tmp,    ref rng_tmp);

            MargeArray(header_wk_1, tmp_a,  ref ofs_tmp,    ref rng_tmp);
            MargeArray(size_wk_1,   tmp_a,  ref ofs_tmp,    ref rng_tmp);

            MargeArray(header_wk_2, tmp_a,  ref ofs_tmp,    ref rng_tmp);
            MargeArray(size_wk_2,   tmp_a,  ref ofs_tmp,    ref rng_tmp);

            working = tmp_a;
        }

        int total = working.Length;
        Debug.Log("==> Serialize binary data size = " + total);

        // The built array replaces any stream previously registered through RegistSaveData.
        _binaryData = working;

        return;
    }

    /// <summary>
    /// Appends z_src right after the previous block. The offset first advances past the last copied
    /// range, then the range becomes this source's length. Starting from (0,0) with an 8-byte block
    /// and then a 4-byte block, the copies land at 0 and then at 8.
    /// </summary>
    private void MargeArray(byte[] z_src,byte[] z_dist,ref int z_ofs,ref int z_range)
    {
        z_ofs = z_ofs + z_range;
        z_range = z_src.Length;
        System.Array.Copy(z_src, 0, z_dist, z_ofs, z_range);
    }

    /// <summary>
    /// Returns z_src followed by the NEXT_ARRAY_LOOP tag and z_countNum, 8 extra bytes in all. The
    /// reader uses this count to know how many records follow.
    /// </summary>
    private byte[] LoopCountArrayIn(byte[] z_src, int z_countNum) {
        byte[] header_next_loop = System.BitConverter.GetBytes((int)DATA_TYPE_TAG.NEXT_ARRAY_LOOP);
        byte[] loop_ertes = System.BitConverter.GetBytes(z_countNum);

        byte[] tmp_a = new byte[
            header_next_loop.Length + 
            z_src.Length +
            loop_ertes.Length
        ];

        int ofs_tmp = 0;
        int rng_tmp = 0;

        MargeArray(z_src,               tmp_a,  ref ofs_tmp,    ref rng_tmp);
        MargeArray(header_next_loop,    tmp_a,  ref ofs_tmp,    ref rng_tmp);
        MargeArray(loop_ertes,          tmp_a,  ref ofs_tmp,    ref rng_tmp);

        return tmp_a;
    }

    /// <summary>
    /// Keeps the array reference as given, without copying it. Call this before DataDeSerialize
    /// when loading.
    /// </summary>
    public void RegistSaveData(byte[] z_data) {
        _binaryData = z_data;
    }

    public byte[] GetBinaryData() {
        return _binaryData;
    }

    /// <summary>
    /// The number of tags to read in the current pass of the decode loop.
    /// </summary>
    private int _decodeLoop = 0;

    /// <summary>
    /// Example from offset 8: a pass of 1 reads the marker and its count of 20, the next pass reads
    /// 20 hi-score records, the next pass of 1 reads the next marker, and so on until the end.
    /// Truncated data makes BitConverter or Array.Copy throw partway through, with some fields
    /// already overwritten.
    /// </summary>
    public void DataDeSerialize()
    {
        byte[] deserialize = _binaryData;

        int Q = 0;
        _decodeLoop = 1;
        // Skips the 8-byte zero lead that DataSerialize puts first.
        Q = Q + 8;

        int maxlen = deserialize.Length;

        // The end check runs only between passes. A pass started near the end still tries to read
        // all of its records.
        while (Q < maxlen) 
        {
            // Resets to 1 so that, after a pass of records with no marker in it, the next pass
            // reads exactly one tag, which is expected to be the next marker.
            int decode_loop_wk = 1;  //初期loop数

            for (int K = 0; K < _decodeLoop; K++) 
            {
                int index = System.BitConverter.ToInt32(deserialize, Q);
                Q = Q + DATA_PER_BYTE;

                switch (index) 
                {
                    case (int)DATA_TYPE_TAG.NEXT_ARRAY_LOOP:
                        decode_loop_wk = System.BitConverter.ToInt32(deserialize, Q);
                        Q = Q + DATA_PER_BYTE;
                        break;
                    case (int)DATA_TYPE_TAG.HI_SC_ID:
                        DecodeHiScore(deserialize, ref Q);
                        break;
                    case (int)DATA_TYPE_TAG.STAGE_N:
                        DecodeStage(deserialize, ref Q, 0);
                        break;
                    case (int)DATA_TYPE_TAG.STAGE_E:
                        DecodeStage(deserialize, ref Q, 1);
                        break;
                    case (int)DATA_TYPE_TAG.STAGE_VE:
                        DecodeStage(deserialize, ref Q, 2);
                        break;
                    case (int)DATA_TYPE_TAG.TR_ENABLE:
                        DecodeTorophy(deserialize, ref Q);
                        break;
                    case (int)DATA_TYPE_TAG.ITEMS:
                        DecodeItems(deserialize, ref Q);
                        break;
                    case (int)DATA_TYPE_TAG.OPTIONS:
                        DecodeOptions(deserialize, ref Q);
                        break;
                    case (int)DATA_TYPE_TAG.KEY_ID:
                        DecodeKeyBind(deserialize, ref Q);
                        break;
                    case (int)DATA_TYPE_TAG.BLOOD_PT:
                        DecodeBloodPoint(deserialize, ref Q);
                        break;
                    case (int)DATA_TYPE_TAG.EX_COLORS:
                        DecodeExColors(deserialize, ref Q);
                        break;
                    // An unknown tag consumes only its 4 bytes. Whatever data followed it is then
                    // read as the next tag.
                    default:
                        break;
                }
            }
            // A marker read in this pass sets how many records the next pass reads.
            _decodeLoop = decode_loop_wk;

        }
        return;
    }

    /// <summary>
    /// Reads every field before checking id, so the offset moves past the whole record even when
    /// the id is rejected. _body and _umbrella are not in the stream and keep their current values.
    /// </summary>
    private void DecodeHiScore(byte[] z_src, ref int z_index) {

        int id = GetInt_fromByte(z_src, ref z_index);
        int name_length = GetInt_fromByte(z_src, ref z_index);
        string name = GetString_fromByte(z_src, ref z_index, name_length);
        float time = GetFloat_fromByte(z_src, ref z_index);
        int stage = GetInt_fromByte(z_src, ref z_index);
        int score = GetInt_fromByte(z_src, ref z_index);

        if (id < 0 || id >= _hiScore.Length) {
            return;
        }

        _hiScore[id]._name  = name;
        _hiScore[id]._time  = time;
        _hiScore[id]._stage = stage;
        _hiScore[id]._score = score;

        return;
    }

    /// <summary>
    /// z_code 0, 1 and 2 select the NORMAL, EASY and VERY_EASY arrays, matching the STAGE_N,
    /// STAGE_E and STAGE_VE tags. _maxStage is set from each block, so the last block read decides
    /// its value.
    /// </summary>
    private void DecodeStage(byte[] z_src, ref int z_index, int z_code) {

        byte stage = z_src[z_index]; //4byte 直後のbyte

        _maxStage = stage;

        int max;

        if (z_code == 0) {
            max = _reachStageN.Length;
            System.Array.Copy(z_src, z_index + 1, _reachStageN, 0, max);
        } else if (z_code == 1) {
            max = _reachStageE.Length;
            System.Array.Copy(z_src, z_index + 1, _reachStageE, 0, max);
        } else {
            max = _reachStageVE.Length;
            System.Array.Copy(z_src, z_index + 1, _reachStageVE, 0, max);
        }

        // Jumps over the whole 32-byte region to reach the next tag.
        z_index = z_index + 32;  
    }

    /// <summary>
    /// Skips the region's leading byte and copies the 32 blood-point bytes, then steps past the
    /// full 40-byte region.
    /// </summary>
    private void DecodeBloodPoint(byte[] z_src, ref int z_index) {
        byte chk = z_src[z_index];

        int len = _BloodPoint.Length;
        System.Array.Copy(z_src, z_index + 1, _BloodPoint, 0, len);

        z_index = z_index + 40;
    }

    /// <summary>
    /// Copies from z_index itself, since the writer puts the color bytes at the region's start,
    /// then steps past the 32-byte region.
    /// </summary>
    private void DecodeExColors(byte[] z_src, ref int z_index) {
        byte chk = z_src[z_index];

        int len = _exColors.Length;
        System.Array.Copy(z_src, z_index, _exColors, 0, len);

        z_index = z_index + 32;
    }


    /// <summary>
    /// Reads the four ints before validating index so the stream stays aligned when a record is
    /// rejected.
    /// </summary>
    private void DecodeTorophy(byte[] z_src, ref int z_index) {
        int index  = GetInt_fromByte(z_src, ref z_index);
        int val = GetInt_fromByte(z_src, ref z_index);
        int date = GetInt_fromByte(z_src, ref z_index);
        int time = GetInt_fromByte(z_src, ref z_index);

        if (index < 0 || index >= _torophys.Length || index >= _torophysDate.Length || index >= _torophysTime.Length) {
            return;
        }

        _torophys[index] = val;
        _torophysDate[index] = date;
        _torophysTime[index] = time;
    }

    private void DecodeItems(byte[] z_src, ref int z_index) {
        int index  = GetInt_fromByte(z_src, ref z_index);
        int val = GetInt_fromByte(z_src, ref z_index);

        if (index < 0 || index >= _items.Length) {
            return;
        }

        _items[index] = val;
    }

    private void DecodeOptions(byte[] z_src, ref int z_index) {
        int index  = GetInt_fromByte(z_src, ref z_index);
        int val = GetInt_fromByte(z_src, ref z_index);
        if (index < 0 || index >= _options.Length) {
            return;
        }
        _options[index] = val;
    }

    /// <summary>
    /// Reads the id and three length-prefixed strings in writer order, and only then range-checks
    /// id. Each length is taken as a count of bytes to consume.
    /// </summary>
    private void DecodeKeyBind(byte[] z_src, ref int z_index) {
        int id  = GetInt_fromByte(z_src, ref z_index);

        int input_length    = GetInt_fromByte(z_src, ref z_index);
        string input_name   = GetString_fromByte(z_src, ref z_index, input_length);

        int output_length_0     = GetInt_fromByte(z_src, ref z_index);
        string output_name_0    = GetString_fromByte(z_src, ref z_index, output_length_0);

        int output_length_1     = GetInt_fromByte(z_src, ref z_index);
        string output_name_1    = GetString_fromByte(z_src, ref z_index, output_length_1);


        if (id < 0 || id >= _keyBind.Length) {
            return;
        }

        _keyBind[id]._input   = input_name;
        _keyBind[id]._out0    = output_name_0;
        _keyBind[id]._out1    = output_name_1;
    }

    /// <summary>
    /// BitConverter.ToInt32 throws if fewer than 4 bytes remain at z_index.
    /// </summary>
    private int GetInt_fromByte(byte[] z_src, ref int z_index) {
        int chk =  System.BitConverter.ToInt32(z_src, z_index);
        z_index = z_index + 4;
        return chk;
    }
    private float GetFloat_fromByte(byte[] z_src, ref int z_index) {
        float chk =  System.BitConverter.ToSingle(z_src, z_index);
        z_index = z_index + 4;
        return chk;
    }

    /// <summary>
    /// Decodes z_length bytes as UTF-8 and advances z_index by that byte count. A length of zero
    /// returns "" and leaves z_index unchanged.
    /// </summary>
    private string GetString_fromByte(byte[] z_src, ref int z_index, int z_length) {
        
        if (z_length == 0) {
            return "";
        }

        // A negative length, a negative offset, or a length that runs past the end of the buffer
        // throws before anything is copied, leaving z_index unchanged.
        if (z_length < 0 || z_index < 0 || z_length > z_src.Length - z_index) {
            throw new System.ArgumentOutOfRangeException("z_length");
        }

        byte[] tmp_1 = new byte[z_length];

        System.Array.Copy(z_src, z_index, tmp_1, 0, z_length);
        string chk =  System.Text.Encoding.UTF8.GetString(tmp_1);
        z_index = z_index + z_length;

        return chk;
    }
}
