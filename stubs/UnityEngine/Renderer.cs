// Stand-in for the Unity engine's Renderer, MeshRenderer and LineRenderer.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material ownMaterial;

        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }

        // The first read copies the shared material into one owned by this renderer and uses that
        // from then on; a material assigned here counts as owned.
        public Material material
        {
            get
            {
                if (sharedMaterial == null) return null;
                if (!ReferenceEquals(ownMaterial, sharedMaterial))
                {
                    ownMaterial = sharedMaterial.CopyForRenderer();
                    sharedMaterial = ownMaterial;
                }
                return ownMaterial;
            }
            set { sharedMaterial = value; ownMaterial = value; }
        }

        // A copy made by Instantiate shares the material until it reads its own.
        internal override void ResetForCopy(GameObject owner) { base.ResetForCopy(owner); ownMaterial = null; }

        // World-space box around the vertices of this object's mesh, or an empty box at the
        // transform's position when there is no mesh.
        public Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                Mesh mesh = filter != null ? filter.sharedMesh : null;
                Vector3[] verts = mesh != null ? mesh.verts : null;
                if (verts == null || verts.Length == 0) return new Bounds(transform.position, Vector3.zero);
                Matrix4x4 m = transform.localToWorldMatrix;
                Bounds b = new Bounds(m.MultiplyPoint3x4(verts[0]), Vector3.zero);
                for (int i = 1; i < verts.Length; i++) b.Encapsulate(m.MultiplyPoint3x4(verts[i]));
                return b;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= positions.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
            positions[index] = position;
        }
    }
}
