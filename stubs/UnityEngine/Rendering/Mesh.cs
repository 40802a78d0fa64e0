// Stand-in for UnityEngine.Mesh: vertex data and sub-mesh triangles kept as set; bounds from the vertices.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] m_vertices = new Vector3[0];
        List<int[]> m_submeshes = new List<int[]> { new int[0] };

        public Mesh() { }

        public bool isReadable { get { return true; } }
        public int vertexCount { get { return m_vertices.Length; } }
        public Vector3[] vertices { get { return (Vector3[])m_vertices.Clone(); } set { m_vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); RecalculateBounds(); } }
        /// <summary>
        /// Unlike vertices, these arrays are stored and handed back as the same objects, so editing
        /// a returned array edits the mesh. Unity's getters return copies.
        /// </summary>
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public Vector2[] uv3 { get; set; } = new Vector2[0];
        public Vector2[] uv4 { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public Color32[] colors32
        {
            get { return System.Array.ConvertAll(colors, c => (Color32)c); }
            set { colors = value == null ? new Color[0] : System.Array.ConvertAll(value, c => (Color)c); }
        }
        public Bounds bounds { get; set; }
        public int[] triangles { get { return GetTriangles(0); } set { subMeshCount = 1; SetTriangles(value, 0); } }

        public int subMeshCount
        {
            get { return m_submeshes.Count; }
            set
            {
                while (m_submeshes.Count < value) m_submeshes.Add(new int[0]);
                if (value < m_submeshes.Count) m_submeshes.RemoveRange(value, m_submeshes.Count - value);
            }
        }

        public int[] GetTriangles(int submesh) { return (int[])m_submeshes[submesh].Clone(); }
        public void SetTriangles(int[] triangles, int submesh)
        {
            if (submesh >= m_submeshes.Count) throw new IndexOutOfRangeException("Failed setting triangles. Submesh index is out of bounds.");
            m_submeshes[submesh] = (int[])triangles.Clone();
        }

        public void RecalculateBounds()
        {
            if (m_vertices.Length == 0) { bounds = new Bounds(); return; }
            var b = new Bounds(m_vertices[0], Vector3.zero);
            foreach (var v in m_vertices) b.Encapsulate(v);
            bounds = b;
        }

        /// <summary>
        /// The markNoLongerReadable argument is ignored, so isReadable stays true. In Unity,
        /// passing true makes the mesh data unreadable afterwards.
        /// </summary>
        public void UploadMeshData(bool markNoLongerReadable) { }
        public void MarkDynamic() { }

        internal Mesh Copy()
        {
            var m = new Mesh { name = name + " Instance", m_vertices = (Vector3[])m_vertices.Clone(), normals = normals, tangents = tangents, uv = uv, uv2 = uv2, uv3 = uv3, uv4 = uv4, colors = colors, bounds = bounds };
            m.m_submeshes = m_submeshes.ConvertAll(t => (int[])t.Clone());
            return m;
        }
    }
}
