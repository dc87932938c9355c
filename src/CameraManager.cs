/*
 * CameraManager keeps a static list of cameras and a lazily created holder that carries the audio
 * listener. SetTarget first drops entries that are not live Unity objects, then points each
 * remaining camera at the target.
 */
using UnityEngine;
using System.Collections.Generic;

public static class CameraManager
{
	private static GameObject cameraHolder;
	private static List<ICamera> cameras = new List<ICamera>();

	// Carries the AudioListener; TruckCameras parents it under the active camera
	public static GameObject CameraHolder
	{
		get
		{
			if (cameraHolder == null)
			{
				cameraHolder = new GameObject("CameraHolder");
				cameraHolder.AddComponent<AudioListener>();
			}
			return cameraHolder;
		}
	}

	public static void AddCamera(ICamera camera)
	{
		cameras.Add(camera);
	}

	public static void SetTarget(Transform target)
	{
		cameras.RemoveAll(camera => (camera as Object) == null);
		foreach (ICamera camera in cameras)
		{
			camera.SetCameraTarget(target);
		}
	}
}
