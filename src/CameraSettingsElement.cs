/*
 * One toggle button per camera angle. In Awake each instance takes its child NGUI label, sprite
 * and button and registers itself in a static list that all instances share. A press hands the
 * button to CameraSettingsGUI, and the static helpers save or count the active flags across that
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraSettingsElement : MonoBehaviour {

	public UILabel label;
	public UISprite sprite;
	public UIButton button;

	public int number;
	public bool isCameraActive;

	public static List<CameraSettingsElement> buttons = new List<CameraSettingsElement>();

    private void Awake()
    {
		label = GetComponentInChildren<UILabel>();
		sprite = GetComponentInChildren<UISprite>();
		button = GetComponentInChildren<UIButton>();
        buttons.Add(this);
    }

	private void OnDestroy()
	{
		buttons.Remove(this);
	}

	private void OnPress(bool isDown)
	{
		if (isDown)
		{
			CameraSettingsGUI.Instance.ToggleButtons(this);
		}
	}

	public static string GetActiveCameraString()
	{
		string s = string.Empty;
		string delimeter = string.Empty;

		foreach (CameraSettingsElement element in buttons)
		{
			// Example: three buttons with flags true, false, true give "True,False,True". The
			// order follows the list, which CameraSettingsGUI sorts by number.
			s += delimeter + element.isCameraActive.ToString();
			delimeter = ",";
		}

		return s;
	}

	public static int GetActiveCameraCount()
	{
		int cameraCount = 0;
		foreach (CameraSettingsElement element in buttons)
		{
			if (element.isCameraActive)
			{
				cameraCount++;
			}
		}

		return cameraCount;
	}
}
