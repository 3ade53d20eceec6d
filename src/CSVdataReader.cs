/*
 * Turns comma-separated text into a rectangular string grid and then an int grid. Both read
 * methods hand their text to Parse, which also sets width and height; callers pass those back into
 * convert2DArrayType. A failed read returns false and leaves z_data, width and height as they
 * were.
 */
using UnityEngine;

/// <summary>
/// Reads comma-separated stage text into string[row, column] from the stagedata bundle or from
/// Resources, and converts it to int[row, column]. width is the widest row, height the row count.
/// </summary>
public class CSVdataReader
{
    public int width;
    public int height;

    public bool readCSVDataASB(string z_name, ref string[,] z_data)
    {
        return Parse(SingletonMonoBehaviour<AssetBundleMN>.Instance.GetStageData(z_name), ref z_data);
    }

    public bool readCSVDataRS(string z_path, ref string[,] z_data)
    {
        TextAsset asset = Resources.Load<TextAsset>(z_path);
        if (asset == null)
        {
            return false;
        }
        return Parse(asset.text, ref z_data);
    }

    bool Parse(string z_text, ref string[,] z_data)
    {
        if (string.IsNullOrEmpty(z_text))
        {
            return false;
        }
        // Carriage returns are stripped and empty lines dropped, so blank lines never count toward
        // height. For example, "1,2\n\n3" gives height 2 and width 2, with cell [1,1] left null.
        string[] lines = z_text.Replace("\r", "").Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        height = lines.Length;
        width = 0;
        for (int y = 0; y < height; y++)
        {
            width = Mathf.Max(width, lines[y].Split(',').Length);
        }
        z_data = new string[height, width];
        for (int y = 0; y < height; y++)
        {
            string[] cells = lines[y].Split(',');
            for (int x = 0; x < cells.Length; x++)
            {
                z_data[y, x] = cells[x];
            }
        }
        return true;
    }

    // 空欄・数値以外は 0
    public void convert2DArrayType(ref string[,] z_src, ref int[,] z_dst, int z_width, int z_height)
    {
        // z_width and z_height must not exceed the source grid's size, or the indexing below
        // throws.
        z_dst = new int[z_height, z_width];
        for (int y = 0; y < z_height; y++)
        {
            for (int x = 0; x < z_width; x++)
            {
                int.TryParse(z_src[y, x], out z_dst[y, x]);
            }
        }
    }
}
