/*
 * Shows the listed object at the given index and hides all others; an index at or past the end
 * leaves every object as it was, and a negative one hides them all.
 */
using UnityEngine;

//ボタンタッチ時の文字切換え
public class ButtonTextIF : MonoBehaviour
{
    public GameObject[] _list;

    public void ActiveText(int z_id)
    {
        int _maxlen = _list.Length;

        if (z_id >= _maxlen) return;

        for (int i = 0; i < _maxlen; i++)
        {
            if (i == z_id)
            {
                _list[i].SetActive(true);
            }
            else
            {
                _list[i].SetActive(false);
            }
        }
    }
}
