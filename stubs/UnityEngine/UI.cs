// Stand-in for Unity's UI (UnityEngine.UI: Graphic, Text, Image, Toggle, BaseMeshEffect,
// VertexHelper, UIVertex) and event system (UnityEngine.EventSystems). A Graphic's mesh is rebuilt at
// the end of a frame after SetVerticesDirty, as Unity's canvas does: OnPopulateMesh, then ModifyMesh of
// every BaseMeshEffect on its object; the vertices are kept, nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
        public Vector2 uv0;
    }

    public class VertexHelper
    {
        private readonly List<UIVertex> vertices = new List<UIVertex>();
        private readonly List<int> indices = new List<int>();

        public int currentVertCount { get { return vertices.Count; } }

        internal List<UIVertex> Vertices { get { return vertices.ToList(); } }

        public void Clear()
        {
            vertices.Clear();
            indices.Clear();
        }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
        {
            vertices.Add(new UIVertex { position = position, color = color, uv0 = uv0 });
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            indices.Add(idx0);
            indices.Add(idx1);
            indices.Add(idx2);
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = vertices[i]; }

        public void SetUIVertex(UIVertex vertex, int i) { vertices[i] = vertex; }

        /// <summary>
        /// The mesh as a triangle list: one vertex per triangle corner.
        /// </summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(indices.Select(i => vertices[i]));
        }

        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            int start = vertices.Count;
            vertices.AddRange(verts);
            for (int i = 0; i + 2 < verts.Count; i += 3)
            {
                AddTriangle(start + i, start + i + 1, start + i + 2);
            }
        }
    }

    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        /// <summary>
        /// The vertices of the last rebuild, effects applied.
        /// </summary>
        public List<UIVertex> mesh { get; private set; }

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public virtual void SetVerticesDirty() { Host.dirtyGraphics.Add(this); }

        public virtual void SetMaterialDirty() { Host.dirtyGraphics.Add(this); }

        protected virtual void OnEnable()
        {
            SetVerticesDirty();
        }

        /// <summary>
        /// By default a quad over the rect in this graphic's colour.
        /// </summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = rectTransform.rect;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), color, new Vector2(0, 0));
            vh.AddVert(new Vector3(r.xMin, r.yMax), color, new Vector2(0, 1));
            vh.AddVert(new Vector3(r.xMax, r.yMax), color, new Vector2(1, 1));
            vh.AddVert(new Vector3(r.xMax, r.yMin), color, new Vector2(1, 0));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        public void Rebuild()
        {
            VertexHelper vh = new VertexHelper();
            OnPopulateMesh(vh);
            foreach (BaseMeshEffect effect in GetComponents<BaseMeshEffect>())
            {
                effect.ModifyMesh(vh);
            }

            mesh = vh.Vertices;
        }
    }

    public class TextGenerator
    {
        public int fontSizeUsedForBestFit;
    }

    public class Text : Graphic
    {
        [SerializeField]
        private string m_Text = "";

        public int fontSize = 14;
        public bool resizeTextForBestFit;
        public int resizeTextMaxSize = 40;

        public string text
        {
            get { return m_Text; }
            set
            {
                m_Text = value;
                SetVerticesDirty();
            }
        }

        /// <summary>
        /// With no font to lay out, the text fits at its own size up to the best-fit maximum.
        /// </summary>
        public TextGenerator cachedTextGenerator
        {
            get { return new TextGenerator { fontSizeUsedForBestFit = Math.Min(fontSize, resizeTextMaxSize) }; }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Toggle : MonoBehaviour
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField]
        private bool m_IsOn = true;

        public ToggleEvent onValueChanged = new ToggleEvent();

        /// <summary>
        /// onValueChanged fires when the value changes.
        /// </summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn != value)
                {
                    m_IsOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public abstract class BaseMeshEffect : MonoBehaviour
    {
        public Graphic graphic { get { return GetComponent<Graphic>(); } }

        public bool IsActive() { return enabled && gameObject.activeInHierarchy; }

        public abstract void ModifyMesh(VertexHelper vh);

        protected virtual void OnEnable()
        {
            if (graphic)
            {
                graphic.SetVerticesDirty();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;

        public int pixelDragThreshold = 10;

        private void OnEnable()
        {
            current = this;
        }

        /// <summary>
        /// Whether the finger is down over an active graphic that takes raycasts.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            Vector3[] corners = new Vector3[4];
            return Input.touches.Where(t => t.fingerId == pointerId).Any(t => FindObjectsOfType<UI.Graphic>().Any(g =>
            {
                g.rectTransform.GetWorldCorners(corners);
                return g.raycastTarget && new Rect(corners[0], corners[2] - corners[0]).Contains(t.position);
            }));
        }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public int pointerId;
        public Vector2 position;
        public bool useDragThreshold = true;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }
}
