// Stands in for UnityEngine.EventSystems handler interfaces, EventTrigger and ExecuteEvents (with a tap/drag helper in place of the input module).
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    // Nothing sends enter, exit or selection events here (no hover, no selection); their virtuals stay for overriders.
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IDragHandler
    {
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerClick(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnUpdateSelected(BaseEventData eventData) { }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, e) => h.OnPointerDown((PointerEventData)e);
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, e) => h.OnPointerUp((PointerEventData)e);
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, e) => h.OnPointerClick((PointerEventData)e);
        public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = (h, e) => h.OnBeginDrag((PointerEventData)e);
        public static EventFunction<IDragHandler> dragHandler { get; } = (h, e) => h.OnDrag((PointerEventData)e);
        public static EventFunction<IEndDragHandler> endDragHandler { get; } = (h, e) => h.OnEndDrag((PointerEventData)e);

        // Calls functor on every active, enabled component of target that implements T; a handler's exception is logged.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            List<T> handlers = new List<T>();
            foreach (Component c in target.GetComponents<Component>())
                if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) handlers.Add(h);
            foreach (T h in handlers)
            {
                try { functor(h, eventData); }
                catch (Exception ex) { Debug.LogException(ex); }
            }
            return handlers.Count > 0;
        }

        // Sends the event to the first object from root upwards that handles it.
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            for (Transform t = root.transform; t != null; t = t.parent)
                if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
            return null;
        }

        // A tap on go as the input module sends it: down, up, click.
        public static void Click(GameObject go) { Pointer(go, Vector2.zero, Vector2.zero, 0); }

        // A drag on go from one screen point to another in steps: down, begin drag, drags, up, click (with dragging set), end drag.
        public static void Drag(GameObject go, Vector2 from, Vector2 to, int steps = 1) { Pointer(go, from, to, steps); }

        static void Pointer(GameObject go, Vector2 from, Vector2 to, int steps)
        {
            if (!GraphicRaycaster.IsTarget(go)) return;
            PointerEventData e = new PointerEventData(EventSystem.current) { position = from };
            EventSystem.pointerOver = go;
            ExecuteHierarchy(go, e, pointerDownHandler);
            if (steps > 0)
            {
                e.dragging = true;
                ExecuteHierarchy(go, e, beginDragHandler);
                for (int i = 1; i <= steps; i++)
                {
                    e.position = Vector2.Lerp(from, to, (float)i / steps);
                    ExecuteHierarchy(go, e, dragHandler);
                }
            }
            ExecuteHierarchy(go, e, pointerUpHandler);
            ExecuteHierarchy(go, e, pointerClickHandler);
            if (steps > 0) ExecuteHierarchy(go, e, endDragHandler);
            EventSystem.pointerOver = null;
        }
    }
}
