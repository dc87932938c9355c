/*
 * Scrolls a side camera sideways while drag events arrive, keeps it within a buffer past the first
 * and last bay, and snaps it to the nearest bay on release. OnDrag moves the camera and stores
 * that spot in bayCameraPos, OnPress picks the snap target on release, and LateUpdate writes
 * bayCameraPos to the camera on any frame without a drag.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Simple mouse drag script that can be attached to any game object.
/// </summary>
public class GarageDragCamera : MonoBehaviour {

	public Camera draggableCamera; // Camera off to the side that we'll drag to scroll through the inventory
	public float moveAmount = 80.0f; // How much to move the camera based on the amount dragged

	public List<Transform> centerOfBays; // Center of bays for each inventory item
	public float endsBuffer; // How much to allow the inventory to shift so that only one item is left showing on the side

	bool isBeingDragged = false; // Whether or not we are being dragged
	Vector3 bayCameraPos; // The position the camera should be at to snap to it's inventory position

	void Start() {

		bayCameraPos = draggableCamera.transform.position; // Set the default pos so that we don't snap to 0,0,0 if we don't drag

	}

	void OnDrag(Vector2 delta) {
		
		if (delta.magnitude > 0.0001f) { // If there was an actual dragged position change
			
			Vector3 pos = draggableCamera.transform.position;
			// The drag is divided by moveAmount, so a 160-pixel drag with the default 80 moves the
			// camera 2 units.
			pos = new Vector3(pos.x + (delta.x / moveAmount), pos.y, pos.z);
			
			// The limits are tested against the position after this move, so a step across a
			// limit stops at it. The clamps treat the first bay as the highest x and the last
			// bay as the lowest.
			if (pos.x < centerOfBays[centerOfBays.Count - 1].position.x - endsBuffer) { // If we are trying to scroll past the edge, limit it
				
				draggableCamera.transform.position = new Vector3(centerOfBays[centerOfBays.Count - 1].position.x - endsBuffer, 
				                                      draggableCamera.transform.position.y, 
				                                      draggableCamera.transform.position.z);
				
				
			}
			else if (pos.x > centerOfBays[0].position.x + endsBuffer) {
				
				draggableCamera.transform.position = new Vector3(centerOfBays[0].position.x + endsBuffer, 
				                                      draggableCamera.transform.position.y, 
				                                      draggableCamera.transform.position.z);
				
				
			}
			else {
			
				draggableCamera.transform.position = pos;
			
			}

			bayCameraPos = draggableCamera.transform.position; // Update the bay position to the new position
			isBeingDragged = true;

		}

	}
	
	void OnPress(bool isDown) {

		if (!isDown) { // If we released the drag, then find the closest bay

			// A bay 1000 or more units away is never picked, and then bay 0 is used.
			float minDist = 1000.0f;
			int closestBayIndex = 0;
			for (int i = 0; i < centerOfBays.Count; ++i) {

				float dist = Mathf.Abs(centerOfBays[i].position.x - draggableCamera.transform.position.x);

				if (dist < minDist) { // New closest bay

					minDist = dist;
					closestBayIndex = i;

				}

			}


			Vector3 bayPos = draggableCamera.transform.position;
			bayCameraPos = new Vector3(centerOfBays[closestBayIndex].position.x, bayPos.y, bayPos.z);

		}

	}

	void LateUpdate() {

		// The flag is cleared every frame below, so the snap is instant on the first frame with no
		// OnDrag call.
		if (!isBeingDragged && draggableCamera.transform.position != bayCameraPos) { // If we're not being dragged, and out pos doesnt match the bay pos, then set it

			draggableCamera.transform.position = bayCameraPos;

		}

		// Reset
		isBeingDragged = false;

	}

}
