// Stand-in for UnityEngine.Events, UnityEngine.UI (Button, Image, Text, Toggle, ToggleGroup) and
// UnityEngine.EventSystems (the click and drag handlers); Engine.Click and Engine.Drag deliver the events.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> m_calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { m_calls.Add(call); }
        public void Invoke() { foreach (UnityAction call in m_calls.ToArray()) call(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour, IPointerClickHandler
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public bool interactable = true;
        // Listeners added at run time are not copied by Instantiate.
        [NonSerialized] public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            // Only the interactable field is checked here; Unity's Button also ignores the click
            // while it is not active and enabled, or when the pointer button is not the left one.
            if (interactable) onClick.Invoke();
        }
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1f;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class ToggleGroup : Behaviour { }

    public class Toggle : Behaviour
    {
        internal static readonly List<Toggle> s_all = new List<Toggle>();
        public ToggleGroup group;
        bool m_isOn;

        public Toggle() { s_all.Add(this); }

        // One turned on turns off the others of its group.
        public bool isOn
        {
            get { return m_isOn; }
            set
            {
                m_isOn = value;
                // No onValueChanged event is raised here, unlike Unity's Toggle.
                if (!value || group == null) return;
                foreach (Toggle t in s_all)
                    if (t != this && !t.m_destroyed && t.group == group) t.m_isOn = false;
            }
        }
    }
}
