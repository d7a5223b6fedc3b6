// Stand-in for Unity's rendering parts (Camera, LineRenderer, SpriteRenderer, Sprite, Material, Shader,
// Texture, GL), BoxCollider2D and the particle emitter: they keep their values and draw nothing.

namespace UnityEngine
{
    /// <summary>An orthographic camera one world unit high from its centre to the top of the screen.</summary>
    public class Camera : Behaviour
    {
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = Screen.height / 2f;
            return transform.position + new Vector3((p.x - Screen.width / 2f) / unit, (p.y - Screen.height / 2f) / unit, 0);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float unit = Screen.height / 2f;
            Vector3 d = p - transform.position;
            return new Vector3(d.x * unit + Screen.width / 2f, d.y * unit + Screen.height / 2f, 0);
        }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }
    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }
    public class Material : Object
    {
        public int renderQueue;
        public bool SetPass(int pass) { return true; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class LineRenderer : Behaviour
    {
        Vector3[] points = new Vector3[0];
        public Material material;
        public Material sharedMaterial { get { return material; } }
        public bool useWorldSpace = true;
        public Color startColor, endColor;
        public float startWidth, endWidth;
        public int positionCount { get { return points.Length; } set { System.Array.Resize(ref points, value); } }
        public void SetVertexCount(int count) { positionCount = count; }
        public void SetPosition(int index, Vector3 p) { points[index] = p; }
        public Vector3 GetPosition(int index) { return points[index]; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    }

    public static class GL
    {
        public const int LINES = 1;
        public static void LoadOrtho() { }
        public static void Begin(int mode) { }
        public static void Vertex(Vector3 v) { }
        public static void End() { }
    }

    public class BoxCollider2D : Behaviour { }

    public class EllipsoidParticleEmitter : Component { public Vector3 localVelocity; }
}
