// Stands in for the UnityEngine.UI graphics (Graphic, Image, RawImage, Text), Canvas and GraphicRaycaster: they hold their values, nothing draws.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        static Material s_DefaultUI;
        public static Material defaultGraphicMaterial { get { return s_DefaultUI ?? (s_DefaultUI = new Material(Shader.Find("UI/Default"))); } }

        Material m_Material;
        public Material material { get { return m_Material != null ? m_Material : defaultGraphicMaterial; } set { m_Material = value; } }

        public Color color = Color.white;
        public bool raycastTarget = true;

        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        public Sprite sprite;
        public Type type;

        float m_FillAmount = 1f;
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

        // Sizes the rect to the sprite's pixel size.
        public void SetNativeSize()
        {
            if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Text : Graphic
    {
        string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public int fontSize = 14;
    }

    public class GraphicRaycaster : BaseRaycaster
    {
        // Hits the pointer's object when it lies under this canvas.
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            GameObject go = EventSystem.pointerOver;
            if (go != null && go.transform.IsChildOf(transform) && IsTarget(go))
                resultAppendList.Add(new RaycastResult { gameObject = go });
        }

        // Whether a pointer can land on go: an active object whose graphic, if it has one, is an enabled raycast target.
        internal static bool IsTarget(GameObject go)
        {
            Graphic g = go.GetComponent<Graphic>();
            return go.activeInHierarchy && (g == null || g.raycastTarget && g.enabled);
        }
    }
}
