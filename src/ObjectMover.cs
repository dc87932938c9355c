/*
 * Editor tool that drops this object onto whatever lies below it, then removes itself. It disables
 * its own collider and casts down from 1000 units above. If a cast hits this object's own
 * collider, it casts again from just below that point, up to three casts in total. If the first
 * cast misses, or the third cast misses, the object is not moved and the component stays.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ObjectMover : MonoBehaviour
{
    private void Start()
    {
        // The collider is disabled first so the downward casts normally pass through this object;
        // the self-hit branches cover the case where a cast still strikes it.
        if (gameObject.collider)
        {
            gameObject.collider.enabled = false;
        }
        RaycastHit hit;

        if (Physics.Raycast(transform.position + Vector3.up*1000, Vector3.down, out hit))
        {
            if (hit.collider.gameObject == gameObject && hit.collider.tag.Equals(gameObject.tag))
            {
                // Starting 0.01 below the previous hit keeps the next cast from striking the same
                // surface again.
                if (Physics.Raycast(hit.point + Vector3.down * 0.01f, Vector3.down, out hit))
                {
                    if (hit.collider.gameObject == gameObject && hit.collider.tag.Equals(gameObject.tag))
                    {
                        if (Physics.Raycast(hit.point + Vector3.down * 0.01f, Vector3.down, out hit))
                        {
                            transform.position = hit.point;
                            if (gameObject.collider)
                            {
                                gameObject.collider.enabled = false;
                            }
                            DestroyImmediate(this);
                        }
                    }
                    else
                    {
                        transform.position = hit.point;
                        if (gameObject.collider)
                        {
                            gameObject.collider.enabled = false;
                        }
                        DestroyImmediate(this);
                    }

                }
                else
                {
                    transform.position = hit.point;
                    if (gameObject.collider)
                    {
                        gameObject.collider.enabled = false;
                    }
                    DestroyImmediate(this);
                }
            }
            else
            {
                transform.position = hit.point;
                if (gameObject.collider)
                {
                    gameObject.collider.enabled = false;
                }
                DestroyImmediate(this);
            }

        }
    }

}
