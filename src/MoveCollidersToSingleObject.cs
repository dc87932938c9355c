/*
 * Editor tool: ticking start copies the sphere collider of every object tagged "ToBeBaked" onto
 * this object, as new SphereColliders using the given physics material.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MoveCollidersToSingleObject : MonoBehaviour
{
    public PhysicMaterial mat;
    public bool start;

    private void Update()
    {
        if (start)
        {
            // The flag is reset first so each tick runs the copy only once.
            start = false;
            GameObject[] cubes = GameObject.FindGameObjectsWithTag("ToBeBaked");
            foreach (GameObject g in cubes)
            {
                SphereCollider col = gameObject.AddComponent<SphereCollider>();

                SphereCollider tempCol = g.GetComponent<SphereCollider>();
                // Only local position and x scale carry over, so source rotation and non-uniform
                // scale are not reflected; each tagged object needs a SphereCollider.
                col.center = tempCol.center + g.transform.localPosition;
                col.radius = tempCol.radius * g.transform.localScale.x;
                col.sharedMaterial = mat;
            }


        }

    }
}
