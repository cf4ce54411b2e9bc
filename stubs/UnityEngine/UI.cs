// Stand-in for Unity UI and UnityEvents: Text, Image, Slider, Button, InputField, GridLayoutGroup, UnityEvent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T>(T arg);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();
        /// <summary>A copy whose listeners on instantiated objects point at their clones.</summary>
        internal UnityEventBase CloneFor(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            var list = listeners.Select(d => d.Target is Object o && map.TryGetValue(o, out var n) ? Delegate.CreateDelegate(d.GetType(), n, d.Method) : d).ToList();
            typeof(UnityEventBase).GetField("listeners", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(copy, list);
            return copy;
        }
    }
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (UnityAction a in listeners.ToList()) a(); }
    }
    public class UnityEvent<T> : UnityEventBase
    {
        public void AddListener(UnityAction<T> call) { listeners.Add(call); }
        public void Invoke(T arg) { foreach (UnityAction<T> a in listeners.ToList()) a(arg); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }
    public class Text : Graphic
    {
        public string text = "";
    }
    public class Image : Graphic
    {
        public Sprite sprite;
        /// <summary>
        /// fillAmount is stored as given; Unity clamps it to the range 0 to 1.
        /// </summary>
        public float fillAmount = 1;
    }
    public class Slider : Behaviour
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue = 0, maxValue = 1;
        float current;
        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }
    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
    public class InputField : Behaviour
    {
        public class OnChangeEvent : UnityEvent<string> { }
        /// <summary>
        /// Setting text fires no event here, unlike Unity's InputField, whose text setter raises
        /// onValueChanged.
        /// </summary>
        public string text = "";
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public OnChangeEvent onEndEdit = new OnChangeEvent();
    }
    public class GridLayoutGroup : Behaviour { }
}
