/*
 * Stand-in for Unity's event system (UnityEngine.EventSystems) and events (UnityEngine.Events): each
 * frame, before Update, the event system sends PointerEnter and PointerExit when the topmost graphic
 * under the pointer changes, to the nearest EventTrigger on it or its parents, and on a release over
 * what was pressed, a Button's onClick and an EventTrigger's PointerClick. Pressing a Button selects
 * it; pressing anything else clears the selection.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;

        public void Invoke() => calls?.Invoke();
    }

    public class UnityEvent<T0>
    {
        UnityAction<T0> calls;

        public void AddListener(UnityAction<T0> call) => calls += call;

        public void Invoke(T0 arg0) => calls?.Invoke(arg0);
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public enum EventTriggerType
    {
        PointerEnter, PointerExit, PointerClick
    }

    public class EventTrigger : Behaviour
    {
        public List<Entry> triggers = new List<Entry>();

        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        internal void Send(EventTriggerType eventID, BaseEventData eventData)
        {
            foreach (Entry entry in triggers.Where(e => e.eventID == eventID).ToList())
            {
                entry.callback.Invoke(eventData);
            }
        }
    }

    public class EventSystem : Behaviour
    {
        EventTrigger hovered, pressedTrigger;
        Button pressedButton;

        public static EventSystem current => FindObjectOfType<EventSystem>();

        public GameObject currentSelectedGameObject { get; private set; }

        public bool IsPointerOverGameObject() => Raycast().Count > 0;

        // What every active canvas has under the pointer, the last made canvas on top.
        List<RaycastResult> Raycast()
        {
            PointerEventData eventData = new PointerEventData(this) { position = Input.mousePosition };
            List<RaycastResult> results = new List<RaycastResult>();
            foreach (GraphicRaycaster raycaster in FindObjectsOfType<GraphicRaycaster>().Reverse())
            {
                raycaster.Raycast(eventData, results);
            }
            return results;
        }

        internal void Process()
        {
            List<RaycastResult> results = Raycast();
            GameObject top = results.Count > 0 ? results[0].gameObject : null;
            BaseEventData eventData = new BaseEventData(this);

            // Only the nearest EventTrigger gets PointerEnter and PointerExit, whether or not it
            // is enabled. Unity sends them to every handler from the entered object up its parents
            // and skips disabled behaviours.
            EventTrigger trigger = Nearest<EventTrigger>(top);
            if (trigger != hovered)
            {
                if (hovered)
                {
                    hovered.Send(EventTriggerType.PointerExit, eventData);
                }
                hovered = trigger;
                if (trigger)
                {
                    trigger.Send(EventTriggerType.PointerEnter, eventData);
                }
            }

            // A disabled Button still fires onClick here, whereas Unity's Button ignores clicks
            // unless it is active and interactable.
            Button button = Nearest<Button>(top);
            if (Input.GetMouseButtonDown(0))
            {
                pressedButton = button;
                pressedTrigger = trigger;
                currentSelectedGameObject = button ? button.gameObject : null;
            }
            if (Input.GetMouseButtonUp(0))
            {
                if (button && button == pressedButton)
                {
                    button.onClick.Invoke();
                }
                if (trigger && trigger == pressedTrigger)
                {
                    trigger.Send(EventTriggerType.PointerClick, eventData);
                }
            }
        }

        static T Nearest<T>(GameObject start) where T : Component
        {
            for (Transform node = start ? start.transform : null; node != null; node = node.parent)
            {
                T found = node.GetComponent<T>();
                if (found)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
