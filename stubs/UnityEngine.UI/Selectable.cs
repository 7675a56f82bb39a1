// Stands in for the UnityEngine.UI controls (Selectable, Button, Slider, InputField): values held, a click on a Button invokes onClick.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;

        /// <summary>
        /// Only the field counts here; in Unity a parent CanvasGroup that blocks interaction also
        /// makes this false.
        /// </summary>
        public virtual bool IsInteractable() { return interactable; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        public float minValue = 0f;
        public float maxValue = 1f;

        float m_Value;
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp(value, minValue, maxValue); } }
    }

    public class InputField : Selectable
    {
        string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }
}
