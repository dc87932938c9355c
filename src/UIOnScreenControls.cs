/*
 * The on-screen controls that belong to a menu item: Show turns them all on, HideAll turns them off.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIOnScreenControls : MonoBehaviour
{
	public List<GameObject> controls = new List<GameObject>();

	public void Show()
	{
		SetAll(true);
	}

	public void HideAll()
	{
		SetAll(false);
	}

	void SetAll(bool state)
	{
		foreach (GameObject control in controls)
		{
			NGUITools.SetActive(control, state);
		}
	}
}
