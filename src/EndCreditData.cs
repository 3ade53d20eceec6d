/*
 * Supplies end-credit entries by page and channel; this base GetData returns an all-default
 * DATA_ST (zeros, null text, clear colour) unless a subclass overrides it.
 */
using UnityEngine;

public class EndCreditData
{
	public struct DATA_ST
    {
        public int _page;
        public float _line;
        public Color _color;
        public int _Lenemy;
        public int _Renemy;
        public string _text;
       public float _timeOffset;
    }

    public EndCreditDirector _endDirector;
    protected bool _trigerIgnore;
    public virtual DATA_ST GetData(int z_page , int z_ch)
    {
        DATA_ST _ret = new DATA_ST();
        return _ret;
    }
}
