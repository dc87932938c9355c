/*
 * Keeps an arrow resting 1 unit above the ground beneath it while raycasting is on, and registers
 * its transform with ObjectiveManager on start.
 */
using UnityEngine;

public class NextGateArrow : MonoBehaviour
{
    private bool shouldRayCast;
    private Transform trans;

    public LayerMask mask;

    private void Start()
    {
        trans = transform;
        Objectives.ObjectiveManager.nextGateArrow = trans;
    }

    private void LateUpdate()
    {
        if (shouldRayCast)
        {
            // Starting 1000 units up with a 2000 range finds surfaces on the mask down to 1000
            // units below the arrow. LateUpdate runs after the frame's other movement.
            Ray ray = new Ray(trans.position + (Vector3.up*1000), Vector3.down);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit, 2000, mask))
            {
                transform.position = hit.point + (Vector3.up*1f);
            }
        }
    }

    public void StartRayCast()
    {
        shouldRayCast = true;
    }

    public void StopRayCast()
    {
        shouldRayCast = false;
    }
}
