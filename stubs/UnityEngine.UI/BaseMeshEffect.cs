// Stands in for UnityEngine.UI mesh effects (BaseMeshEffect, VertexHelper, UIVertex); no renderer builds meshes, so ModifyMesh runs only when called.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    public class VertexHelper
    {
        readonly List<UIVertex> m_Verts = new List<UIVertex>();

        public int currentVertCount { get { return m_Verts.Count; } }
        public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = m_Verts[i]; }
        public void SetUIVertex(UIVertex vertex, int i) { m_Verts[i] = vertex; }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }
}
