/*
 * MonoBehaviour whose Start and per-frame Update hooks hold no code.
 */
using UnityEngine;

public class ScriptExample : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
