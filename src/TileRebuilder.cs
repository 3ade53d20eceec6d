/*
 * Rebuilds a stage from the grid that TileManager loads. Hard and soft cells become tiles on two
 * Tilemaps; trigger cells move existing stage objects; enemy, map and event cells spawn objects or
 * register events. StageBuiled walks the table row by row from the top and remembers the latest
 * player or enemy placed, so that a later marker cell can act on it. workinit and getDirector must
 * run before StageBuiled, and Start calls them in that order.
 */
using UnityEngine;
using UnityEngine.Tilemaps;


public class TileRebuilder : MonoBehaviour
{
    public string _loadFileName;        //  ステージファイル名
    public Tilemap _hardTarget;         //  ハードブロック配置先参照
    public Tilemap _softTarget;         //  ソフトブロック配置先参照
    private TileManager _tiles;
    private StageObjManager _StageObjects;
    private GameDirector _director;

    /// <summary>
    /// Set by player and enemy cells and used by the next marker cell, so the marker must come
    /// after its object in scan order: further right in the same row, or in a lower row.
    /// </summary>
    private GameObject _lastAcces;      //  最初のトリガー到達者
    private bool _lastAccesPlayer;

    private bool _init;

    // Start is called before the first frame update
    void Start()
    {
        getDirector();
        workinit();
        // Integer division gives the world number: stage 17 builds world 2.
        StageBuiled(GameDirector._stageID / 8, true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void workinit()
    {
        if (_init==false)
        {
            _init = true;

            _tiles = SingletonMonoBehaviour<TileManager>.Instance;
            _StageObjects = SingletonMonoBehaviour<StageObjManager>.Instance;

            _lastAccesPlayer = false;
        }
    }
    /// <summary>
    /// z_world values 1 to 4 pick _tile1 to _tile4, and any other value picks _tile. With
    /// z_eventReset false, tiles and trigger objects are still placed, but enemies, map objects,
    /// event registration and the marker step are skipped.
    /// </summary>
    public void StageBuiled(int z_world, bool z_eventReset = true)
    {
        // This also zeroes the stage bounds, so after a failed read below, width and height are 0
        // and the loops do nothing.
        _tiles.setUp();             //  データの初期化
        if (_loadFileName.Length == 0)
        {
            return;
        }
        // A missing file is only logged; building carries on over the empty bounds.
        if (_tiles.ReadStageData(_loadFileName) == false)
        {
            Debug.Log("file " + _loadFileName + " is not found!");
        }

        const int statsDataRow = 1;

        int width = _tiles._stageInfo._width;
        int height = _tiles._stageInfo._height;
        // Rows run from 1 to height: the last table row is the room's lowest (minY).
        for (int y1 = statsDataRow; y1 <= height; y1++)
        {
            for (int x1 = 0; x1 < width; x1++)
            {
                int id = _tiles.getChipID(x1, y1);
                // This also skips cells that ChipDelete cleared earlier in this pass.
                if (id == 0)
                {
                    continue;
                }

                //  配置位置を地上位置から参照グリッド位置へ演算
                int tile_posX = _tiles.reculPositionX(x1);
                int tile_posY = _tiles.reculPositionY(y1);

                Vector3Int tilePos = new Vector3Int(tile_posX, tile_posY, 0);


                //  対象オブジェクト配置
                TileManager._tileInfo tile = _tiles.getTileInfo(id);
                
                switch (tile._type)
                {
                    case TileManager.TileTypes.NULL:
                        break;

                    case TileManager.TileTypes.HARD:
                        //  ワールド別のタイルを配置
                        switch (z_world)
                        {
                            case 1:
                                _hardTarget.SetTile(tilePos, tile._tile1);
                                break;
                            case 2:
                                _hardTarget.SetTile(tilePos, tile._tile2);
                                break;
                            case 3:
                                _hardTarget.SetTile(tilePos, tile._tile3);
                                break;
                            case 4:
                                _hardTarget.SetTile(tilePos, tile._tile4);
                                break;
                            default:
                                _hardTarget.SetTile(tilePos, tile._tile);
                                break;
                        }
                        break;

                    case TileManager.TileTypes.SOFT:
                        //  ワールド別のタイルを配置
                        switch (z_world)
                        {
                            case 1:
                                _softTarget.SetTile(tilePos, tile._tile1);
                                break;
                            case 2:
                                _softTarget.SetTile(tilePos, tile._tile2);
                                break;
                            case 3:
                                _softTarget.SetTile(tilePos, tile._tile3);
                                break;
                            case 4:
                                _softTarget.SetTile(tilePos, tile._tile4);
                                break;
                            default:
                                _softTarget.SetTile(tilePos, tile._tile);
                                break;
                        }
                        break;

                    // Only local IDs 0 to 3 name an object to move. IDs 4 to 6 are read by the
                    // enemy case from the cell below an enemy, and 7 and any others leave other
                    // null.
                    case TileManager.TileTypes.TRIGER:
                        GameObject other = null;
                        switch (tile._localID)
                        {
                            case 0: //  主人公
                                {
                                    _lastAccesPlayer = true;

                                    _lastAcces = _StageObjects._player;
                                    other = _StageObjects._player;
                                    // Lowered one cell before the shared move below, so the player
                                    // lands at (x+1, y-1), as enemies do.
                                    tile_posY += -1;    //  位置調整
                                }
                                break;

                            case 1: //  オーブ
                                {
                                    other = _StageObjects._orb;
                                }
                                break;

                            case 2: //  ドア
                                {
                                    other = _StageObjects._ExitGate;
                                }
                                break;

                            case 3: //  宝箱
                                {
                                    other = _StageObjects._TreasureBox;
                                    // The box becomes visible and openable by the player.
                                    other.GetComponent<TreasureBoxControl>().PutTreasure();
                                }
                                break;

                            // Turns the latest player or enemy with directionUpDate(-1), then
                            // clears _lastAcces so that one marker acts on one object.
                            case 7: //  マーカー
                                {
                                    //  最後の設置位置のキャラクタをトリガーに設置
                                    if (z_eventReset && _lastAcces != null)
                                    {
                                        if (_lastAccesPlayer == true)
                                        {
                                            _lastAcces.GetComponent<Player>().directionUpDate(-1);
                                        }
                                        else
                                        {
                                            _lastAcces.GetComponent<EnemyActionE01>().directionUpDate(-1);
                                        }
                                        _lastAcces = null;
                                    }
                                }
                                break;

                            default:
                                break;
                        }
                        if (!other)
                        {
                            // continue moves to the next column and skips the move below.
                            continue;
                        }
                        Vector3 v = other.transform.position;
                        // Objects sit one unit right of the cell's world X; Z is kept from the
                        // object's current position.
                        v.x = tile_posX+1;
                        v.y = tile_posY;
                        other.transform.position = v;
                        break;

                    case TileManager.TileTypes.ENEMY:
                        {
                            // No enemy is created when z_eventReset is false.
                            if (!z_eventReset)
                            {
                                break;
                            }

                            int enemyType = tile._localID;
                            //  ノーマル以外の難易度では、ステージ8～15のタイプ3をタイプ0に置き換える
                            if (GameDirector._DifficultyLevel != GameDirector.DIFF_ST.NORMAL
                                && GameDirector._stageID >= 8 && GameDirector._stageID < 16
                                && enemyType == 3)
                            {
                                enemyType = 0;
                            }

                            // enemyType indexes _StageObjects._enemys directly, so that array
                            // needs an entry for every enemy local ID.
                            GameObject enemyObj = GameObject.Instantiate(_StageObjects._enemys[enemyType]);

                            enemyObj.transform.position = new Vector3(tile_posX + 1, tile_posY - 1, 0);
                            enemyObj.GetComponent<EnemyActionE01>().SetTypeID(enemyType);
                            enemyObj.GetComponent<EnemyActionE01>().FirstPosUpdate();

                            _director._enemys.Add(enemyObj);  //  リセット時破壊用に管理配列に入れ込む

                            // Recorded so that a later marker cell can turn this enemy.
                            _lastAcces = enemyObj;
                            _lastAccesPlayer = false;

                            //  直下のトリガーから移動タイプを決定
                            int raceType = 0;
                            // Row y1+1 is one world unit lower, so the cell beneath the enemy
                            // picks its movement: trigger local ID 4, 5 or 6 gives race type 1, 2
                            // or 3, and anything else gives 0.
                            int underID = _tiles.getChipID(x1, y1 + 1);
                            if (underID != 0)
                            {
                                TileManager._tileInfo underTile = _tiles.getTileInfo(underID);
                                if (underTile._type == TileManager.TileTypes.TRIGER)
                                {
                                    if (underTile._localID == 4)
                                    {
                                        raceType = 1;
                                    }
                                    if (underTile._localID == 5)
                                    {
                                        raceType = 2;
                                    }
                                    if (underTile._localID == 6)
                                    {
                                        raceType = 3;
                                    }
                                }
                            }
                            enemyObj.GetComponent<EnemyActionE01>().SetRaceType(raceType);
                        }
                        break;

                    case TileManager.TileTypes.MAP:
                        if (!z_eventReset)
                        {
                            break;
                        }
                        SetMapObj(tile._localID, tile_posX, tile_posY);

                        //  横に続く同じオブジェクトは消去して1つにまとめる
                        if (tile._localID == 0 && _tiles.getChipID(x1 + 1, y1) == id)
                        {
                            _tiles.ChipDelete(x1 + 1, y1);
                        }
                        break;

                    case TileManager.TileTypes.EVENT:
                        if (z_eventReset)
                        {
                            _director.GetEventManager().SetEvent(tile._localID, tile_posX, tile_posY);
                        }
                        // Local IDs 2 and 3 also put the soft tile with ID 24 on this cell. This
                        // happens on every build regardless of z_eventReset, and always uses its
                        // default _tile variant.
                        if (tile._localID == 2 || tile._localID == 3)
                        {
                            TileManager._tileInfo softTile = _tiles.getTileInfo(24);
                            _softTarget.SetTile(tilePos, softTile._tile);
                        }
                        break;

                    default:
                        break;
                }

            }
        }
    }

    //  マップオブジェクト配置
    private void SetMapObj(int z_id, int z_x, int z_y)
    {
        // z_id indexes _StageObjects._MapObj; ID 1 sits half a cell right of the tile's X, and the
        // rest sit a full cell right.
        GameObject obj = GameObject.Instantiate(_StageObjects._MapObj[z_id]);
        if (z_id == 1)
        {
            obj.transform.position = new Vector3(z_x + 0.5f, z_y, 0f);
        }
        else
        {
            obj.transform.position = new Vector3(z_x + 1, z_y, 0f);
        }
    }

    private void getDirector()
    {
        // When no object is named Director, _director stays null.
        GameObject tmp = GameObject.Find("Director");
        if (tmp)
        {
            _director = tmp.GetComponent<GameDirector>();
            // Only the director's list is emptied here, before this build adds enemies to it.
            _director._enemys.Clear();
        }
    }
}
