/*
 * One settings tab. Awake joins the shared list that SettingsGUI walks; a press hands this tab to
 * SettingsGUI.ToggleButtons (the same pattern as CameraSettingsElement).
 */
using System.Collections.Generic;
using UnityEngine;

public class SettingsButton : MonoBehaviour {

	public UISprite sprite;
	public UISprite bg;
	public UIButton button;
	public GameObject controls;
	public bool isStartingActive;

	public static List<SettingsButton> buttons = new List<SettingsButton>();

	private void Awake()
	{
		buttons.Add(this);
	}

	private void OnPress(bool isDown)
	{
		if (isDown)
		{
			SettingsGUI.Instance.ToggleButtons(this);
		}
	}
}
