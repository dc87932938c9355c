/*
 * Editor tool that strips this object's MeshRenderer and MeshFilter on start, then removes itself.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ObjectMeshRendererDeleter : MonoBehaviour
{
    private void Start()
    {
        DestroyImmediate(gameObject.GetComponent<MeshRenderer>());
        DestroyImmediate(gameObject.GetComponent<MeshFilter>());
        DestroyImmediate(this);
    }
}
