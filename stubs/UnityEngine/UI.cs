// Stand-in for the Unity engine: the UI components and Unity Ads.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent
        {
            internal List<Action> listeners = new List<Action>();
            public void AddListener(Action call) { listeners.Add(call); }
            public void RemoveAllListeners() { listeners.Clear(); }
            /// <summary>Calls each listener; one that throws is printed and the rest still run.</summary>
            public void Invoke() { foreach (var call in listeners.ToArray()) Engine.Safe(call); }
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        internal override Component Clone(GameObject owner)
        {
            var b = (Button)base.Clone(owner);
            b.onClick = new ButtonClickedEvent { listeners = new List<Action>(onClick.listeners) };
            return b;
        }
    }
}

namespace UnityEngine.Advertisements
{
    /// <summary>Unity Ads: always ready; Show prints "advertisement shown".</summary>
    public static class Advertisement
    {
        public static bool IsReady() { return true; }
        public static void Show() { Console.WriteLine("advertisement shown"); }
    }
}
