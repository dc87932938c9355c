using UnityEngine;

public class TurnOffGameplayGUI : MonoBehaviour {
	public GameObject gui;
	public GameObject panel;
	
	// Use this for initialization
	void Start () {
		panel = GameObject.Find("Objectives");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void TurnOFf() {
		gui.SetActive(false);
		panel.SetActive(false);
	}
}
