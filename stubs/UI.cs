// Stand-in for the Unity engine's UI (UnityEngine.UI and friends): plain replacement so the game's scripts run outside Unity.
using System;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // Runtime listeners only; Instantiate does not copy them (delegates are skipped), as in Unity.
    [Serializable]
    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;
        public void RemoveAllListeners() => calls = null;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }
}

namespace UnityEngine.SocialPlatforms
{
    // Placeholder only, so `using UnityEngine.SocialPlatforms;` compiles.
    public enum UserScope { }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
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
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public bool IsInteractable() => interactable;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public float minValue, maxValue = 1;
        float v;

        public float value
        {
            get => v;
            set => v = Mathf.Clamp(value, minValue, maxValue);
        }
    }

    public class LayoutElement : UIBehaviour
    {
        public float minHeight = -1, minWidth = -1;
    }

    public class HorizontalLayoutGroup : UIBehaviour
    {
        public float spacing;
    }
}
