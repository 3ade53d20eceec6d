// Stand-in for Unity's Grid and Tilemaps: tiles kept by cell, cell/world conversion, a collider made of the tiles' cells.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GridLayout : Behaviour
    {
        public Vector3 cellSize { get => Grid?.size ?? Vector3.one; set { if (Grid != null) Grid.size = value; } }
        Grid Grid => this as Grid ?? GetComponentInParent<Grid>(true);
    }
    public class Grid : GridLayout { internal Vector3 size = new Vector3(1, 1, 0); }
}

namespace UnityEngine.Tilemaps
{
    public abstract class TileBase : ScriptableObject { }
    public class Tile : TileBase
    {
        public enum ColliderType { None, Sprite }
        public ColliderType colliderType = ColliderType.Sprite;
    }

    public class Tilemap : GridLayout
    {
        readonly Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();
        readonly Dictionary<Vector3Int, Color> colors = new Dictionary<Vector3Int, Color>();
        public Vector3 tileAnchor { get; set; } = new Vector3(0.5f, 0.5f, 0);
        public Vector3Int origin { get; set; }
        public Vector3Int size { get; set; }
        internal IEnumerable<KeyValuePair<Vector3Int, TileBase>> All => tiles;
        public BoundsInt cellBounds
        {
            get
            {
                if (tiles.Count == 0) return new BoundsInt(origin, size);
                // The bounds are recomputed from the tiles held, so they shrink when tiles are
                // removed, while Unity's cellBounds stay grown until CompressBounds is called.
                int x0 = tiles.Keys.Min(k => k.x), y0 = tiles.Keys.Min(k => k.y), x1 = tiles.Keys.Max(k => k.x), y1 = tiles.Keys.Max(k => k.y);
                return new BoundsInt(new Vector3Int(x0, y0, 0), new Vector3Int(x1 - x0 + 1, y1 - y0 + 1, 1));
            }
        }
        public TileBase GetTile(Vector3Int position) => tiles.TryGetValue(position, out var t) ? t : null;
        public bool HasTile(Vector3Int position) => tiles.ContainsKey(position);
        public void SetTile(Vector3Int position, TileBase tile) { if (tile) tiles[position] = tile; else { tiles.Remove(position); colors.Remove(position); } }
        public Vector3 GetCellCenterWorld(Vector3Int position) => transform.TransformPoint(Vector3.Scale((Vector3)position + tileAnchor, cellSize));
    }
    public class TilemapRenderer : Renderer
    {
    }
    public class TilemapCollider2D : Collider2D
    {
        // One box per tile cell that has a collider; raycasts and overlaps test each of them.
        internal override Bounds WorldBounds()
        {
            var all = Shapes.ToArray();
            if (all.Length == 0) return new Bounds(transform.position, Vector3.zero);
            var b = all[0]; foreach (var s in all) { b.Encapsulate(s.min); b.Encapsulate(s.max); }
            return b;
        }
        internal override IEnumerable<Bounds> Shapes
        {
            get
            {
                var map = GetComponent<Tilemap>();
                if (map == null) yield break;
                var cs = Vector3.Scale(map.cellSize, transform.lossyScale); cs.x = Mathf.Abs(cs.x); cs.y = Mathf.Abs(cs.y); cs.z = 0;
                foreach (var t in map.All)
                    if (!(t.Value is Tile tile) || tile.colliderType != Tile.ColliderType.None) yield return new Bounds(map.GetCellCenterWorld(t.Key) + (Vector3)offset, cs);
            }
        }
    }
}

namespace UnityEngine
{
    public struct BoundsInt
    {
        public Vector3Int position, size;
        public BoundsInt(Vector3Int position, Vector3Int size) { this.position = position; this.size = size; }
        public int xMin => position.x;
        public int yMin => position.y;
        public int xMax => position.x + size.x;
        public int yMax => position.y + size.y;
    }

}
