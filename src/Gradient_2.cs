/*
 * Recolours a UI graphic's mesh with a two-colour gradient along the Y or X axis. The UI mesh
 * pipeline calls ModifyMesh. It first copies the vertex stream to find the lowest and highest
 * coordinate on the chosen axis. It then rewrites each vertex held by the helper in place,
 * blending from EndColor at the minimum to StartColor at the maximum, with Offset shifting the
 * blend point.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

    [AddComponentMenu("UI/Effects/Gradient_2")]
    public class Gradient_2 : BaseMeshEffect
    {
        #region Private serialized fields
        /// <summary>
        /// Chooses the axis the gradient runs along; the switch in ModifyMesh handles only the two
        /// enum values.
        /// </summary>
        [SerializeField] public Type GradientType = Type.Vertical;
        [SerializeField] private Color32 StartColor = Color.white;
        [SerializeField] private Color32 EndColor = Color.black;
        /// <summary>
        /// Subtracted from the blend factor, so positive values push the gradient toward
        /// StartColor's side and negative values toward EndColor's side.
        /// </summary>
        [SerializeField, Range(-1.5f, 1.5f)] public float Offset = 0f;
        #endregion

        #region BaseMeshEffect implementation
        public override void ModifyMesh(VertexHelper helper)
        {
            // An empty mesh returns here, which also keeps the later reads of vertices[0] from
            // running on an empty list.
            if (!IsActive() || helper.currentVertCount == 0)
                return;

        // The triangle stream repeats shared corners, but it holds the same positions as the
        // helper's vertices, so its extents match theirs.
        List<UIVertex> vertices = new List<UIVertex>();
        helper.GetUIVertexStream(vertices);

        int count = vertices.Count;

            switch (GradientType)
            {
                case Type.Vertical:
                    {
                    // Both bounds start at vertex 0, so the scan below can skip index 0. The
                    // else-if is enough because a value cannot be above topY and below bottomY at
                    // once.
                    float bottomY = vertices[0].position.y;
                    float topY = vertices[0].position.y;
                    float y = 0;

                    for (int i = count - 1; i >= 1; --i)
                    {
                        y = vertices[i].position.y;
                        if (y > topY)
                        {
                            topY = y;
                        }
                        else if (y < bottomY)
                        {
                            bottomY = y;
                        }
                    }


                    // Stored as a reciprocal so the loop multiplies instead of divides.
                    float uiElementHeight = 1f / (topY - bottomY);
                    UIVertex uiVertex = new UIVertex();
                    for (int i = 0; i < helper.currentVertCount; i++)
                        {
                            // The loop indexes the helper's own vertices rather than the copied
                            // stream, so colours are written back with SetUIVertex.
                            helper.PopulateUIVertex(ref uiVertex, i);

                        // EndColor comes first, so t = 0 at the bottom gives EndColor and t = 1 at
                        // the top gives StartColor. Example: bottomY 0, topY 100, vertex y 25,
                        // Offset 0 gives t = 0.25. With Offset 0.25, t = 0 and that vertex takes
                        // EndColor; Lerp clamps t into [0, 1].
                        uiVertex.color = Color32.Lerp(EndColor, StartColor,
                            ((uiVertex.position.y - bottomY) * uiElementHeight) - Offset);
                            helper.SetUIVertex(uiVertex, i);
                        }
                    }
                    break;

                case Type.Horizontal:
                    {
                    // The same extent scan and blend as the vertical case, done on x, so EndColor
                    // sits at the left edge and StartColor at the right.
                    float bottomX = vertices[0].position.x;
                    float topX = vertices[0].position.x;
                    float x = 0;

                    for (int i = count - 1; i >= 1; --i)
                    {
                        x = vertices[i].position.x;
                        if (x > topX)
                        {
                            topX = x;
                        }
                        else if (x < bottomX)
                        {
                            bottomX = x;
                        }
                    }

                    float uiElementWidth = 1f / (topX - bottomX);

                    UIVertex uiVertex = new UIVertex();

                    for (int i = 0; i < helper.currentVertCount; i++)
                        {
                            helper.PopulateUIVertex(ref uiVertex, i);

                        uiVertex.color = Color32.Lerp(EndColor, StartColor,
                            ((uiVertex.position.x - bottomX) * uiElementWidth) - Offset);
                            helper.SetUIVertex(uiVertex, i);
                        }
                    }
                    break;
            }
        }
        #endregion

        #region Enumerations
        public enum Type
        {
            Vertical,
            Horizontal
        }
        #endregion
    }
