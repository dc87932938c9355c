/*
 * When isDrivetrain is set, spins this object about its local Z axis every frame by the scene
 * Drivetrain's wheelTireVelo, which is added in degrees per frame.
 */
using UnityEngine;

public class Driveline : MonoBehaviour
{
	private Transform myTransform;
	public bool isDrivetrain;
	
	private Drivetrain drivetrain;
	
	void Start ()
	{
		myTransform = transform;
		
		drivetrain = FindObjectOfType<Drivetrain>();
	}
	
	void Update ()
	{
		if(isDrivetrain)
		{
			Vector3 currentRotation = myTransform.localRotation.eulerAngles;
			myTransform.localRotation = Quaternion.Euler(currentRotation.x, currentRotation.y, currentRotation.z + drivetrain.wheelTireVelo);
		}
	}
}
