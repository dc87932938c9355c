/*
 * Sets every object in targets active or inactive, as state says, each time this object gets an
 * NGUI click.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Simple script that activates or deactivates the target objects when clicked.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public List<GameObject> targets;

	// Whether the target will be activated or deactivated
	public bool state = true;

	void OnClick ()
	{
		// A null list is skipped.
		if (targets != null )
		{
			foreach(GameObject target in targets)
			{
				NGUITools.SetActive(target, state);
			}
		}
	}
}
