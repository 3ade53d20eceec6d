/*
 * Gives every known tile a numeric ID and then works with stage grids in two directions.
 * TileAnalize turns a Tilemap into a chip list and a CSV grid. ReadStageData loads such a grid
 * back into _chipTbl and restores the bounds from its header row. getChipID, reculPositionX/Y,
 * getUniqObjectPos and ChipDelete all work on that loaded table and _stageInfo, so a read or an
 * analysis must come before any lookup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;


public class TileManager : SingletonMonoBehaviour<TileManager>
{
    public enum TileTypes
    {
        NULL,   //  null
        HARD,   //  ハードブロック
        SOFT,   //  ソフトブロック
        TRIGER, //  トリガー
        ENEMY,  //  敵
        MAP,    //  マップオブジェクト
        EVENT   //  イベント
    }

    /// <summary>
    /// _tile is the default variant and _tile1 to _tile4 are per-world alternatives; for trigger,
    /// enemy, map and event tiles all five hold the same asset. _id is unique across the table,
    /// while _localID counts from 0 within one category.
    /// </summary>
    public struct _tileInfo
    {
        public string _name;            //  タイル名
        public TileBase _tile;          //  タイルデータ_world1
        public TileBase _tile1;         //  タイルデータ_world2
        public TileBase _tile2;         //  タイルデータ_world3
        public TileBase _tile3;         //  タイルデータ_world4
        public TileBase _tile4;         //  タイルデータ_world5
        public TileTypes _type;         //  タイルタイプ
        public int _id;                 //  管理ID
        public int _localID;            //  種類別ID
    }

    /// <summary>
    /// One occupied cell in Tilemap cell coordinates; _id is -1 when the tile's name matched no
    /// entry.
    /// </summary>
    public struct _chip
    {
        public int _x;     //  X位置
        public int _y;     //  Y位置
        public int _id;    //  タイルID
    }

    public TileBase[] _StageObj;    //  ステージ設定オブジェクト
    public TileBase[] _HardBlock;   //  ハードブロック
    public TileBase[] _SoftBlock;   //  ソフトブロック
    public TileBase[] _Enemys;      //  エネミー
    public TileBase[] _MapObj;      //  マップオブジェクト
    public TileBase[] _EventObj;    //  イベントオブジェクト

    public TileBase[] _HardBlock2;   //  ハードブロック_world2
    public TileBase[] _HardBlock3;   //  ハードブロック_wotld3
    public TileBase[] _HardBlock4;   //  ハードブロック_wotld4
    public TileBase[] _HardBlock5;   //  ハードブロック_wotld5

    public TileBase[] _SoftBlock2;   //  ソフトブロック_world2
    public TileBase[] _SoftBlock3;   //  ソフトブロック_wotld3
    public TileBase[] _SoftBlock4;   //  ソフトブロック_wotld4
    public TileBase[] _SoftBlock5;   //  ソフトブロック_wotld5

    public Material[] _material;       //  素材マテリアル

    private int _eventTileHead;     //  イベントオブジェクトのスタートID番号
    private List<_tileInfo> _TileInfos;
    public List<_chip> _Chips;      //  配置一覧

    private bool _init = false;

    /// <summary>
    /// Row 0 is the six-value header; rows 1 to height hold chip IDs with the topmost tile row
    /// first, and 0 marks an empty cell.
    /// </summary>
    private int[,] _chipTbl;
    public struct StageInfo
    {
        public int _width;      //  横幅
        public int _height;     //  縦幅
        public int _minX;       //  横最小位置
        public int _minY;       //  縦最小位置
        public int _maxX;       //  横最大位置
        public int _maxY;       //  縦最大位置
    }
    /// <summary>
    /// Zeroed by every tileDataSet call, so setUp and TileAnalize discard the previous bounds.
    /// </summary>
    public StageInfo _stageInfo;

    // Start is called before the first frame update
    void Start()
    {
        tileDataSet();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The table is built only on the first call, so the inspector arrays must be filled by then;
    /// later calls only reset _stageInfo.
    /// </summary>
    void tileDataSet()
    {
        //  初期セットアップ
        if (_init == false)
        {
            _init = true;
            // IDs start at 1 because entry 0, added next, is the NULL entry that getTileInfo falls
            // back to.
            int sum = 1;
            _TileInfos = new List<_tileInfo>();
            _tileInfo info = new _tileInfo();
            info._name = "";
            info._tile = null;
            info._type = TileTypes.NULL;
            info._id = 0;
            info._localID = 0;
            _TileInfos.Add(info);

            int index = 0;
            // Categories are numbered in a fixed order, so each one's size shifts all later IDs:
            // with 3 stage objects and 2 hard blocks, triggers get IDs 1 to 3 and hard blocks get
            // 4 and 5. Trigger IDs 1, 2 and 3 are what getPlayerPos, getOrbPos and getDoorPos
            // search for.
            foreach (var t in _StageObj)
            {
                info = new _tileInfo();
                info._name = t.name;
                info._type = TileTypes.TRIGER;
                info._tile = t;
                info._tile1 = t;
                info._tile2 = t;
                info._tile3 = t;
                info._tile4 = t;

                info._id = sum++;
                info._localID = index++;
                _TileInfos.Add(info);
            }
            index = 0;
            foreach (var t in _HardBlock)
            {
                info = new _tileInfo();
                info._name = t.name;
                info._type = TileTypes.HARD;
                info._tile = t;
                // The world-variant arrays are indexed in step with _HardBlock, so each must be at
                // least as long as it or this throws.
                info._tile1 = _HardBlock2[index];
                info._tile2 = _HardBlock3[index];
                info._tile3 = _HardBlock4[index];
                info._tile4 = _HardBlock5[index];

                info._id = sum++;
                info._localID = index++;
                _TileInfos.Add(info);
            }

            index = 0;
            foreach (var t in _SoftBlock)
            {
                info = new _tileInfo();
                info._name = t.name;
                info._type = TileTypes.SOFT;
                info._tile = t;
                // Same length rule as for hard blocks: _SoftBlock2 to _SoftBlock5 must cover every
                // index of _SoftBlock.
                info._tile1 = _SoftBlock2[index];
                info._tile2 = _SoftBlock3[index];
                info._tile3 = _SoftBlock4[index];
                info._tile4 = _SoftBlock5[index];

                info._id = sum++;
                info._localID = index++;
                _TileInfos.Add(info);
            }

            index = 0;
            foreach (var t in _Enemys)
            {
                info = new _tileInfo();
                info._name = t.name;
                info._type = TileTypes.ENEMY;
                info._tile = t;
                info._tile1 = t;
                info._tile2 = t;
                info._tile3 = t;
                info._tile4 = t;

                info._id = sum++;
                info._localID = index++;
                _TileInfos.Add(info);
            }

            index = 0;
            foreach (var t in _MapObj)
            {
                info = new _tileInfo();
                info._name = t.name;
                info._type = TileTypes.MAP;
                info._tile = t;
                info._tile1 = t;
                info._tile2 = t;
                info._tile3 = t;
                info._tile4 = t;

                info._id = sum++;
                info._localID = index++;
                _TileInfos.Add(info);
            }

            _eventTileHead = sum;
            // Event IDs start at 256 whatever count the earlier categories reached, so earlier IDs
            // must stay below 256 to remain distinct.
            sum = 256;    //  飛び飛びでセット
            index = 0;
            foreach (var t in _EventObj)
            {
                info = new _tileInfo();
                info._name = t.name;
                info._type = TileTypes.EVENT;
                info._tile = t;
                info._tile1 = t;
                info._tile2 = t;
                info._tile3 = t;
                info._tile4 = t;

                info._id = sum++;
                info._localID = index++;
                _TileInfos.Add(info);
            }

            Debug.Log("tile data initalize!");
        }

        StageInfo tmp = new StageInfo();
        _stageInfo = tmp;
    }

    public void setUp()
    {
        tileDataSet();
    }

    /// <summary>
    /// Only cells with x and y in -128..127 on layer z=0 are scanned; the returned list is the one
    /// stored in _Chips.
    /// </summary>
    public List<_chip> TileAnalize(Tilemap z_map, string z_fileName)
    {
        tileDataSet();

        // Clears the old list in place, so a list returned by an earlier call is emptied.
        if (_Chips != null)
        {
            _Chips.Clear();
        }
        const int WorkSize = 128;

        // Bounds start at 0, not at the first tile, so the origin is always inside them: tiles
        // only at x 5..10 give x_min 0 and width 11.
        int x_min = 0, x_max = 0, y_min = 0, y_max = 0;

        _Chips = new List<_chip>();
        for (int y = -WorkSize; y < WorkSize; y++)
        {
            for (int x = -WorkSize; x < WorkSize; x++)
            {
                Vector3Int position = new Vector3Int(x, y, 0);
                TileBase tile = z_map.GetTile(position);

                if (tile)
                {
                    _chip chip = new _chip();
                    chip._x = x;
                    chip._y = y;
                    chip._id = getIDfromName(tile.name);
                    _Chips.Add(chip);

                    if (x_min > x)
                    {
                        x_min = x;
                    }
                    if (y_min > y)
                    {
                        y_min = y;
                    }
                    if (x_max < x)
                    {
                        x_max = x;
                    }
                    if (y_max < y)
                    {
                        y_max = y;
                    }
                }
            }
        }

        // An empty map leaves every bound at 0, giving a 1 by 1 stage.
        int width = x_max - x_min + 1;
        int height = y_max - y_min + 1;
        _stageInfo._width = width;
        _stageInfo._height = height;
        _stageInfo._minX = x_min;
        _stageInfo._minY = y_min;
        _stageInfo._maxX = x_max;
        _stageInfo._maxY = y_max;

        WriteStageData(z_fileName);

        return _Chips;
    }

    //  ID取得
    private int getIDfromName(string z_name)
    {
        // Linear search by asset name where the first match wins; an unknown name gives -1, which
        // WriteStageData stores as it is.
        foreach (var t in _TileInfos)
        {
            if (t._name == z_name)
            {
                return t._id;
            }
        }

        return -1;
    }

    /// <summary>
    /// Row 0 holds the header (width, height, minX, minY, maxX, maxY), so the table is at least 6
    /// columns wide.
    /// </summary>
    public void WriteStageData(string z_name)
    {
        int cols = Mathf.Max(_stageInfo._width, 6);
        _chipTbl = new int[_stageInfo._height + 1, cols];
        _chipTbl[0, 0] = _stageInfo._width;
        _chipTbl[0, 1] = _stageInfo._height;
        _chipTbl[0, 2] = _stageInfo._minX;
        _chipTbl[0, 3] = _stageInfo._minY;
        _chipTbl[0, 4] = _stageInfo._maxX;
        _chipTbl[0, 5] = _stageInfo._maxY;
        foreach (var chip in _Chips)
        {
            int x = chip._x - _stageInfo._minX;

            //  y位置が地上位置から参照グリッド位置なので、ローテーション考慮して参照位置≠実位置へ演算
            int y = (_stageInfo._height) - (chip._y - _stageInfo._minY);
            // With minY -2 and height 5, y=2 goes to row 1 and y=-2 to row 5, leaving row 0 for
            // the header.
            _chipTbl[y , x] = chip._id;
        }
        CSVReadWrite csv = new CSVReadWrite();
        csv.csvSave(_chipTbl, cols, _stageInfo._height + 1, z_name);
    }

    /// <summary>
    /// On failure returns false and leaves _stageInfo untouched.
    /// </summary>
    public bool ReadStageData(string z_name)
    {
        Debug.Log("read stage file = " + z_name);
        CSVReadWrite csv = new CSVReadWrite();
        if (csv.csvLoad(ref _chipTbl, z_name)==false)
        {
            return false;
        }
        _stageInfo._width = _chipTbl[0, 0];
        _stageInfo._height = _chipTbl[0, 1];
        _stageInfo._minX = _chipTbl[0, 2];
        _stageInfo._minY = _chipTbl[0, 3];
        _stageInfo._maxX = _chipTbl[0, 4];
        _stageInfo._maxY = _chipTbl[0, 5];

        int x = 0, y = 0;
        getPlayerPos(ref x, ref y);
        getOrbPos(ref x, ref y);
        getDoorPos(ref x, ref y);

        return true;
    }

    public void getPlayerPos(ref int z_x, ref int z_y)
    {
        getUniqObjectPos(1, ref z_x, ref z_y);
    }
    public void getOrbPos(ref int z_x, ref int z_y)
    {
        getUniqObjectPos(2, ref z_x, ref z_y);
    }

    public void getDoorPos(ref int z_x, ref int z_y)
    {
        getUniqObjectPos(3, ref z_x, ref z_y);
    }


    //  ユニークID取得位置
    public void getUniqObjectPos(int z_id, ref int z_x, ref int z_y)
    {
        // Scans rows from the top and left to right, stopping at the first cell holding z_id; when
        // none does, z_x and z_y are left unchanged.
        const int StatsDataRow = 1;

        for (int y = StatsDataRow; y < _stageInfo._height + StatsDataRow; y++)
        {
            for (int x = 0; x < _stageInfo._width; x++)
            {
                if (_chipTbl[y, x] == z_id)
                {
                    // The result is one cell right and one cell down from the tile's own position:
                    // a hit in row 1 with height 5 and minY -2 gives y 1, while the tile sat at y
                    // 2.
                    z_x = x + _stageInfo._minX+1;
                    z_y = _stageInfo._height - y + _stageInfo._minY-1;
                    return;
                }
            }
        }
    }

    //  チップID取得
    public int getChipID(int z_x, int z_y)
    {
        // Indexed row first: z_y counts table rows with 1 as the top stage row, and z_x must lie
        // in 0..cols-1.
        return _chipTbl[ z_y, z_x];
    }

    //  実位置変換
    public int reculPositionX(int z_x)
    {
        return z_x + _stageInfo._minX;
    }
    public int reculPositionY(int z_y)
    {
        // Inverse of the row flip in WriteStageData: with height 5 and minY -2, row 1 gives 2 and
        // row 5 gives -2.
        return (_stageInfo._height) - z_y + _stageInfo._minY;
    }


    //  タイル情報取得
    public _tileInfo getTileInfo(int z_id)
    {
        // Any unknown ID, including -1, yields entry 0 of NULL type.
        foreach (var t in _TileInfos)
        {
            if (t._id == z_id)
            {
                return t;
            }
        }

        return _TileInfos[0];
    }

    //  タイル情報プリント
    public int PrintTileInfo()
    {
        int num = 0;
        foreach (var chip in _Chips)
        {
            Debug.Log("[" + chip._id + "](" + chip._x + "," + chip._y + ")");
            num++;
        }

        return num;
    }

    //  チップ消去
    public void ChipDelete(int z_x,int z_y)
    {
        // Changes only the loaded table, so the cell stays empty until the next ReadStageData.
        _chipTbl[ z_y, z_x] = 0;
    }
}
