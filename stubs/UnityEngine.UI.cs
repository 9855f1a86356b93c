// A plain stand-in for Unity's UI (UnityEngine.UI), part of the Unity host, which is not on these
// machines: the members the game's scripts call, and Button.Tap for a host's tap.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>A player's tap: it does nothing unless the button is active, enabled and interactable.</summary>
        public void Tap()
        {
            if (gameObject.activeInHierarchy && enabled && interactable) onClick.Invoke();
        }

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) { listeners.Add(call); }
            public void RemoveListener(Action call) { listeners.Remove(call); }
            public void RemoveAllListeners() { listeners.Clear(); }
            public void Invoke() { foreach (Action call in listeners.ToArray()) call(); }
        }
    }
}
