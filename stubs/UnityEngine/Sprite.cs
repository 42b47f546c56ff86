// Stand-in for UnityEngine.Sprite: a rectangle of a texture with a pivot (100 pixels a world unit).
namespace UnityEngine
{
    public class Sprite : Object
    {
        // Blank placeholder (missing art): a 100x100 texture, one world unit square.
        public Sprite() : this(new Texture2D(), new Rect(0f, 0f, 100f, 100f), new Vector2(0.5f, 0.5f), 100f) { }

        Sprite(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            this.texture = texture;
            this.rect = rect;
            this.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            this.pixelsPerUnit = pixelsPerUnit;
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            texture == null ? null : new Sprite(texture, rect, pivot, pixelsPerUnit) { name = texture.name };

        public Texture2D texture { get; }
        public Rect rect { get; }
        /// <summary>
        /// Always the same as rect here, and it never throws; Unity throws for a tightly packed
        /// sprite.
        /// </summary>
        public Rect textureRect => rect;
        public Vector2 pivot { get; }
        public float pixelsPerUnit { get; }
        public Bounds bounds =>
            new Bounds(new Vector3((rect.width / 2f - pivot.x) / pixelsPerUnit, (rect.height / 2f - pivot.y) / pixelsPerUnit, 0f),
                new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f));
    }
}
