// Stand-in for Unity's UI components (UnityEngine.UI): the fields and calls the game uses, no drawing.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public Color color;
    }

    public class Image : Component
    {
    }

    public class ScrollRect : Component
    {
        public float horizontalNormalizedPosition;
    }

    public class Button : Component
    {
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call) => listeners.Add(call);

            /// <summary>A click: each listener in the order added.</summary>
            public void Invoke() => listeners.ForEach(call => call());
        }
    }
}
