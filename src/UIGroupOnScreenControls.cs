/*
 * Alternative sets of on-screen controls for one menu item: Show(i) turns on set i and the others
 * off, HideAll turns every set off.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIGroupOnScreenControls : MonoBehaviour
{
	public List<GameObject> groups = new List<GameObject>();

	public void Show(int index)
	{
		for (int i = 0; i < groups.Count; i++)
		{
			NGUITools.SetActive(groups[i], i == index);
		}
	}

	public void HideAll()
	{
		Show(-1);
	}
}
