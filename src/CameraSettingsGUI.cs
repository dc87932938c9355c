/*
 * Builds the camera toggle grid from the saved active-camera string and keeps that string in step
 * as buttons are pressed. Awake sets the singleton and calls SetStarting. SetStarting writes an
 * all-true default when nothing is saved, spawns one button per camera, colours each by its saved
 * flag, sorts the shared button list by number and copies the flags into cameraStates.
 * ToggleButtons flips one button but will not turn off the last active one, then rebuilds
 * cameraStates and saves.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class CameraSettingsGUI : MonoBehaviour
{
	static CameraSettingsGUI instance;
	public static CameraSettingsGUI Instance
	{
		get 
		{
			// Covers access before Awake has run by finding the component in the scene.
			if (instance == null)
			{
				instance = GameObject.FindObjectOfType<CameraSettingsGUI>();
			}
			return instance;  
		}
	}

	public Color activeColorLabel;
	public Color inactiveColorLabel;
	public Color activeColorButton;
	public Color inactiveColorButton;

	public UIGrid grid;
	public GameObject buttonPrefab;

	public int numberOfCameras;

	private static Comparison<CameraSettingsElement> pc;

	public List<bool> cameraStates = new List<bool>();

	void Awake()
	{
		instance = this;
		SetStarting();
	}

	public void SetStarting()
    {
		string s = SaveManager.LoadActiveCameras();

		// First run: with numberOfCameras 3 this saves "True,True,True" before parsing.
		if (string.IsNullOrEmpty(s))
        {
			s = string.Empty;
			string delimeter = string.Empty;
			for (int i = 0; i < numberOfCameras; i++)
			{
				s += delimeter + true.ToString();
				delimeter = ",";
			}
			SaveManager.SaveActiveCameras(s);
		}

		string[] cameraStatesFromSave = s.Split(',');
        // Cameras are numbered from one, and index i-1 reads the saved flag; a camera past the
        // saved entries (the count was raised) starts active, as on a first run.
        for (int i = 1; i <= numberOfCameras; i++)
        {
			GameObject go = NGUITools.AddChild(grid.gameObject, buttonPrefab);
            // The D2 prefix (e.g. "03" plus the prefab name) keeps name order equal to number
            // order up to 99.
            go.name = i.ToString("D2") + go.name;
            go.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			CameraSettingsElement el = go.GetComponent<CameraSettingsElement>();
			el.number = i;
			el.label.text = i.ToString();

			bool state = i > cameraStatesFromSave.Length || bool.Parse(cameraStatesFromSave[i - 1]);

			if (!state)
            {
				el.isCameraActive = false;
				el.label.color = inactiveColorLabel;
				el.sprite.color = inactiveColorButton;
				el.button.defaultColor = inactiveColorButton;
			}
            else
            {
				el.isCameraActive = true;
				el.label.color = activeColorLabel;
				el.sprite.color = activeColorButton;
				el.button.defaultColor = activeColorButton;
			}
        }

		// Sorting by number makes GetActiveCameraString write flags in camera order, which
		// SetStarting later reads back by index.
		CameraSettingsElement.buttons.Sort((x, y) => { return x.number.CompareTo(y.number); });

		foreach (CameraSettingsElement el in CameraSettingsElement.buttons)
		{
			cameraStates.Add(el.isCameraActive);
		}

		grid.Reposition();
    }

	public void ToggleButtons(CameraSettingsElement currentButton)
	{
		if (currentButton.isCameraActive)
		{
			// At least one camera always stays active. Pressing the only active one changes
			// nothing, but the state is still re-saved below.
			if (CameraSettingsElement.GetActiveCameraCount() > 1)
			{
				currentButton.label.color = inactiveColorLabel;
				currentButton.sprite.color = inactiveColorButton;
				currentButton.button.defaultColor = inactiveColorButton;

				currentButton.isCameraActive = !currentButton.isCameraActive;
			}
		}
		else
		{
			currentButton.label.color = activeColorLabel;
			currentButton.sprite.color = activeColorButton;
			currentButton.button.defaultColor = activeColorButton;
			currentButton.isCameraActive = !currentButton.isCameraActive;
		}

		cameraStates.Clear();
		foreach (CameraSettingsElement el in CameraSettingsElement.buttons)
		{
			cameraStates.Add(el.isCameraActive);
		}

		SaveManager.SaveActiveCameras(CameraSettingsElement.GetActiveCameraString());
	}
}
