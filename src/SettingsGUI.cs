/*
 * Shows each settings tab's controls and colours it active or inactive, going over every entry in
 * SettingsButton.buttons. Start waits one frame, then applies each button's starting state. After
 * that, ToggleButtons makes the chosen button active and every other button inactive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SettingsGUI : MonoBehaviour {

	static SettingsGUI instance;

	public Color activeColorBg;
	public Color inactiveColorBg;
	
	public Color activeColorButton;
	public Color inactiveColorButton;
	
	//access the gui singleton
	public static SettingsGUI Instance
	{
		get
		{
			// The scene search runs only while nothing is cached, or after Unity has destroyed the
			// cached object, since Unity's null check counts destroyed objects as null.
			if(instance == null)
			{
				instance = FindObjectOfType<SettingsGUI>();
			}
			return instance;
		}
	}

	// Use this for initialization
	void Start ()
	{
		StartCoroutine(SetStartingIE());
	}

	IEnumerator SetStartingIE()
	{
		// Delays SetStarting by one frame, so it runs after this Start has returned.
		yield return 0;
		SetStarting();
	}

	void SetStarting()
	{
		//set starting active one
		foreach(SettingsButton button in SettingsButton.buttons)
		{
			if(button.isStartingActive == true)
			{
				NGUITools.SetActive(button.controls, true);
					
				button.sprite.color = activeColorButton;
				
				button.button.defaultColor = activeColorButton;

				button.bg.color = activeColorBg;
			}
			else
			{
				NGUITools.SetActive(button.controls, false);
				
				button.sprite.color = inactiveColorButton;
				
				button.button.defaultColor = inactiveColorButton;
				
				button.bg.color = inactiveColorBg;
			}
		}

	}

	public void ToggleButtons(SettingsButton currentButton)
	{
		
		foreach(SettingsButton button in SettingsButton.buttons)
		{
			// Buttons are compared by reference, so if currentButton is not in the list, every tab
			// is set inactive.
			if(button == currentButton)
			{
				button.sprite.color = activeColorButton;

				button.button.defaultColor = activeColorButton;
				
				button.bg.color = activeColorBg;
				
				NGUITools.SetActive(button.controls, true);

				Debug.Log(button.name);
			}
			
			else
			{
				button.sprite.color = inactiveColorButton;
				
				button.button.defaultColor = inactiveColorButton;

				button.bg.color = inactiveColorBg;
				
				NGUITools.SetActive(button.controls, false);
			}
		}
	}
}
