/*
 * Moves a chase camera each physics step toward a point behind and above the target, then aims it
 * back at the target. The velocity field holds a smoothed direction vector between steps, and that
 * vector decides which side of the target the camera sits on. Each step eases the position toward
 * its goal, lifts it off any surface in layerMask and pushes it out to at least minDistance. Only
 * then does the final LookAt run. If no target was set, the first step takes
 * TruckMainSlave.Instance.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour, ICamera {
	
	public LayerMask layerMask;
	
	public Transform targetTransform;
	private Rigidbody targetRigidbody;
	
	// The position from the car the camera will focus on
	public float cameraLookTargetHeight = 1.5f;
	// The height above the car that the camera will sit
	public float cameraHeight = 2f;
	// The distance the camera is from the car
	public float distance = 4f;
	// the minimum the camera can be from the car
	public float minDistance = 3.5f;
	// How fast the camera rotates around the car
	public float rotationDampening = 5f;
	// How fast the camera changes from it's previous position to it's new position
	public float distanceDampening = 5f;
	// When the camera rotates, this is the rotation applied to it. Should usually be zero
	public Vector3 rotation;
	private Vector3 velocity;
	private bool isGoingBackwards;
	private float delay;
	// Cached transform from this gameObject
	private Transform thisTransform;
	Vector3 curAc = Vector3.zero;
	
	void Awake() {
		thisTransform = transform;
	}
	
	void Start () {
		
	}
	
	public void SetCameraTarget(Transform trans) {
		targetTransform = trans;
		targetRigidbody = trans.rigidbody;
		// Snaps the camera 2 units above the target so the easing in FixedUpdate starts nearby
		// instead of sweeping in from its scene position.
		thisTransform.position = targetTransform.position + Vector3.up*2f;
	}
	
	void FixedUpdate() {
		if (targetTransform == null) {
			SetCameraTarget(TruckMainSlave.Instance.transform);
		}
		Vector3 newPosition;
		Vector3 direction;
		
		// If reversing, check and see if the car has been moving backwards
		// if so, move the camera to the front of the car. Otherwise, move
		// to the back of the car
		if(Drivetrain.instance.gear == 0 && Vector3.Dot(-targetTransform.forward,targetRigidbody.velocity) > 0.5f && targetRigidbody.velocity.sqrMagnitude > 20f) {
			direction = (-targetTransform.forward + targetRigidbody.velocity*0.02f).normalized;
		} else {
			direction = (targetTransform.forward + targetRigidbody.velocity*0.02f).normalized;
		}
		
		// Add in rotation to the direction
		direction = direction + rotation;
		
		// With a 0.02 s step and rotationDampening 5, the vector moves 10% of the way toward
		// direction each step, so the swing from back to front takes many steps.
		velocity = Vector3.Lerp(velocity,direction,Time.fixedDeltaTime * rotationDampening);
		
		// Get the position the camera should move toward
		newPosition = targetTransform.position - velocity*distance + Vector3.up*cameraHeight;
		
		// smoothly move toward the new cameras position
		thisTransform.position = Vector3.Lerp(thisTransform.position, newPosition, Time.fixedDeltaTime * distanceDampening);
		
		// this gets the terrain for us to prevent clipping
		RaycastHit terrainHit;
		Ray ray = new Ray(thisTransform.position + Vector3.up * 10, -Vector3.up);
		
		// The ray starts 10 units above the camera and reaches 11, so any layerMask surface from
		// 10 above to 1 below the camera sets it 1 unit above that surface.
		if (Physics.Raycast(ray, out terrainHit, 11, layerMask)) {
			thisTransform.position = terrainHit.point + Vector3.up;
		}
		
		if (Vector3.Distance(thisTransform.position, targetTransform.position) < minDistance) {
			thisTransform.position = (thisTransform.position-targetTransform.position).normalized*minDistance + targetTransform.position;
		}
		
		thisTransform.LookAt(targetTransform.position + new Vector3(0f,cameraLookTargetHeight,0f));
	}
}
