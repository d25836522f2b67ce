/*
 * A mesh effect that multiplies each vertex colour by a vertical blend, from bottomColor at the
 * lowest vertex to topColor at the highest. ModifyMesh takes the triangle stream and
 * ModifyVertices edits that list in place. The mesh is then rebuilt from the list.
 */
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Effects/Gradient")]
    public class Gradient : BaseMeshEffect
    {
        [SerializeField]
        private Color topColor = Color.white;

        [SerializeField]
        private Color bottomColor = Color.black;

        public override void ModifyMesh(VertexHelper vertexHelper)
        {
            if (!IsActive())
                return;

            List<UIVertex> vertices = new List<UIVertex>();
            vertexHelper.GetUIVertexStream(vertices);

            ModifyVertices(vertices);

            // The helper is cleared and refilled from the triangle stream, which stores three
            // separate vertices per triangle.
            vertexHelper.Clear();
            vertexHelper.AddUIVertexTriangleStream(vertices);
        }

        public void ModifyVertices(List<UIVertex> vertexList)
        {
            if (!IsActive() || vertexList.Count == 0)
                return;

            int count = vertexList.Count;

            float bottomY = vertexList[0].position.y;
            float topY = vertexList[0].position.y;

            for (int i = 1; i < count; i++)
            {
                float y = vertexList[i].position.y;
                if (y > topY)
                {
                    topY = y;
                }
                else if (y < bottomY)
                {
                    bottomY = y;
                }
            }

            // Each vertex's distance above bottomY is divided by this height to give its blend
            // factor from 0 to 1.
            float uiElementHeight = topY - bottomY;

            for (int i = 0; i < count; i++)
            {
                UIVertex uiVertex = vertexList[i];
                // Multiplying keeps the graphic's own tint and alpha. Example: a white vertex
                // halfway between a black bottom and a white top becomes 50% grey.
                uiVertex.color = uiVertex.color * Color.Lerp(bottomColor, topColor, (uiVertex.position.y - bottomY) / uiElementHeight);
                // UIVertex is a struct, so the changed copy must be stored back in the list.
                vertexList[i] = uiVertex;
            }
        }
    }
}
