// Stand-in for TextMeshPro's components (TMP_Text, TextMeshProUGUI, TMP_Dropdown, TMP_InputField):
// only the members the project's scripts and the Player call; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : MonoBehaviour
    {
        public string text = "";
    }

    public class TMP_Dropdown : UnityEngine.UI.Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        public class DropdownEvent : UnityEvent<int> { }

        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        private int _value;

        /// <summary>Clamped to the options; a change fires onValueChanged, as in TextMeshPro.</summary>
        public int value
        {
            get { return _value; }
            set
            {
                int v = System.Math.Max(0, System.Math.Min(value, options.Count - 1));
                if (v == _value) return;
                _value = v;
                onValueChanged.Invoke(v);
            }
        }

        public void ClearOptions()
        {
            options.Clear();
            _value = 0;
        }

        public void AddOptions(List<string> texts)
        {
            foreach (string t in texts) options.Add(new OptionData(t));
        }
    }
}
