/*
 * Moves a rig of nested transforms toward named views. Load reads the views from a JSON text
 * resource in the folder named after TruckMainSlave.Instance and appends them to views.
 * ChangeCamera looks up a view by name and starts a coroutine that eases the rig toward it,
 * stopping any earlier move first. Start deactivates every child until TurnOn is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class MenuCameras : MonoBehaviour
{
	private static MenuCameras instance;
	public Transform horizRotation;
	public Transform vertRotation;
	public Transform zoom;
	public Transform cam;
	
	public float rotationSpeed = 0f;
	
	public float zoomSpeed = 0f;

	
	string viewName = string.Empty;
	string currentCameraName = string.Empty;
	
	public List<MenuCameraTool.MenuView> views = new List<MenuCameraTool.MenuView> ();
	
	public Transform target;
	
	public LayerMask mask;
	int index;

	private LineRenderer line;
	public float damping = 5.0f;
	
	private bool showSaveDialog;
	private int viewsCount;
	
	public static MenuCameras Instance {
		get {
			if (instance == null) {
				instance = GameObject.FindObjectOfType (typeof(MenuCameras)) as MenuCameras;
			}
			
			return instance;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		TurnOff ();
	}
	
	public void TurnOff ()
	{
		foreach (Transform t in this.transform) {
			t.gameObject.SetActive (false);
		}
	}
	
	public void TurnOn ()
	{
		foreach (Transform t in this.transform) {
			t.gameObject.SetActive (true);
		}
	}
	
	private bool isLoaded = false;

	private IEnumerator currentMoveCamera;
	
	/// <summary>
	/// A request for the current name does nothing. Stopping the earlier move first keeps two
	/// coroutines from driving the rig at once. An unknown name still becomes currentCameraName but
	/// starts no new move.
	/// </summary>
	public void ChangeCamera(string cameraName)
	{
		if (!cameraName.Equals (currentCameraName)) {
			currentCameraName = cameraName;

			if(currentMoveCamera != null)
				StopCoroutine(currentMoveCamera);

			for (int i = 0; i<views.Count; i++) {
				
				if (cameraName.Equals (views [i].ViewName)) {
					
					MenuCameraTool.MenuView view = new MenuCameraTool.MenuView ();
					view.HorizontalRotation = views [i].HorizontalRotation;
					view.VerticalRotation = views [i].VerticalRotation;
					view.Zoom = views [i].Zoom;
					view.TargetPosition = views [i].TargetPosition;

					currentMoveCamera = MoveCamera (view);
					StartCoroutine (currentMoveCamera);

					return;
				}
			}
		}
	}
	
	/// <summary>
	/// Each frame it closes deltaTime*damping of the remaining gap; with damping 5 at 60 fps, that
	/// is about 8% per frame. It stops once the target is within 0.05 units of its view position,
	/// so the rotations and zoom can still be slightly short.
	/// </summary>
	private IEnumerator MoveCamera (MenuCameraTool.MenuView view)
	{
		yield return 0;
		while (Vector3.Distance(target.localPosition, view.TargetPosition) > 0.05f) {
			yield return 0;
			horizRotation.localRotation = Quaternion.Lerp (horizRotation.localRotation, Quaternion.Euler (view.HorizontalRotation), Time.deltaTime * damping);
			vertRotation.localRotation = Quaternion.Lerp (vertRotation.localRotation, Quaternion.Euler (view.VerticalRotation), Time.deltaTime * damping);
			zoom.localPosition = Vector3.Lerp (zoom.localPosition, new Vector3 (0, 0, view.Zoom), Time.deltaTime * damping);
			
			
			target.localPosition = Vector3.Lerp (target.localPosition, view.TargetPosition, Time.deltaTime * damping);

			RaycastHit hit;
			// Casts down 100 units from 100 units above the camera, against mask, and keeps the
			// camera 0.2 units above whatever it hits. With no hit, the camera returns to its
			// parent's origin.
			if (Physics.Raycast (cam.position + Vector3.up * 100, Vector3.down, out hit, 100, mask)) {
				cam.position = hit.point + Vector3.up * 0.2f;
			} else {
				cam.localPosition = Vector3.zero;
			}
			
			
		}
	}


	/// <summary>
	/// Every call appends to views, so a second call adds the same views again.
	/// </summary>
	public void Load()
	{

		string fileContents;

		TextAsset txtAsset = Resources.Load(TruckMainSlave.Instance.name + "/views") as TextAsset;
		fileContents = txtAsset.text;

		MenuCameraTool.MenuViewsJson loadedViews = JsonMapper.ToObject<MenuCameraTool.MenuViewsJson>(fileContents);
		
		foreach (MenuCameraTool.MenuViewJson jsonView in loadedViews.MenuViews) {
			MenuCameraTool.MenuView mView = jsonView.Convert();
			
			views.Add (mView);

		}
		viewsCount = views.Count;
	}
}
