/*
 * Recolours a Text mesh by height each time the mesh is rebuilt. ModifyMesh copies the vertices
 * out, finds the lowest and highest y, and turns each vertex height into a fraction from 0 at the
 * bottom to 1 at the top. It then writes back the colour CenterColor gives for that fraction.
 * CenterColor blends bottomColor to topColor through their even mix, placed at the center height.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace UnityEngine.UI
{
    /// <summary>
    /// 
    /// 功能：使Text控件的颜色渐变
    /// </summary>
    [RequireComponent(typeof(Text))]
    [AddComponentMenu("UI/Effects/TextGradient")]
    public class Gradient : BaseMeshEffect
    {
        public Color32 topColor = Color.white;

        public Color32 bottomColor = Color.black;

        [Range(0, 1)]
        public float center = 0.5f;

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive())
            {
                return;
            }

            int vertexsCount = vh.currentVertCount;

            if (vertexsCount == 0)
            {
                return;
            }

            List<UIVertex> vertexs = new List<UIVertex>();

            for (int i = 0; i < vertexsCount; i++)
            {
                UIVertex vertex = new UIVertex();

                vh.PopulateUIVertex(ref vertex, i);

                vertexs.Add(vertex);
            }

            float uiElementHeight = vertexs[0].position.y;
            float uiElementBelowHeight = vertexs[0].position.y;


            for (int i = 1; i < vertexsCount; i++)
            {
                float y = vertexs[i].position.y;

                if (y > uiElementHeight)
                {
                    uiElementHeight = y;
                }
                else if (y < uiElementBelowHeight)
                {
                    uiElementBelowHeight = y;
                }
            }

            float UIHeight = uiElementHeight - uiElementBelowHeight;

            for (int i = 0; i < vertexsCount; i++)
            {
                UIVertex vertex = vertexs[i];

                Color32 newColor = CenterColor(bottomColor, topColor, (vertex.position.y - uiElementBelowHeight) / UIHeight);

                vertex.color = newColor;

                vh.SetUIVertex(vertex, i);
            }
        }

        Color32 CenterColor(Color32 bc,Color32 tc,float time) {

            // A center of 0 or 1 gives one flat colour rather than a gradient.
            if (center == 0f)
                return bc;
            if (center == 1f)
                return tc;

            Color32 cc = Color32.Lerp(bottomColor, topColor, 0.5f);

            Color32 lc = tc;

            // With center 0.25, fraction 0.125 is half way from bottomColor to the mix, and
            // fraction 0.625 gives (0.625 - 0.25) / 0.75 = 0.5, half way from the mix to topColor.
            if (time < center)
                lc = Color32.Lerp(bottomColor, cc, time / center);
            else
                lc = Color32.Lerp(cc, topColor, (time - center) / (1-center) );


            return lc;
        }
    }
}
