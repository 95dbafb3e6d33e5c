// Stand-in for Unity's UI (UnityEngine.UI) and events (UnityEngine.Events): the fields the game's
// scripts set and the click that a player's pointer gives.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        // Listeners added at run time are not copied with the button.
        internal override Component CopyFor(GameObject owner)
        {
            Button clone = (Button)base.CopyFor(owner);
            clone.onClick = new ButtonClickedEvent();
            return clone;
        }
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }
}
