// Stand-in for the Unity engine's Mesh, MeshFilter and CombineInstance.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    // Keeps vertices and their bounds; no triangles or normals are kept, as nothing is drawn or lit.
    public class Mesh : Object
    {
        internal Vector3[] verts = new Vector3[0];

        public Bounds bounds { get; set; }

        // Reads and writes copy the array, as Unity does.
        public Vector3[] vertices
        {
            get => (Vector3[])verts.Clone();
            set => verts = value == null ? new Vector3[0] : (Vector3[])value.Clone();
        }

        internal Mesh Instance() => new Mesh { name = name + " Instance", verts = vertices, bounds = bounds };

        public void RecalculateBounds()
        {
            if (verts.Length == 0) { bounds = new Bounds(); return; }
            Bounds b = new Bounds(verts[0], Vector3.zero);
            for (int i = 1; i < verts.Length; i++) b.Encapsulate(verts[i]);
            bounds = b;
        }

        public void RecalculateNormals() { }

        // Replaces this mesh with the given meshes' vertices, each moved by its matrix, one after another.
        public void CombineMeshes(CombineInstance[] combine)
        {
            List<Vector3> v = new List<Vector3>();
            foreach (CombineInstance ci in combine)
                if (ci.mesh != null)
                    foreach (Vector3 p in ci.mesh.verts) v.Add(ci.transform.MultiplyPoint3x4(p));
            verts = v.ToArray();
            RecalculateBounds();
        }
    }

    public class MeshFilter : Component
    {
        Mesh ownMesh;

        public Mesh sharedMesh { get; set; }

        // The first read copies the shared mesh into one owned by this filter (a new empty mesh
        // when there is none) and uses that from then on.
        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null) sharedMesh = ownMesh = new Mesh();
                else if (!ReferenceEquals(ownMesh, sharedMesh)) sharedMesh = ownMesh = sharedMesh.Instance();
                return ownMesh;
            }
            set { sharedMesh = value; ownMesh = value; }
        }

        internal override void ResetForCopy(GameObject owner) { base.ResetForCopy(owner); ownMesh = null; }
    }
}
