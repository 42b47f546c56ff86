// Stand-in for UnityEngine.TextMesh: holds its text; its extent is estimated from the text (no glyphs here).
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; }

        // Each glyph half as wide as the line is high; line height = (fontSize, or 16 by default) / 10.
        internal Bounds localBounds
        {
            get
            {
                string[] lines = (text ?? "").Split('\n');
                int longest = 0;
                foreach (string l in lines) longest = System.Math.Max(longest, l.Length);
                float lineHeight = (fontSize > 0 ? fontSize : 16) / 10f;
                return new Bounds(Vector3.zero, new Vector3(longest * lineHeight * 0.5f, lines.Length * lineHeight, 0f));
            }
        }
    }
}
