// Stand-in for UnityEngine.Graphics, GL and Gizmos: immediate drawing, which draws nothing here (Blit copies pixels).
namespace UnityEngine
{
    public class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            if (dest == null) return;
            var src = source as RenderTexture;
            for (int y = 0; y < dest.height; y++)
                for (int x = 0; x < dest.width; x++)
                    dest.Write(x, y, src == null ? Color.black : src.Read(x * src.width / Mathf.Max(dest.width, 1), y * src.height / Mathf.Max(dest.height, 1)));
        }
    }

    public sealed class GL
    {
        public const int LINES = 1;
        public static Matrix4x4 modelview { get; set; } = Matrix4x4.identity;
        public static void InvalidateState() { }
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadProjectionMatrix(Matrix4x4 mat) { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void Vertex(Vector3 v) { }
    }

    public class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
    }
}
