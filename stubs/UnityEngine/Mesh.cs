// Stand-in for UnityEngine's Mesh, MeshFilter and MeshCollider: vertices, normals and triangles per sub-mesh.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] meshVertices = new Vector3[0];
        Vector3[] meshNormals = new Vector3[0];
        List<int[]> subMeshes = new List<int[]> { new int[0] };

        public Vector3[] vertices
        {
            get { return (Vector3[])meshVertices.Clone(); }
            set { meshVertices = (Vector3[])value.Clone(); }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])meshNormals.Clone(); }
            set { meshNormals = (Vector3[])value.Clone(); }
        }

        public int subMeshCount
        {
            get { return subMeshes.Count; }
            set
            {
                while (subMeshes.Count < value)
                {
                    subMeshes.Add(new int[0]);
                }
                subMeshes.RemoveRange(value, subMeshes.Count - value);
            }
        }

        public int[] GetTriangles(int submesh)
        {
            return (int[])subMeshes[submesh].Clone();
        }

        public void SetTriangles(int[] triangles, int submesh)
        {
            // No check that the indices are in range of the vertices, unlike Unity, which logs an
            // error and leaves the triangles unchanged when an index points past the vertex array.
            subMeshes[submesh] = (int[])triangles.Clone();
        }

        internal Mesh Copy()
        {
            Mesh m = (Mesh)MemberwiseClone();
            m.subMeshes = new List<int[]>(subMeshes);
            m.name = name + " Instance";
            return m;
        }
    }

    public sealed class MeshFilter : Component
    {
        [EngineState] Mesh own;

        public Mesh sharedMesh { get; set; }

        // As Unity's: the first read gives this object its own copy of the shared mesh (or a new empty one).
        public Mesh mesh
        {
            get
            {
                if (own == null)
                {
                    own = sharedMesh == null ? new Mesh() : sharedMesh.Copy();
                    sharedMesh = own;
                }
                return own;
            }
            set
            {
                own = value;
                sharedMesh = value;
            }
        }
    }

    /// <summary>
    /// Has no members here, unlike Unity's Collider, which has enabled, isTrigger and bounds among
    /// others.
    /// </summary>
    public class Collider : Component
    {
    }

    public sealed class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
    }
}
