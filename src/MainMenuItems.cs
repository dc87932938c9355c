/*
 * Keeps the main menu entries together. Start links each entry back here and collects its color
 * component. Close leaves one entry open and closes the rest, and ColorChanged repaints the
 * collected parts from one base color. Instance falls back to a scene search until Start assigns
 * it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MainMenuItems : MonoBehaviour
{
	private static MainMenuItems instance;	
	
	public MainMenuItem defaultItem;
	public List<MainMenuItem> items;
	public Color mainColor;
	private Color oldColor;

	
	/// <summary>
	/// Filled in Start with one element per entry, in the same order as items; an element is null
	/// if its entry lacks ColorMainMenuParts.
	/// </summary>
	public List<ColorMainMenuParts> colors = new List<ColorMainMenuParts>();
	
	public static MainMenuItems Instance {
		get {
			if (instance == null) {
				instance = GameObject.FindObjectOfType (typeof(MainMenuItems)) as MainMenuItems;
			}
			
			return instance;
		}
	}

	// Use this for initialization
	void Start ()
	{
		instance = this;
		
		foreach (MainMenuItem item in items) {
			item.items = this;
			ColorMainMenuParts c = item.GetComponent<ColorMainMenuParts> ();
			colors.Add (c);
		}
	}
	
	public void TurnOnDefualtItem ()
	{
		defaultItem.Open(defaultItem.name);
		
		defaultItem.GetComponent<MenuCameraElement> ().ChangeCamera ();
		
		
	}
	
	/// <summary>
	/// Repaints only when the color differs from the last one applied. Each part keeps the base hue
	/// and saturation but takes its own brightness from hsvV, with full opacity.
	/// </summary>
	public void ColorChanged (Color newColor)
	{
		mainColor = newColor;
		
		if (mainColor != oldColor) {
			oldColor = mainColor;
			foreach (ColorMainMenuParts c in colors) {
				ColorHSV colorHSV = new ColorHSV(mainColor);
				colorHSV.v = c.hsvV;
				colorHSV.a = 1;
				
				c.SetColors (colorHSV.ToColor());
			}
		}
	}
	
	public void Close ()
	{
		foreach (MainMenuItem item in items) {
			// The entry whose name matches the currently pressed object stays open, so this relies
			// on UICamera.currentTouch being set during a press.
			if (!UICamera.currentTouch.pressed.name.Equals (item.name)) {
				item.Close ();
				
				UIGroupOnScreenControls groupControl = item.GetComponent<UIGroupOnScreenControls> ();
				if (groupControl != null) {
					groupControl.HideAll ();
				}
				UIOnScreenControls onScreenControls = item.GetComponent<UIOnScreenControls> ();
				if (onScreenControls != null) {
					onScreenControls.HideAll ();
				}
			}
		}
	}

	/// <summary>
	/// Needs no touch: only the entry whose GameObject name equals name is skipped.
	/// </summary>
	public void Close (string name)
	{
		foreach (MainMenuItem item in items) {
			if (!name.Equals (item.name)) {
				item.Close ();

				UIGroupOnScreenControls groupControl = item.GetComponent<UIGroupOnScreenControls> ();
				if (groupControl != null) {
					groupControl.HideAll ();
				}
				UIOnScreenControls onScreenControls = item.GetComponent<UIOnScreenControls> ();
				if (onScreenControls != null) {
					onScreenControls.HideAll ();
				}
			}
		}
	}
}
