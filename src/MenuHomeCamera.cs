/*
 * Makes a camera wander around the MenuCameras position. It bobs between minHeight and maxHeight
 * above that point and drifts along currentDirection. When it strays farther than maxDistance, it
 * turns toward a random spot near the centre.
 */
using UnityEngine;

public class MenuHomeCamera : MonoBehaviour
{
	private Transform trans;
	private Transform cameraToolParent;
	
	public float verticalSpeed = 0.05f;
	public float horizontalSpeed = 0.05f;
	public float maxHeight = 10f;
	public float minHeight = 0f;
	public float maxDistance = 35f;
	
	public Vector3 currentDirection;
	
	private bool inTransition = false;
	private float tempVerticalSpeed;
	
	// Use this for initialization
	void Start ()
	{
		trans = transform;
		cameraToolParent = MenuCameras.Instance.transform;
		tempVerticalSpeed = verticalSpeed;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// At a bound the camera is pushed 0.05 back inside and its vertical direction flips;
		// inTransition stops a second flip while it is still at that bound.
		if (trans.position.y >= cameraToolParent.position.y + maxHeight) {
			if (!inTransition) {
				trans.position = new Vector3 (trans.position.x, cameraToolParent.position.y + maxHeight - 0.05f, trans.position.z);
				tempVerticalSpeed = verticalSpeed * -1;
				inTransition = true;
			}
			
		} else if (trans.position.y <= cameraToolParent.position.y + minHeight) {
			if (!inTransition) {
				trans.position = new Vector3 (trans.position.x, cameraToolParent.position.y + minHeight + 0.05f, trans.position.z);
				tempVerticalSpeed = verticalSpeed;
				inTransition = true;
			}
		} else {
			inTransition = false;
		}
		
		
		if (Vector3.Distance (trans.position, cameraToolParent.position) > maxDistance) {
			// Picks a point within 10 units of the centre on x and z. currentDirection is not
			// normalized, so its length also sets the drift speed.
			Vector3 newPos = new Vector3 (cameraToolParent.position.x + Random.Range (-10f, 10f), 0, cameraToolParent.position.z + Random.Range (-10f, 10f));
			currentDirection = newPos - new Vector3 (trans.position.x, 0, trans.position.z);
		}
		
		
		trans.position += currentDirection * horizontalSpeed * Time.deltaTime;
		trans.position += Vector3.up * tempVerticalSpeed * Time.deltaTime;
	}
}
