/*
 * Scrolls the material's texture to follow the horizontal velocity of a rigidbody that entered the
 * trigger, while it moves faster than 1 unit per second.
 */
using UnityEngine;

public class Mud : MonoBehaviour
{
    Material material;
    bool startMovement = false;
    float offsetX;
    float offsetY;
    Vector3 direction;

    Rigidbody car;



    void Start()
    {
        // sharedMaterial is the asset shared by every renderer that uses it, so the scroll shows
        // on all of them.
        material = gameObject.GetComponent<Renderer>().sharedMaterial;
    }


    void Update()
    {
        if (startMovement)
        {
            if(car.velocity.magnitude > 1f)
            {
                direction = car.velocity;
                // Lerp from a to a+d by t equals a + d·t. At a velocity of 10 along x and a 0.02 s
                // frame, offsetX grows by 0.02.
                offsetX = Mathf.Lerp(offsetX, offsetX + direction.x, Time.deltaTime * .1f);
                offsetY = Mathf.Lerp(offsetY, offsetY + direction.z, Time.deltaTime * .1f);
                material.mainTextureOffset = new Vector2(offsetX, offsetY);
            }
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.rigidbody != null)
        {
            car = col.rigidbody;
            direction = col.transform.forward.normalized;
            startMovement = true;
            offsetX = material.mainTextureOffset.x;
            offsetY = material.mainTextureOffset.y;
        }
    }

    /// <summary>
    /// Any collider leaving the trigger stops the scroll.
    /// </summary>
    void OnTriggerExit()
    {
        startMovement = false;
    }
}
