/*
 * Tutorial flags are parsed on first use from SaveManager's comma-separated string. Start copies
 * flags [0] and [1] into MainMenuButtons and shows or hides those tutorials. SaveState copies the
 * menu's flags back and writes all flags as "true"/"false" joined by commas.
 */
using System;
using UnityEngine;

// Tutorial flags kept in SaveManager's tutorial states: [0] truck, [1] home, [2] throttle.
public class TutorialGUI : MonoBehaviour
{
	private static TutorialGUI instance;
	public static TutorialGUI Instance
	{
		get
		{
			if (instance == null) instance = FindObjectOfType<TutorialGUI>();
			return instance;
		}
	}

	private bool[] states;

	bool[] States
	{
		get
		{
			// bool.Parse accepts "true"/"false" in any case and throws on other text; e.g.
			// "true,false,true" gives [true, false, true]. Index 2 needs at least three entries.
			if (states == null) states = Array.ConvertAll(SaveManager.LoadTutorialStates().Split(','), bool.Parse);
			return states;
		}
	}

	public bool ThrottleTutorialIsNeeded
	{
		get { return States[2]; }
		set
		{
			// Saving here also rewrites flags [0] and [1] from MainMenuButtons.
			States[2] = value;
			SaveState();
		}
	}

	void Start()
	{
		MainMenuButtons menu = MainMenuButtons.Instance;
		menu.truckTutorialIsNeeded = States[0];
		menu.homeTutorialIsNeeded = States[1];
		NGUITools.SetActive(menu.truckTutorial, menu.truckTutorialIsNeeded);
		NGUITools.SetActive(menu.homeTutorial, menu.homeTutorialIsNeeded);
	}

	public void SaveState()
	{
		// Going through States loads the array first, so the raw states field used below is never
		// null.
		States[0] = MainMenuButtons.Instance.truckTutorialIsNeeded;
		States[1] = MainMenuButtons.Instance.homeTutorialIsNeeded;
		SaveManager.SaveTutorialStates(string.Join(",", Array.ConvertAll(states, s => s ? "true" : "false")));
	}
}
