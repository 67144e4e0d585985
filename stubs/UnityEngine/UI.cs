// Stand-in for UnityEngine.UI and UnityEngine.Events: the members the game's screens use. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke()
        {
            foreach (UnityAction l in listeners.ToArray())
            {
                l();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; private set; } = new ButtonClickedEvent();

        internal override void OnCopied() => onClick = new ButtonClickedEvent();
    }

    public class Toggle : Behaviour
    {
        /// <summary>
        /// Setting isOn here notifies no one; in Unity's Toggle, the isOn setter also fires
        /// onValueChanged.
        /// </summary>
        public bool isOn;
    }

    public class ScrollRect : Behaviour
    {
        public Vector2 normalizedPosition;
    }
}
