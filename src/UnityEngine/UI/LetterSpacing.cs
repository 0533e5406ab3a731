/*
 * Text mesh effect that spreads the glyphs of each line apart by a spacing given as hundredths of
 * the font size. It reads the mesh's vertex stream, moves every glyph's six vertices sideways by
 * an offset that grows with the glyph's index in its line, and rebuilds the mesh as triangles. The
 * line shift depends on the Text alignment, so left-aligned lines grow rightward, centred lines
 * spread both ways and right-aligned lines grow leftward.
 */
using System.Collections.Generic;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Effects/Letter Spacing", 14)]
    public class LetterSpacing : BaseMeshEffect
    {
        [SerializeField] private float m_spacing;

        protected LetterSpacing() { }

        public float spacing
        {
            get { return m_spacing; }
            set {
                // Marks the vertices dirty only when the value really changes, so the mesh is not
                // rebuilt for nothing.
                if (m_spacing == value)
                    return;
                m_spacing = value;
                if (graphic != null)
                    graphic.SetVerticesDirty();
            }
        }

        public override void ModifyMesh(VertexHelper vh)
        {
        }

        public override void ModifyMesh(Mesh mesh)
        {
            if (!this.IsActive())
                return;

            List<UIVertex> verts = new List<UIVertex>();

            // The vertex stream lists six vertices per glyph (two triangles), which is the layout
            // ModifyVertices assumes.
            using (VertexHelper vh = new VertexHelper(mesh))
                vh.GetUIVertexStream(verts);

            this.ModifyVertices(verts);

            using (VertexHelper vh = new VertexHelper())
            {
                vh.AddUIVertexTriangleStream(verts);
                vh.FillMesh(mesh);
            }
        }

        public void ModifyVertices(List<UIVertex> verts)
        {
            if (!IsActive())
                return;

            Text text = GetComponent<Text>();
            if (text == null)
            {
                Debug.LogWarning("LetterSpacing: Missing Text component");
                return;
            }

            string[] lines = text.text.Split('\n');
            Vector3 pos;
            // Spacing is a percentage of the font size: spacing 10 at size 20 moves each glyph 2
            // units.
            float letterOffset = spacing * text.fontSize / 100;
            float alignmentFactor = 0;
            int glyphIdx = 0;

            switch (text.alignment)
            {
                case TextAnchor.LowerLeft:
                case TextAnchor.MiddleLeft:
                case TextAnchor.UpperLeft:
                    alignmentFactor = 0f;
                    break;
                case TextAnchor.LowerCenter:
                case TextAnchor.MiddleCenter:
                case TextAnchor.UpperCenter:
                    alignmentFactor = 0.5f;
                    break;
                case TextAnchor.LowerRight:
                case TextAnchor.MiddleRight:
                case TextAnchor.UpperRight:
                    alignmentFactor = 1f;
                    break;
            }

            for (int li = 0; li < lines.Length; li++)
            {
                string line = lines[li];
                // Shifts the line back by the alignment share of its added width. A centred
                // three-letter line with letterOffset 2 shifts by 2, so its glyphs move by -2, 0
                // and 2.
                float lineOffset = (line.Length - 1) * letterOffset * alignmentFactor;

                for (int ci = 0; ci < line.Length; ci++)
                {
                    int vi1 = glyphIdx * 6 + 0;
                    int vi2 = glyphIdx * 6 + 1;
                    int vi3 = glyphIdx * 6 + 2;
                    int vi4 = glyphIdx * 6 + 3;
                    int vi5 = glyphIdx * 6 + 4;
                    int vi6 = glyphIdx * 6 + 5;

                    // Stops once the text has more characters than the mesh has glyphs.
                    if (vi6 > verts.Count - 1)
                    {
                        return;
                    }

                    var v1 = verts[vi1];
                    var v2 = verts[vi2];
                    var v3 = verts[vi3];
                    var v4 = verts[vi4];
                    var v5 = verts[vi5];
                    var v6 = verts[vi6];

                    pos = Vector3.right * (letterOffset * ci - lineOffset);
                    v1.position += pos;
                    v2.position += pos;
                    v3.position += pos;
                    v4.position += pos;
                    v5.position += pos;
                    v6.position += pos;

                    verts[vi1] = v1;
                    verts[vi2] = v2;
                    verts[vi3] = v3;
                    verts[vi4] = v4;
                    verts[vi5] = v5;
                    verts[vi6] = v6;

                    glyphIdx++;
                }
                // Skips the six vertices of the newline glyph between lines.
                glyphIdx++;
            }
        }
    }
}
