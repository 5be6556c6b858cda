// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): graphics, buttons, events and the event system. Plain, for running the game without Unity (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        // Calls the listeners in the order they were added (those added during the call wait for the next).
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    // The scene's event system: current is the one enabled last.
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get; }

        void OnEnable() => current = this;

        void OnDisable()
        {
            if (current == this)
                current = null;
        }
    }

    public class StandaloneInputModule : MonoBehaviour
    {
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        static Material defaultMaterial;
        Material m_Material;

        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

        public RectTransform rectTransform => transform as RectTransform;

        // Without a material of its own a graphic uses the shared default UI material.
        public Material material
        {
            get => m_Material ?? (defaultMaterial ?? (defaultMaterial = new Material { name = "Default UI Material" }));
            set => m_Material = value;
        }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
    }

    public class Image : Graphic
    {
        Sprite m_OverrideSprite;

        public Sprite sprite { get; set; }

        // Shows instead of sprite while set; reads as sprite when not set.
        public Sprite overrideSprite
        {
            get => m_OverrideSprite != null ? m_OverrideSprite : sprite;
            set => m_OverrideSprite = value;
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
        public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
    }

    public struct ColorBlock
    {
        public Color pressedColor;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; } = true;
        public ColorBlock colors { get; set; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }
}
