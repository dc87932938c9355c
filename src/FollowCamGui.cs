/*
 * Binds five sliders to the Follow camera's settings. Each slider's 0–1 value is multiplied by its
 * max, written to the camera and shown on its label. OnEnable finds the camera named "Follow"
 * among TruckCameras, loads the sliders from the camera's current settings, and then registers the
 * change handlers.
 */
using UnityEngine;

public class FollowCamGui : MonoBehaviour
{
	public float targetHeightMax;
	public float cameraHeightMax;
	public float distanceMax;
	public float rotationDampMax;
	public float distanceDampMax;
	
	public UILabel targetHeightLabel;
	public UILabel cameraHeightLabel;
	public UILabel distanceLabel;
	public UILabel rotationDampeningLabel;
	public UILabel distanceDampeningLabel;
	
	public UISlider targetHeight;
	public UISlider cameraHeight;
	public UISlider distance;
	public UISlider rotationDampening;
	public UISlider distanceDampening;
	
	public CameraFollow followCam;
	
	void OnEnable()
	{
		SetFollowCam();
	}
	
	public void SetFollowCam()
	{
		foreach(Transform tr in TruckCameras.Instance.allCameras) 
		{
			if (tr.name.Equals("Follow"))
			{
				// Only the first camera with exactly this name is used. If none matches, followCam
				// keeps its earlier value.
				followCam = tr.GetComponent<CameraFollow>();
				break;
			}
				
		}
			
		// The current setting divided by its max gives the slider position. For example, a
		// distance of 4 with distanceMax 10 sets the slider to 0.4.
		targetHeight.value = followCam.cameraLookTargetHeight / targetHeightMax;
		cameraHeight.value = followCam.cameraHeight / cameraHeightMax;
		distance.value = followCam.distance / distanceMax;
		rotationDampening.value = followCam.rotationDampening / rotationDampMax;
		distanceDampening.value = followCam.distanceDampening / distanceDampMax;
		
		EventDelegate.Add(targetHeight.onChange, TargetHeightChanged);
		EventDelegate.Add(cameraHeight.onChange, CameraHeightChanged);
		EventDelegate.Add(distance.onChange, DistanceChanged);
		EventDelegate.Add(rotationDampening.onChange, RotationDampeningChanged);
		EventDelegate.Add(distanceDampening.onChange, DistanceDampeningChanged);
	}
	
	public void TargetHeightChanged()
	{
		// Adding string.Empty turns the float into label text.
		followCam.cameraLookTargetHeight = targetHeight.value * targetHeightMax;
		targetHeightLabel.text = targetHeight.value * targetHeightMax + string.Empty;
	}
	
	public void CameraHeightChanged()
	{
		followCam.cameraHeight = cameraHeight.value * cameraHeightMax;
		cameraHeightLabel.text = cameraHeight.value * cameraHeightMax + string.Empty;
	}
	
	public void DistanceChanged()
	{
		// For example, a slider at 0.75 with distanceMax 10 gives a distance of 7.5 and the label
		// "7.5".
		followCam.distance = distance.value * distanceMax;
		distanceLabel.text = distance.value * distanceMax + string.Empty;
	}
	
	public void RotationDampeningChanged()
	{
		followCam.rotationDampening = rotationDampening.value * rotationDampMax;
		rotationDampeningLabel.text = rotationDampening.value * rotationDampMax + string.Empty;
	}
	
	public void DistanceDampeningChanged()
	{
		followCam.distanceDampening = distanceDampening.value * distanceDampMax;
		distanceDampeningLabel.text = distanceDampening.value * distanceDampMax + string.Empty;
	}
}
