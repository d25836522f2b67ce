/*
 * UI mesh effect that draws an outline from eight offset copies of the graphic's vertices, placed
 * diagonally and straight in each direction. ModifyMesh pulls the triangle stream and
 * ModifyVertices adds the copies. The stream is then written back. Setting the color or alpha use,
 * or changing the distance, marks the graphic's vertices dirty so its mesh is rebuilt.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Effects/Nicer Outline")]
    public class NicerOutline : BaseMeshEffect
    {
        [SerializeField]
        private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

        [SerializeField]
        private Vector2 m_EffectDistance = new Vector2(1f, -1f);

        [SerializeField]
        private bool m_UseGraphicAlpha = true;

        /// <summary>
        /// Color for the effect
        /// </summary>
        public Color effectColor
        {
            get { return m_EffectColor; }
            set
            {
                m_EffectColor = value;
                if (graphic != null)
                    graphic.SetVerticesDirty();
            }
        }

        /// <summary>
        /// How far is the shadow from the graphic.
        /// </summary>
        public Vector2 effectDistance
        {
            get { return m_EffectDistance; }
            set
            {
                // Each axis is clamped to -600..600, so (700, -2) becomes (600, -2).
                if (value.x > 600)
                    value.x = 600;
                if (value.x < -600)
                    value.x = -600;
                if (value.y > 600)
                    value.y = 600;
                if (value.y < -600)
                    value.y = -600;

                // An unchanged value returns before marking the vertices dirty, so no rebuild
                // happens.
                if (m_EffectDistance == value)
                    return;

                m_EffectDistance = value;

                if (graphic != null)
                    graphic.SetVerticesDirty();
            }
        }

        /// <summary>
        /// Should the shadow inherit the alpha from the graphic?
        /// </summary>
        public bool useGraphicAlpha
        {
            get { return m_UseGraphicAlpha; }
            set
            {
                m_UseGraphicAlpha = value;
                if (graphic != null)
                    graphic.SetVerticesDirty();
            }
        }

        protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            // Reserving twice the current count leaves room for the appends this call makes.
            var neededCapacity = verts.Count * 2;
            if (verts.Capacity < neededCapacity)
                verts.Capacity = neededCapacity;

            for (int i = start; i < end; ++i)
            {
                var vt = verts[i];
                // The untouched vertex is appended and the one at i becomes the shadow. This puts
                // the original later in the stream, so it is drawn over the shadow.
                verts.Add(vt);

                Vector3 v = vt.position;
                v.x += x;
                v.y += y;
                vt.position = v;
                var newColor = color;
                if (m_UseGraphicAlpha)
                {
                    // Scales the effect alpha by the source vertex alpha, which is still
                    // unmodified at index i. An effect alpha of 128 over a vertex alpha of 128
                    // gives 64.
                    newColor.a = (byte)((newColor.a * verts[i].color.a) / 255);
                }
                vt.color = newColor;
                verts[i] = vt;
            }
        }

        public override void ModifyMesh(VertexHelper vertexHelper)
        {
            if (!IsActive())
                return;
            
            var output = new List<UIVertex>();
            vertexHelper.GetUIVertexStream (output);

            ModifyVertices(output);

            // The mesh is rebuilt from the stream, which now holds nine times the original
            // vertices: eight shadows, then the originals.
            vertexHelper.Clear();
            vertexHelper.AddUIVertexTriangleStream(output);
        }

        public void ModifyVertices(List<UIVertex> verts) {
            if (!IsActive())
                return;
            
            var text = GetComponent<Text>();
            float adjust = 1.0f;
            if(text && text.resizeTextForBestFit) {
                // Best-fit text shrinks the offset in proportion to the size actually used. A used
                // size of 20 with a max size of 41 gives 20/40 = 0.5.
                adjust = (float)text.cachedTextGenerator.fontSizeUsedForBestFit/(text.resizeTextMaxSize - 1);
            }

            float x = effectDistance.x * adjust;
            float y = effectDistance.y * adjust;

            var start = 0;
            var end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, x, y);

            // Each pass works only on the vertices the previous pass appended, which are the
            // originals. The shadows pile up in front of them.
            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, x, -y);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, -x, y);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, -x, -y);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, x, 0);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, -x, 0);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, 0, y);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, 0, -y);
        }
    }
}
