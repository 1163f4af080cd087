// Stand-in for the Unity engine's UI, events, event system and TextMeshPro package, with only the
// members the lesson's scripts call. Nothing is drawn: each control keeps the state the scripts and
// the host read, and the host's clicks reach a control only when it is active, enabled and
// interactable.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public float scaleFactor => 1f;
    }

    public class CanvasGroup : Component
    {
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ToList().ForEach(l => l());
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) => listeners.ToList().ForEach(l => l(arg0));
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

    public class PointerEventData
    {
        public Vector2 delta;
        public GameObject pointerDrag;
    }

    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        // True in the frame of a click on a UI control.
        public bool IsPointerOverGameObject() => Engine.pointerOverUI;
    }
}

namespace UnityEngine.UI
{
    public class Selectable : Behaviour
    {
        public bool interactable = true;
        internal virtual void Click() { }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; } = new UnityEvent();
        internal override void Click() => onClick.Invoke();
    }

    public class Toggle : Selectable
    {
        private bool on;
        private ToggleGroup toggleGroup;
        public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();

        public ToggleGroup group
        {
            get => toggleGroup;
            set
            {
                toggleGroup?.toggles.Remove(this);
                toggleGroup = value;
                value?.toggles.Add(this);
            }
        }

        // A new value fires onValueChanged; turning one on in a group turns the others off first.
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (value && group != null)
                {
                    foreach (Toggle other in group.toggles.Where(t => t != this).ToList()) other.isOn = false;
                }
                onValueChanged.Invoke(value);
            }
        }

        // A toggle that is on in a group stays on when clicked.
        internal override void Click()
        {
            if (!(isOn && group != null)) isOn = !isOn;
        }
    }

    public class ToggleGroup : Behaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();
        public IEnumerable<Toggle> ActiveToggles() => toggles.Where(t => t.isOn);
    }

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic { }

    public class Text : Graphic
    {
        public string text = "";
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : UnityEngine.UI.Selectable
    {
        public string text = "";
        public UnityEvent<string> onSelect { get; } = new UnityEvent<string>();
        internal override void Click() => onSelect.Invoke(text);
    }
}

// Types that only let the scripts' using lines compile.
namespace UnityEngine.Audio { public class AudioMixer { } }
namespace UnityEngine.Networking { public class UnityWebRequest { } }
namespace UnityEngine.SocialPlatforms { public interface ISocialPlatform { } }
