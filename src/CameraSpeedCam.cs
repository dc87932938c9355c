/*
 * Keeps a camera behind the target at a fixed distance, and sets its field of view each physics
 * step from the length of a smoothed direction vector. Start caches the camera, its starting field
 * of view and the transform, and picks up TruckMainSlave.Instance if no target is set. FixedUpdate
 * then eases the position, lifts the camera off the ground and aims at the target.
 */
using UnityEngine;

public class CameraSpeedCam : MonoBehaviour, ICamera {
	
	public Transform targetTransform;
	private Rigidbody targetRigidbody;
	
	// The position from the car the camera will focus on
	public float cameraLookTargetHeight = 1.5f;
	// The height above the car that the camera will sit
	public float cameraHeight = 2f;
	// The distance the camera is from the car
	public float distance = 4f;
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
	// Cached Camera
	private Camera thisCamera;
	// default camera fov
	private float fov;
	// amount to use to change FOV on speed changes
	public float fovAdjustmentAmount;
	Vector3 curAc = Vector3.zero;
	
	void Awake() {
		CameraManager.AddCamera(this);
	}
	
	void Start () {
		thisCamera = gameObject.GetComponent<Camera>();
		fov = thisCamera.fieldOfView;
		thisTransform = transform;
		if (targetTransform == null && TruckMainSlave.Instance != null) {
			SetCameraTarget(TruckMainSlave.Instance.transform);
		}
	}
	
	public void SetCameraTarget(Transform trans) {
		targetTransform = trans;
		targetRigidbody = trans.rigidbody;
	}
	
	void FixedUpdate() {
		Vector3 newPosition;
		Vector3 direction;
		// calculate the camera's new position velocity based on truck's velocity
		if (Drivetrain.instance.gear == 0) {
			// Velocity is weighted 0.1 here, so sideways motion swings the camera strongly. At 10
			// units per second sideways, it adds a full unit before normalizing.
			direction = (-targetTransform.forward + targetRigidbody.velocity*0.1f).normalized;
		} else {
			direction = (targetTransform.forward + targetRigidbody.velocity*0.1f).normalized;
		}
		
		// update the camera's fov based on the magnitude of its velocity
		thisCamera.fieldOfView = fov + (velocity.sqrMagnitude / fovAdjustmentAmount);
		// add in rotation
		direction = direction + rotation;
		
		velocity = Vector3.Lerp(velocity,direction,Time.fixedDeltaTime * rotationDampening);
		
		// get the position the camera should be at
		newPosition = targetTransform.position - velocity.normalized*distance + Vector3.up*cameraHeight;
		
		// move the camera there
		thisTransform.position = Vector3.Lerp(thisTransform.position, newPosition, Time.fixedDeltaTime * distanceDampening);
		
		// this gets the terrain so that we can't get below it
		RaycastHit terrainHit;
		Ray ray = new Ray(thisTransform.position + Vector3.up * 10, -Vector3.up);
		
		// The ray starts 10 units up and reaches 11 with no layer mask, so any collider in that
		// span lifts the camera to 1 unit above it.
		if (Physics.Raycast(ray, out terrainHit, 11)) {
			thisTransform.position = terrainHit.point + Vector3.up;
		}
		
		thisTransform.LookAt(targetTransform.position + new Vector3(0f,cameraLookTargetHeight,0f));
	}
}
