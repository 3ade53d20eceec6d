/*
 * Splits a slash-separated tag such as "UI/Panel" at its first slash into a parent part ("UI") and
 * the rest ("Panel"). It works on either a string or a GameObject's tag.
 */
using UnityEngine;

public static class TagUtility
{
    // 親のタグを読み取る //例"UI/Panel"の"UI"を読み込む
    public static string getParentTagName(string name)
    {
        int index = name.IndexOf("/");
        // A tag with no slash, or one starting with a slash (index 0), is returned whole.
        if (0 < index)
        {
            return name.Substring(0, index);
        }

        return name;
    }

    // 親のタグを読み取る //例"UI/Panel"の"UI"を読み込む
    public static string getParentTagName(GameObject gameObject)
    {
        string tag = gameObject.tag;
        int index = tag.IndexOf("/");
        if (0 < index)
        {
            return tag.Substring(0, index);
        }

        return tag;
    }



    // 子供のタグを読み取る //例"UI/Panel"の"Panel"を読み込む
    public static string getChildTagName(string name)
    {
        int index = name.IndexOf("/");
        if (0 < index)
        {
            // Only the first slash splits, so "A/B/C" gives "B/C".
            return name.Substring(index + 1);
        }

        return name;
    }

    // 子供のタグを読み取る //例"UI/Panel"の"Panel"を読み込む
    public static string getChildTagName(GameObject gameObject)
    {
        string tag = gameObject.tag;
        int index = tag.IndexOf("/");
        if (0 < index)
        {
            return tag.Substring(index + 1);
        }

        return tag;
    }
}
