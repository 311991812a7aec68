// Stand-in for Unity's UnityEngine.UI graphics: Graphic, MaskableGraphic, Image, RawImage, Text (state only,
// with a plain size estimate for text), the mesh effects (BaseMeshEffect, Shadow, Outline) and VertexHelper.
// Nothing is drawn; Graphic.BuildVertices() is a stand-in addition that makes the graphic's vertices and runs
// the mesh effects on them, so that what an effect does can be looked at.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public virtual bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => (RectTransform)transform;
        public virtual void SetNativeSize() { }

        // The graphic's own vertices: one quad over its rectangle (4 vertices, 2 triangles).
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            var r = rectTransform.rect;
            vh.AddQuad(new Vector2(r.xMin, r.yMin), new Vector2(r.xMax, r.yMax), color, new Rect(0, 0, 1, 1));
        }

        /// Stand-in addition (Unity builds these for the renderer): makes the graphic's vertices, runs every
        /// BaseMeshEffect on this object (each checks IsActive itself) and returns the resulting triangle stream,
        /// three UIVertex per triangle.
        public List<UIVertex> BuildVertices()
        {
            using var vh = new VertexHelper();
            OnPopulateMesh(vh);
            foreach (var effect in GetComponents<BaseMeshEffect>()) effect.ModifyMesh(vh);
            var stream = new List<UIVertex>();
            vh.GetUIVertexStream(stream);
            return stream;
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
        public enum FillMethod { Horizontal = 0, Vertical = 1, Radial90 = 2, Radial180 = 3, Radial360 = 4 }

        float fill = 1f;
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get => overrideSpriteField != null ? overrideSpriteField : sprite; set => overrideSpriteField = value; }
        Sprite overrideSpriteField;
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
        public bool preserveAspect { get; set; }

        // The rectangle takes the size of the sprite shown.
        public override void SetNativeSize()
        {
            var s = overrideSprite;
            if (s == null) return;
            rectTransform.sizeDelta = new Vector2(s.rect.width, s.rect.height);
        }

        // A filled image shows the filled part of its quad (horizontal fills from the left and vertical fills
        // from the bottom are cut to fillAmount; radial fills keep the whole quad).
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            var r = rectTransform.rect;
            Vector2 min = new Vector2(r.xMin, r.yMin), max = new Vector2(r.xMax, r.yMax);
            if (type == Type.Filled)
            {
                if (fill <= 0f) return;
                if (fillMethod == FillMethod.Horizontal) max.x = r.xMin + r.width * fill;
                else if (fillMethod == FillMethod.Vertical) max.y = r.yMin + r.height * fill;
            }
            vh.AddQuad(min, max, color, new Rect(0, 0, 1, 1));
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
        public override void SetNativeSize()
        {
            if (texture != null) rectTransform.sizeDelta = new Vector2(texture.width * uvRect.width, texture.height * uvRect.height);
        }
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            var r = rectTransform.rect;
            vh.AddQuad(new Vector2(r.xMin, r.yMin), new Vector2(r.xMax, r.yMax), color, uvRect);
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool resizeTextForBestFit { get; set; }
        public HorizontalWrapMode horizontalOverflow { get; set; }
        public VerticalWrapMode verticalOverflow { get; set; }
        public float lineSpacing { get; set; } = 1f;
        public bool supportRichText { get; set; } = true;

        static readonly Regex Markup = new Regex("</?(b|i|color|size|material|quad)(=[^>]*)?>", RegexOptions.IgnoreCase);
        // What is shown: the text without its rich-text tags.
        string Shown => supportRichText ? Markup.Replace(m_Text, "") : m_Text;

        // Plain estimate: a character is half the font size wide (a wide CJK one the full size), a line is
        // fontSize * lineSpacing high.
        float Advance(char c) => c >= '\u2E80' ? fontSize : fontSize * 0.5f;
        public virtual float preferredWidth
        {
            get
            {
                float widest = 0f;
                foreach (var line in Shown.Split('\n'))
                {
                    float w = 0f;
                    foreach (var c in line) w += Advance(c);
                    widest = Math.Max(widest, w);
                }
                return widest;
            }
        }
        public virtual float preferredHeight => m_Text.Length == 0 ? 0f : Shown.Split('\n').Length * fontSize * lineSpacing;

        // One quad per visible character, laid out left to right from the rectangle's top-left corner; the
        // corners go top-left, top-right, bottom-right, bottom-left, as Unity's glyph quads do.
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            var r = rectTransform.rect;
            float x = r.xMin, top = r.yMax;
            foreach (var c in Shown)
            {
                if (c == '\n') { x = r.xMin; top -= fontSize * lineSpacing; continue; }
                float w = Advance(c);
                if (!char.IsWhiteSpace(c))
                {
                    int start = vh.currentVertCount;
                    vh.AddVert(new Vector3(x, top), color, new Vector2(0, 1));
                    vh.AddVert(new Vector3(x + w, top), color, new Vector2(1, 1));
                    vh.AddVert(new Vector3(x + w, top - fontSize), color, new Vector2(1, 0));
                    vh.AddVert(new Vector3(x, top - fontSize), color, new Vector2(0, 0));
                    vh.AddTriangle(start, start + 1, start + 2);
                    vh.AddTriangle(start + 2, start + 3, start);
                }
                x += w;
            }
        }
    }

    public class VertexHelper : IDisposable
    {
        readonly List<UIVertex> verts = new List<UIVertex>();
        readonly List<int> indices = new List<int>();

        public int currentVertCount => verts.Count;
        public int currentIndexCount => indices.Count;
        public void Clear() { verts.Clear(); indices.Clear(); }
        public void Dispose() => Clear();

        public void AddVert(UIVertex v) => verts.Add(v);
        public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
        {
            var v = UIVertex.simpleVert;
            v.position = position; v.color = color; v.uv0 = uv0;
            verts.Add(v);
        }
        public void AddTriangle(int idx0, int idx1, int idx2) { indices.Add(idx0); indices.Add(idx1); indices.Add(idx2); }
        public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = verts[i];
        public void SetUIVertex(UIVertex vertex, int i) => verts[i] = vertex;

        // The triangles as a stream: three vertices per triangle, in index order.
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (var i in indices) stream.Add(verts[i]);
        }
        public void AddUIVertexTriangleStream(List<UIVertex> stream)
        {
            int start = verts.Count;
            verts.AddRange(stream);
            for (int i = 0; i + 2 < stream.Count; i += 3) AddTriangle(start + i, start + i + 1, start + i + 2);
        }

        internal void AddQuad(Vector2 min, Vector2 max, Color color, Rect uv)
        {
            int start = verts.Count;
            AddVert(new Vector3(min.x, min.y), color, new Vector2(uv.xMin, uv.yMin));
            AddVert(new Vector3(min.x, max.y), color, new Vector2(uv.xMin, uv.yMax));
            AddVert(new Vector3(max.x, max.y), color, new Vector2(uv.xMax, uv.yMax));
            AddVert(new Vector3(max.x, min.y), color, new Vector2(uv.xMax, uv.yMin));
            AddTriangle(start, start + 1, start + 2);
            AddTriangle(start + 2, start + 3, start);
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public Graphic graphic => GetComponent<Graphic>();
        public abstract void ModifyMesh(VertexHelper vh);
    }

    // Draws a copy of the graphic's triangles, moved by effectDistance and in effectColor, behind them.
    public class Shadow : BaseMeshEffect
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);
        public bool useGraphicAlpha { get; set; } = true;

        protected void AddCopy(List<UIVertex> source, List<UIVertex> into, float dx, float dy)
        {
            foreach (var v in source)
            {
                var c = v;
                c.position = new Vector3(v.position.x + dx, v.position.y + dy, v.position.z);
                Color32 ec = effectColor;
                if (useGraphicAlpha) ec.a = (byte)(ec.a * v.color.a / 255);
                c.color = ec;
                into.Add(c);
            }
        }

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive()) return;
            var stream = new List<UIVertex>();
            vh.GetUIVertexStream(stream);
            var result = new List<UIVertex>();
            AddCopy(stream, result, effectDistance.x, effectDistance.y);
            result.AddRange(stream);
            vh.Clear();
            vh.AddUIVertexTriangleStream(result);
        }
    }

    // Four shadows, one toward each corner at effectDistance, behind the graphic.
    public class Outline : Shadow
    {
        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive()) return;
            var stream = new List<UIVertex>();
            vh.GetUIVertexStream(stream);
            var result = new List<UIVertex>();
            float x = effectDistance.x, y = effectDistance.y;
            AddCopy(stream, result, x, y);
            AddCopy(stream, result, x, -y);
            AddCopy(stream, result, -x, y);
            AddCopy(stream, result, -x, -y);
            result.AddRange(stream);
            vh.Clear();
            vh.AddUIVertexTriangleStream(result);
        }
    }
}
