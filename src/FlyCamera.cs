/*
 * A free-flying camera. Enabling it finds the truck and deactivates it, and disabling it
 * reactivates the same truck. Each frame it moves and turns from input axes, toggles pause, and
 * can keep a fixed height above the ground.
 */
using UnityEngine;

public class FlyCamera : MonoBehaviour
{
	public bool followGround;
	public LayerMask layerMask;
	
	private TruckMainSlave truck;
	
	[Range(0f, 100.0f)]
	public float height = 3.0f;
	[Range(0f, 10.0f)]
	public float forwardSpeed = 10.0f;
	[Range(0f, 10.0f)]
	public float turnSpeed = 5.0f;
	public string throttleAxis = "Throttle";
	public string brakeAxis = "Brake";
	public string steerAxis = "Steering";
	public string handbrakeAxis = "Handbrake";
	public string clutchAxis = "Clutch";
	public string shiftUpButton = "ShiftUp";
	public string shiftDownButton = "ShiftDown";
	public string startEngineButton = "StartEngine";
	public string gearRangeButton = "GearRange";
    public string resetButton = "Reset";

    void OnEnable()
    {
    	truck = FindObjectOfType<TruckMainSlave>();
    	truck.gameObject.SetActive(false);
    }

    void OnDisable()
    {
    	truck.gameObject.SetActive(true);
    }

	void Update()
	{
		// Movement steps are per frame and not scaled by deltaTime, so the camera still moves
		// while Time.timeScale is 0.
		transform.position += transform.forward * forwardSpeed * -Input.GetAxis("Vertical");
		transform.position += transform.right * forwardSpeed * Input.GetAxis("Horizontal");
		transform.position += transform.up * (Input.GetAxis(throttleAxis) - Input.GetAxis(brakeAxis)) * forwardSpeed;
		transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x + -Input.GetAxis("rightstickupdown") * turnSpeed , transform.rotation.eulerAngles.y + Input.GetAxis("rightstickleftright") * turnSpeed, transform.rotation.eulerAngles.z);
		
		if(Input.GetButtonDown("NextCamera"))
		{
			// It pauses only when the time scale is exactly 1. Any other scale, including 0, is
			// set back to 1.
			if(Time.timeScale == 1)
			{
				Time.timeScale = 0.0f;
			}
			else
			{
				Time.timeScale = 1.0f;
			}
		}
		
		if(followGround)
		{
			RaycastHit hit;
			// The ray starts 10 units above the camera so that ground slightly above it is still
			// found. The camera is then placed height units above the hit.
			Ray ray = new Ray(transform.position + Vector3.up * 10, Vector3.down);
			if(Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
			{
				transform.position = hit.point + Vector3.up * height;
			}
		}
	}
}
