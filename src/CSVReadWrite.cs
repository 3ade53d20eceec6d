/*
 * Writes integer data as CSV files under the project's Resources/st folder and reads grids back
 * through CSVdataReader, choosing asset bundles or Resources by the AssetBundleMN setting.
 */
using System.IO;
using UnityEngine;

public class CSVReadWrite
{
    public int[] logData;//Array

    //--
    private string[,] sdataArrays;

    public void csvSave(int[] x, string fileName)
    {
        // Appends to the file, so repeated saves stack one value per line after any earlier
        // content.
        var sw2 = new FileInfo(Application.dataPath + "/Resources/st/" + fileName + ".csv").AppendText();
        //Resourcesフォルダの中に、csvファイルを作成する
        for (int count = 0; count < x.Length; count++)
        {
            sw2.WriteLine(x[count]);
        }

        sw2.Flush();
        sw2.Close();
    }

    public void csvSave(int[,] z_list,int z_xm,int z_ym ,string fileName)
    {
        StreamWriter sw2;
        string _path = Application.dataPath + "/Resources/st/" + fileName + ".csv";

        sw2 = new FileInfo(_path).CreateText();

        for (int i = 0; i < z_ym; i++)
        {
            for (int j = 0; j < z_xm; j++)
            {
                // Commas separate columns and each row ends with a line break: a 2x3 grid holding
                // 1 to 6 writes "1,2,3" and "4,5,6".
                if (j < z_xm-1)
                {
                    sw2.Write(z_list[i, j].ToString()+",");
                }
                else
                {
                    sw2.WriteLine(z_list[i, j].ToString());
                }
            }
        }

        sw2.Flush();
        sw2.Close();
        Debug.Log("<color=green>Stage Data Save</color> = "+_path);
    }

    public bool csvLoad(ref int[,] z_list, string fileName)
    {
        string tmp_str = "st/" + fileName;
        CSVdataReader loadText = new CSVdataReader();


        // Asset bundles are looked up by the bare name, Resources by the "st/"-prefixed path.
        if (SingletonMonoBehaviour<AssetBundleMN>.Instance._UseAssetBundle == true)
        {
            if (loadText.readCSVDataASB( fileName, ref sdataArrays)== false)
            {
                return (false);
            }
        }
        else if (loadText.readCSVDataRS(tmp_str, ref sdataArrays) == false)
            {
                return (false);
            }
        

        // Reached only after a successful read; the reader's width and height decide how much of
        // the parsed strings goes into z_list.
        loadText.convert2DArrayType(ref sdataArrays, ref z_list, loadText.width, loadText.height);

        return (true);
    }

}
