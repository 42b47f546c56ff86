// Stand-in for UnityEngine.Camera: an orthographic camera looking down +z; maps screen pixels and world points. Draws nothing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float mAspect = -1f;

        public float orthographicSize { get; set; } = 5f;
        public RenderTexture targetTexture { get; set; }
        public int pixelHeight => Screen.height;

        // Screen width over height unless set.
        public float aspect
        {
            get => mAspect > 0f ? mAspect : (float)Screen.width / Screen.height;
            set => mAspect = value;
        }

        // The enabled camera tagged MainCamera, else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Object o in Engine.LiveObjects(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (!c.enabled) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        // World units per screen pixel: the view is 2*orthographicSize high.
        float UnitsPerPixel => 2f * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float k = UnitsPerPixel;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * k, c.y + (position.y - Screen.height / 2f) * k, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float k = UnitsPerPixel;
            return new Vector3((position.x - c.x) / k + Screen.width / 2f, (position.y - c.y) / k + Screen.height / 2f, position.z - c.z);
        }

        // Nothing is drawn: a target texture keeps its pixels.
        public void Render() { }
    }
}
