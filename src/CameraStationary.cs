/*
 * Places a trackside camera near the target when it is enabled, and again whenever the target gets
 * farther than turnOffDistance. Init picks the spot by camType, always about 2 units behind the
 * target. Only the Follow type turns afterwards; the other types stay fixed until the next reset.
 * Each reset also switches off the AudioListener on CameraManager.CameraHolder for one frame.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CameraStationary : MonoBehaviour, ICamera {
	
	public enum StationaryCameraType {
		Follow,		// Pans back and forth, follows the truck (stature about head height)
		NoFollowHigh,	// Does not pan, mounted at short height following the truck
		NoFollowLow,	// Does not pan, mounted on ground following the truck
		Roller,
	}
	
	public Transform targetTransform;
	private Rigidbody targetRigidbody;
	public StationaryCameraType camType;
	public float speed = 8f;
	public Queue<Vector3> positions = new Queue<Vector3>();
	public float turnOffDistance = 200f;
	public float followHeight = 2f;
	public float noFollowLowHeight = 0.5f;

	// Cached transform from this gameObject
	private Transform thisTransform;
	private Quaternion shakeRot;
	
	/// <summary>
	/// Awake runs before OnEnable, so thisTransform is cached before Init reads it.
	/// </summary>
	void Awake() {
		CameraManager.AddCamera(this);
		thisTransform = transform;
	}
	
	void OnEnable() {
		Init ();
	}
	
	private void Init() {
		if (targetTransform == null && TruckMainSlave.Instance != null) {
			targetTransform = TruckMainSlave.Instance.transform;
			SetCameraTarget(TruckMainSlave.Instance.transform);
		}
		if (targetTransform != null) {
			if (camType == StationaryCameraType.Follow) {
				thisTransform.position = targetTransform.position + Vector3.up * followHeight - targetTransform.forward*2f;
				thisTransform.LookAt(targetTransform);
			} else if (camType == StationaryCameraType.NoFollowHigh) {
				thisTransform.position = targetTransform.position + Vector3.up * followHeight - targetTransform.forward*2f;
				thisTransform.LookAt(targetTransform.position + Vector3.up * followHeight);
			} else if (camType == StationaryCameraType.NoFollowLow) {
				thisTransform.position = targetTransform.position + Vector3.up * noFollowLowHeight - targetTransform.forward*2f;
				RaycastHit hit;
				if (Physics.Raycast( targetTransform.position + Vector3.up * noFollowLowHeight - targetTransform.forward*2f + Vector3.up*100, Vector3.down, out hit)) {
					thisTransform.position = hit.point + Vector3.up*noFollowLowHeight;
				}
				thisTransform.LookAt(targetTransform.position + Vector3.up);			
			} else {
				thisTransform.position = targetTransform.position - targetTransform.forward*2f;
				thisTransform.forward = targetTransform.forward;
				thisTransform.LookAt(targetTransform);
			}
		}
	}
	
	public void SetCameraTarget(Transform trans) {
		targetTransform = trans;
		targetRigidbody = targetTransform.rigidbody;
	}
	
	void FixedUpdate() {
		if (targetTransform == null && TruckMainSlave.Instance != null) {
			SetCameraTarget(TruckMainSlave.Instance.transform);
		} 
		if (targetTransform != null) {
			
			if (camType == StationaryCameraType.Follow) {
				// For the first 30 steps the camera only fills the queue with target positions
				// while looking straight at the target. After that, each step removes one entry
				// and adds one, so the camera aims at the entry added 30 steps earlier.
				if (positions.Count < 30) {
					thisTransform.LookAt(targetTransform);
					positions.Enqueue(targetTransform.position);
				} else {
					Vector3 pos = positions.Dequeue();
					Vector3 dir = pos - thisTransform.position;
					// The new entry leads the target along its forward by speed squared over the
					// camera-to-point distance. For example, 10 units per second at 50 units away
					// gives 100/50 = 2 units ahead. The entry keeps the target's height.
					Vector3 nextPos = targetTransform.position + targetTransform.forward * targetRigidbody.velocity.sqrMagnitude / Vector3.Distance(pos,thisTransform.position);
					positions.Enqueue(new Vector3(nextPos.x,targetTransform.position.y,nextPos.z));
					
					Quaternion lookRot = Quaternion.LookRotation(dir);
					// Clamp01 caps the turn fraction at 1, so a long frame never turns past the
					// look rotation.
					thisTransform.rotation = Quaternion.Slerp(thisTransform.rotation , lookRot, Mathf.Clamp01(speed * Time.deltaTime));
				}
			}
			if (Vector3.Distance(targetTransform.position,thisTransform.position) > turnOffDistance) {
				Debug.Log(targetTransform.position + "     " + thisTransform.position);
				CameraManager.CameraHolder.GetComponent<AudioListener>().enabled = false;
				StartCoroutine(TurnAudioListenerOn ());
				Init ();
			}
		}
	}
	
	private IEnumerator TurnAudioListenerOn () {
		// Yielding 0 resumes on the next frame, so the listener stays off for exactly one frame
		// while the camera jumps.
		yield return 0;
		CameraManager.CameraHolder.GetComponent<AudioListener>().enabled = true;
	}

}
