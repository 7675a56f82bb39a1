// Stands in for UnityEngine.EventSystems: EventSystem, event data, raycasters (no rendering, so a hit is the object a pointer helper pressed).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_Systems = new List<EventSystem>();

        // The UI object under the pointer: set by ExecuteEvents.Click/Drag while they press it, or by the start program and tests.
        public static GameObject pointerOver;

        public static EventSystem current { get { return s_Systems.Count > 0 ? s_Systems[0] : null; } }

        protected override void OnEnable() { s_Systems.Add(this); }
        protected override void OnDisable() { s_Systems.Remove(this); }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (BaseRaycaster r in BaseRaycaster.s_Raycasters.ToArray())
                if (r.IsActive()) r.Raycast(eventData, raycastResults);
        }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        internal static readonly List<BaseRaycaster> s_Raycasters = new List<BaseRaycaster>();

        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);

        protected override void OnEnable() { s_Raycasters.Add(this); }
        protected override void OnDisable() { s_Raycasters.Remove(this); }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public bool dragging;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }
}
