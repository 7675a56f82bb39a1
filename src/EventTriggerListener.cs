/*
 * Attaches to a GameObject through Get and turns pointer and selection events into plain delegate
 * calls that receive that GameObject. Handlers are public fields, so each assignment replaces the
 * handler set before. The OnDown, OnUp and OnClick setters also store an integer Key that handlers
 * read back through GetKey. Key is one value per component, so the last setter called wins for all
 * events.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventTriggerListener : EventTrigger
{

    public delegate void VoidDelegate(GameObject go);
    public delegate void NoneDelegate();

    public VoidDelegate onClick;
    public VoidDelegate onDown;
    public VoidDelegate onEnter;
    public VoidDelegate onExit;
    public VoidDelegate onUp;
    public VoidDelegate onSelect;
    public VoidDelegate onUpdateSelect;
    public VoidDelegate onDrag;
    public NoneDelegate onClickNone;

    public int Key = 0;

    public static EventTriggerListener Get(GameObject go)
    {

        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        // Adds the component only when it is missing, so repeated Get calls on one object share
        // the same handlers and Key.
        if (listener == null) listener = go.AddComponent<EventTriggerListener>();
        return listener;
    }


    /// <summary>
    /// go must already carry a listener, normally added through Get.
    /// </summary>
    public static int GetKey(GameObject go) {  return  go.GetComponent<EventTriggerListener>().Key;   }

    public void OnDown(VoidDelegate _onDown, int _key) {
        Key = _key;
        onDown = _onDown;
    }
    public void OnUp(VoidDelegate _onUp, int _key) {
        Key = _key;
        onUp = _onUp;
    }
    public void OnClick(VoidDelegate _onClick, int _key)
    {
        Key = _key;
        onClick = _onClick;
    }
    public void OnClick(NoneDelegate _onClick, int _key)
    {
        Key = _key;
        onClickNone = _onClick;
    }

    /// <summary>
    /// These overrides do not call the EventTrigger base methods, so entries in the inherited
    /// triggers list are not run; a click calls both onClick and onClickNone when both are set.
    /// </summary>
    public override void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null) onClick(gameObject);
        if (onClickNone != null) onClickNone();
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        if (onDown != null) onDown(gameObject);
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        if (onEnter != null) onEnter(gameObject);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        if (onExit != null) onExit(gameObject);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        if (onUp != null) onUp(gameObject);
    }

    public override void OnSelect(BaseEventData eventData)
    {
        if (onSelect != null) onSelect(gameObject);
    }

    public override void OnUpdateSelected(BaseEventData eventData)
    {
        if (onUpdateSelect != null) onUpdateSelect(gameObject);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (onDrag != null) onDrag(gameObject);
    }

}
