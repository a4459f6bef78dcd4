// Stand-in for Unity's UnityEvent and UI components (Text, Image, Button, Toggle, Dropdown): only the
// members the project's scripts and the Player call; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke()
        {
            foreach (UnityAction a in listeners.ToArray()) a();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour { }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        private bool _isOn;

        /// <summary>A change fires onValueChanged, as in Unity.</summary>
        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value) return;
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }
        public List<OptionData> options = new List<OptionData>();
        /// <summary>
        /// A plain field: setting it fires no event and does no clamping, unlike Unity's
        /// Dropdown.value, which does both.
        /// </summary>
        public int value;
    }
}
