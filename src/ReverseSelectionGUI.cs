/*
 * Cycles through a list of reverse-control modes, showing only the selected menu entry and its
 * matching control object. The drivetrain's autoReverse is turned on only for mode 0. The chosen
 * index comes from the saved ControlSettings and is passed back to them on each change.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReverseSelectionGUI : MonoBehaviour {
	private static ReverseSelectionGUI instance;
	public static ReverseSelectionGUI Instance {
		get {
			if(instance == null) {
				instance = FindObjectOfType (typeof (ReverseSelectionGUI)) as ReverseSelectionGUI;
			}
			return instance;
		}
	}

	public List<GameObject> menuSelections;
	public List<GameObject> controls;

	private int reverseIndex = 0;

	void Awake () {
		// Clearing the cache makes the Instance getter search again with FindObjectOfType, instead
		// of returning a component from an earlier scene.
		instance = null;
	}

	// Use this for initialization
	void Start () {
		Init ();
	}

	public void Init() {
		ControlSettings controlSettings = SaveManager.LoadControlSettings();
		// When no settings are saved yet, default settings are saved and the index stays at 0.
		if (controlSettings != null) {
			reverseIndex = controlSettings.GetReverse();
		} else {
			SaveManager.SaveControlSettings (new ControlSettings());
		}
		
		for(int i = 0; i < menuSelections.Count; i++) { 
			if(i == reverseIndex) {
				NGUITools.SetActive(menuSelections[i], true);
				// The controls list may be shorter than menuSelections or hold empty entries.
				// Those indices only toggle the menu entry.
				if(i <= controls.Count - 1 && controls[i]) {
					NGUITools.SetActive(controls[i], true);
				}
			}
			else {
				NGUITools.SetActive(menuSelections[i], false);
				if(i <= controls.Count - 1 && controls[i]) {
					NGUITools.SetActive(controls[i], false);
				}
			}
			
			if(reverseIndex == 0) {
				TruckMainSlave.Instance.drivetrain.autoReverse = true;
			}
			else {
				TruckMainSlave.Instance.drivetrain.autoReverse = false;
			}
		}
	}

	public void IncrementReverse() {
		reverseIndex++;
		// Wraps around both ways: with three entries, incrementing from 2 gives 0 and decrementing
		// from 0 gives 2.
		if(reverseIndex > menuSelections.Count - 1) {
			reverseIndex = 0;
		}
		SetReverse();
	}

	public void DecrementReverse() {
		reverseIndex--;
		if(reverseIndex < 0) {
			reverseIndex = menuSelections.Count - 1;
		}
		SetReverse();
	}

	public void SetReverse() {
		for(int i = 0; i < menuSelections.Count; i++) { 
			if(i == reverseIndex) {
				NGUITools.SetActive(menuSelections[i], true);
				if(i <= controls.Count - 1 && controls[i]) {
					NGUITools.SetActive(controls[i], true);
				}
			}
			else {
				NGUITools.SetActive(menuSelections[i], false);
				if(i <= controls.Count - 1 && controls[i]) {
					NGUITools.SetActive(controls[i], false);
				}
			}

			if(reverseIndex == 0) {
				TruckMainSlave.Instance.drivetrain.autoReverse = true;
			}
			else {
				TruckMainSlave.Instance.drivetrain.autoReverse = false;
			}
		}

		// The new index is written into the freshly loaded ControlSettings through SetReverse.
		ControlSettings controlSettings = SaveManager.LoadControlSettings ();
		controlSettings.SetReverse (reverseIndex);
	}
}
