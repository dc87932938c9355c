/*
 * Start loads the saved steering index and shows it; the arrows step the index with wrap-around,
 * then show it and pass it to ControlSettings.SetSteering. Each menuSelections entry, and the
 * controls entry at the same index if any, is active only when it matches the index.
 */
using UnityEngine;
using System.Collections.Generic;

// Steering control choice, saved in ControlSettings; twin of ReverseSelectionGUI.
public class SteeringSelectionGUI : MonoBehaviour
{
	private static SteeringSelectionGUI instance;
	public static SteeringSelectionGUI Instance
	{
		get
		{
			if (instance == null) instance = FindObjectOfType<SteeringSelectionGUI>();
			return instance;
		}
	}

	public List<GameObject> menuSelections;
	public List<GameObject> controls;

	private int steeringIndex = 0;

	void Start()
	{
		Init();
	}

	public void Init()
	{
		steeringIndex = SaveManager.LoadControlSettings().GetSteering();
		ShowSelection();
	}

	public void IncrementSteering()
	{
		steeringIndex++;
		// Wraps forward: with 3 selections, index 2 steps to 0.
		if (steeringIndex > menuSelections.Count - 1) steeringIndex = 0;
		SetSteering();
	}

	public void DecrementSteering()
	{
		steeringIndex--;
		// Wraps backward: index 0 steps to the last selection.
		if (steeringIndex < 0) steeringIndex = menuSelections.Count - 1;
		SetSteering();
	}

	public void SetSteering()
	{
		ShowSelection();
		SaveManager.LoadControlSettings().SetSteering(steeringIndex);
	}

	void ShowSelection()
	{
		for (int i = 0; i < menuSelections.Count; i++)
		{
			NGUITools.SetActive(menuSelections[i], i == steeringIndex);
			// controls may be shorter than menuSelections or have empty slots; those indices are
			// skipped.
			if (i <= controls.Count - 1 && controls[i])
			{
				NGUITools.SetActive(controls[i], i == steeringIndex);
			}
		}
	}
}
