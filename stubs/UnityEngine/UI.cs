// Stand-in for Unity's engine and UI (UnityEngine, UnityEngine.Events, UnityEngine.UI, UnityEngine.EventSystems): written from what src/ calls; not Unity's code.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class UnityEvent
    {
        UnityAction calls;
        public void AddListener(UnityAction call) { calls += call; }
        public void RemoveListener(UnityAction call) { calls -= call; }
        public void Invoke() { calls?.Invoke(); }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        UnityAction<T0> calls;
        public void AddListener(UnityAction<T0> call) { calls += call; }
        public void RemoveListener(UnityAction<T0> call) { calls -= call; }
        public void Invoke(T0 arg0) { calls?.Invoke(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1>
    {
        UnityAction<T0, T1> calls;
        public void AddListener(UnityAction<T0, T1> call) { calls += call; }
        public void RemoveListener(UnityAction<T0, T1> call) { calls -= call; }
        public void Invoke(T0 arg0, T1 arg1) { calls?.Invoke(arg0, arg1); }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    // Setting a new value runs the change event, as the player's drag does.
    public class Slider : MonoBehaviour
    {
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        float current;

        public float value
        {
            get { return current; }
            set { if (current == value) return; current = value; onValueChanged.Invoke(value); }
        }
    }

    // On at first; setting a new state runs the change event, as the player's tap does.
    public class Toggle : MonoBehaviour
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        bool on = true;

        public bool isOn
        {
            get { return on; }
            set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class EventSystem : MonoBehaviour
    {
        static EventSystem last, fallback;

        // The last enabled one, or a default one when the scene has none.
        public static EventSystem current
        {
            get { return last != null ? last : fallback ?? (fallback = new EventSystem()); }
            set { last = value; }
        }

        void OnEnable() { last = this; }
        void OnDisable() { if (ReferenceEquals(last, this)) last = null; }

        public bool IsPointerOverGameObject()
        {
            return Input.touchCount > 0 && UIAt(Input.GetTouch(0).position) != null;
        }

        // The finger whose fingerId is pointerId.
        public bool IsPointerOverGameObject(int pointerId)
        {
            foreach (var t in Input.touches) if (t.fingerId == pointerId) return UIAt(t.position) != null;
            return false;
        }

        // The topmost (last made) shown Image or Button whose RectTransform's screen rect holds the point.
        internal static GameObject UIAt(Vector2 point)
        {
            GameObject found = null;
            foreach (var rt in EngineHost.Scene<RectTransform>())
                if (rt.screenRect.Contains(point) && Shown(rt)) found = rt.gameObject;
            return found;
        }

        static bool Shown(RectTransform rt)
        {
            var image = rt.GetComponent<Image>();
            var button = rt.GetComponent<Button>();
            if (!(image != null && image.enabled) && !(button != null && button.enabled)) return false;
            for (Transform t = rt; !(t is null); t = t.parent)
            {
                var canvas = t.GetComponent<Canvas>();
                if (canvas != null && !canvas.enabled) return false;
            }
            return true;
        }
    }

    public enum EventTriggerType { PointerDown, PointerUp }

    // The callbacks its object runs for pointer events; the host runs the entries of the event that happens.
    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler
        {
            return Handlers<T>(go).Count > 0;
        }

        // Every enabled component of the active object that implements T; an exception is logged, as in Unity.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var handlers = Handlers<T>(target);
            foreach (var h in handlers)
            {
                try { functor(h, eventData); }
                catch (Exception e) { EngineHost.LogException(e); }
            }
            return handlers.Count > 0;
        }

        static List<T> Handlers<T>(GameObject go)
        {
            var r = new List<T>();
            if (go == null) return r;
            foreach (var c in go.components)
                if (c is T t && !c.destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled)) r.Add(t);
            return r;
        }
    }
}
