// Stand-in for the Unity engine's Mesh, MeshFilter and CombineInstance.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    public class Mesh : Object
    {
        internal Vector3[] verts = new Vector3[0];
        Vector3[] norms = new Vector3[0];
        int[] tris = new int[0];

        public Bounds bounds { get; set; }

        // Reads and writes copy the arrays, as Unity does.
        public Vector3[] vertices { get => (Vector3[])verts.Clone(); set => verts = Copy(value); }
        public Vector3[] normals { get => (Vector3[])norms.Clone(); set => norms = Copy(value); }
        public int[] triangles
        {
            get => (int[])tris.Clone();
            set { tris = value == null ? new int[0] : (int[])value.Clone(); RecalculateBounds(); }
        }

        static Vector3[] Copy(Vector3[] a) => a == null ? new Vector3[0] : (Vector3[])a.Clone();

        internal Mesh Instance() => new Mesh { name = name + " Instance", verts = vertices, norms = normals, tris = triangles, bounds = bounds };

        public void RecalculateBounds()
        {
            if (verts.Length == 0) { bounds = new Bounds(); return; }
            Bounds b = new Bounds(verts[0], Vector3.zero);
            for (int i = 1; i < verts.Length; i++) b.Encapsulate(verts[i]);
            bounds = b;
        }

        // Each vertex gets the normalized sum of the area-weighted normals of its triangles.
        public void RecalculateNormals()
        {
            Vector3[] n = new Vector3[verts.Length];
            for (int i = 0; i + 2 < tris.Length; i += 3)
            {
                int a = tris[i], b = tris[i + 1], c = tris[i + 2];
                Vector3 face = Vector3.Cross(verts[b] - verts[a], verts[c] - verts[a]);
                n[a] += face; n[b] += face; n[c] += face;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            norms = n;
        }

        // Replaces this mesh with the given meshes, each moved by its matrix, one after another.
        public void CombineMeshes(CombineInstance[] combine)
        {
            List<Vector3> v = new List<Vector3>(), nl = new List<Vector3>();
            List<int> t = new List<int>();
            bool withNormals = true;
            foreach (CombineInstance ci in combine)
            {
                Mesh m = ci.mesh;
                if (m == null) continue;
                int offset = v.Count;
                foreach (Vector3 p in m.verts) v.Add(ci.transform.MultiplyPoint3x4(p));
                withNormals &= m.norms.Length == m.verts.Length;
                if (withNormals)
                {
                    Matrix4x4 inv = ci.transform.inverse;
                    foreach (Vector3 p in m.norms)
                        nl.Add(new Vector3(inv.m00 * p.x + inv.m10 * p.y + inv.m20 * p.z,
                            inv.m01 * p.x + inv.m11 * p.y + inv.m21 * p.z,
                            inv.m02 * p.x + inv.m12 * p.y + inv.m22 * p.z).normalized);
                }
                foreach (int i in m.tris) t.Add(i + offset);
            }
            verts = v.ToArray();
            norms = withNormals ? nl.ToArray() : new Vector3[0];
            tris = t.ToArray();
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
