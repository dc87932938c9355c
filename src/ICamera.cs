/*
 * Cameras implement this so CameraManager.SetTarget can point them at a new transform.
 */
using UnityEngine;

public interface ICamera
{
	void SetCameraTarget(Transform trans);
}
