using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// Reads the Tilemap on this object at start and writes it out as a stage file under
/// _outputFileName.
/// </summary>
public class TileAnaraize : MonoBehaviour
{
    public string _outputFileName;
    private Tilemap _tiles;


    // Start is called before the first frame update
    void Start()
    {
        _tiles = GetComponent<Tilemap>();
        SingletonMonoBehaviour<TileManager>.Instance.TileAnalize(_tiles, _outputFileName);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
