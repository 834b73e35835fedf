// Stand-in for UnityEngine.Mesh: vertex and triangle arrays, plain state.
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];

        public int[] triangles { get; set; } = new int[0];

        public int vertexCount => vertices.Length;

        public Bounds bounds { get; set; }
    }
}
