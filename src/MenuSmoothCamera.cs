/*
 * Aims the object at target in LateUpdate, after other movement that frame. It snaps, or slerps by
 * damping times deltaTime when smooth is set. SetNewPosition only stores the positions and a flag.
 */
using UnityEngine;

public class MenuSmoothCamera : MonoBehaviour
{
	public float time;
	public bool smooth = false;
	public float damping;
	public Transform target;

	bool gotANewPos;
	Vector3 newCamPos;
	Vector3 newTargetPos;
	
	void LateUpdate ()
	{
		if (smooth) {
			var rotation = Quaternion.LookRotation (target.position - transform.position);
			transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * damping);
		} else {
			transform.LookAt (target);
		}
	}

	public void SetNewPosition (Vector3 newCamPos, Vector3 newTargetPos)
	{
		this.newCamPos = newCamPos;
		this.newTargetPos = newTargetPos;
		gotANewPos = true;

	}

	// Use this for initialization
	void Start ()
	{
	
	}

	/// <summary>
	/// Quadratic Bezier point; for example, t 0.5 gives 0.25 Start + 0.5 Control + 0.25 End.
	/// </summary>
	Vector3 Bezier2 (Vector3 Start, Vector3 Control, Vector3 End, float t)
	{
		return (1 - t) * (1 - t) * Start + 2 * t * (1 - t) * Control + t * t * End; 
	}

	/// <summary>
	/// Cubic Bezier expanded into powers of t; t 0 returns s and t 1 returns e.
	/// </summary>
	Vector3 Bezier3 (Vector3 s, Vector3 st, Vector3 et, Vector3 e, float t)
	{
		return (-s + 3 * (st - et) + e) * t * t * t + (3 * (s + et) - 6 * st) * t * t + 3 * (st - s) * t + s;
	}
}
