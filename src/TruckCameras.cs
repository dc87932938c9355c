/*
 * Moves a shared camera holder between a truck's camera mount points. Awake hides every mount in
 * allCameras, marks each one as cyclable, detaches the offboard group and starts on the mount
 * named Follow. SetCamera(string) finds a mount by name and passes it to SetCamera(Transform),
 * which shows that mount, parents CameraManager.CameraHolder to it with zero offset and updates
 * the on-screen camera number. IncrementCamera steps through allCameras in a cycle and skips
 * mounts that CameraSettingsGUI has switched off or that are missing from activeCameras.
 */
using UnityEngine;
using System.Collections.Generic;

public class TruckCameras : MonoBehaviour {
	#region instance
	private static TruckCameras instance;
	
	public static TruckCameras Instance {
		get { 
			if(instance == null){
				// The lookup result is cached, but while no TruckCameras exists it stays null and
				// the scene is searched again on every access.
				instance = GameObject.FindObjectOfType(typeof(TruckCameras)) as TruckCameras;
			}
			
			return instance;
		}
	}
	#endregion
	
	public Transform onboardCameras;
	public Transform offboardCameras;
	
	public List<Transform> allCameras = new List<Transform>();
	public List<Transform> activeCameras = new List<Transform>();
	
	public int cameraIndex;
	
	//Debug	
	public bool changeCameras;
		
	
	void Awake () {
		foreach (Transform cam in allCameras) {
			cam.gameObject.SetActive(false);
			activeCameras.Add(cam);
		}
		
		
		offboardCameras.parent = null;
		
		SetCamera("Follow");
	}
	
	/// <summary>
	/// Destroys the onboard and offboard cameras together with the truck; the offboard cameras are detached from it in Awake.
	/// </summary>
	public void OnDestroy() {
		Destroy(onboardCameras.gameObject);
		Destroy(offboardCameras.gameObject);
    }
	
	
	public void SetCamera(Transform camera){
		// IndexOf returns -1 for a mount that is not in allCameras, and the on-screen number then
		// becomes 0.
		cameraIndex = allCameras.IndexOf(camera);
		camera.gameObject.SetActive(true);
		
		CameraManager.CameraHolder.transform.parent = camera;
		CameraManager.CameraHolder.transform.localPosition = Vector3.zero;
		CameraManager.CameraHolder.transform.localRotation = Quaternion.identity;

		OnScreenMessageManager.CameraNumber = cameraIndex + 1;
	}
	
	public void SetCamera (string name) {
		
		
		foreach (Transform cam in onboardCameras) {
			if(cam.name.Equals(name)){
				SetCamera(cam);
				break;
			}
		}
		
		// Neither loop returns early, so a name found in both groups ends on the offboard mount. A
		// name found in neither changes nothing.
		foreach (Transform cam in offboardCameras) {
			if(cam.name.Equals(name)){
				SetCamera(cam);
				break;
			}
		}
		
	}
	
	public void IncrementCamera(){
		allCameras[cameraIndex].gameObject.SetActive(false);
		int beginning = cameraIndex;
		// Example with four cameras and the current index at 3: the index wraps to 0 and keeps
		// moving past skipped mounts. If it comes back to the starting index, the loop stops and
		// the same camera is selected again. CameraSettingsGUI.cameraStates needs an entry for
		// every allCameras index.
		do {
			cameraIndex++;
			if(cameraIndex > allCameras.Count - 1){
				cameraIndex = 0;
			}
			if(cameraIndex == beginning){
				break;
			}
		} while (CameraSettingsGUI.Instance.cameraStates[cameraIndex] == false || !activeCameras.Contains(allCameras[cameraIndex]));
		SetCamera(allCameras[cameraIndex]);
	}
	
	
	public void AddActiveCamera(string cameraName){
		
		foreach (Transform cam in activeCameras) {
			if(cam.name.Equals(cameraName)){
				return;
			}
		}
		
		foreach (Transform cam in allCameras) {
			if(cam.name.Equals(cameraName)){
				activeCameras.Add(cam);
			}
		}
	}
	
	public void RemoveActiveCamera(string cameraName){
		
		foreach (Transform cam in activeCameras) {
			if(cam.name.Equals(cameraName)){
				// The break is required, because removing an item and then letting the foreach
				// continue would throw on the next step.
				activeCameras.Remove(cam);
				break;
			}
		}
	}

	
	void Update () {
		if(changeCameras){
			IncrementCamera();
			changeCameras = !changeCameras;
		}
	}
}
