// Stand-in for TextMesh Pro (TMPro): text and dropdown components keep the values set on them.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        public List<OptionData> options { get; set; } = new List<OptionData>();

        int _value;
        // Kept inside the option list once it has entries, as the real dropdown does.
        public int value
        {
            get { return _value; }
            set { _value = options.Count > 0 ? Mathf.Clamp(value, 0, options.Count - 1) : value; }
        }
    }
}
