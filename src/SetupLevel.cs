/*
 * Scene-wide holder of the gate colour materials, a dirt physic material, the home objects and a
 * level-loaded flag, reached through Instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class SetupLevel : MonoBehaviour
{
	private static SetupLevel instance;

	public Material whiteGate;
	public Material greenGate;
	public Material blueGate;
	public Material orangeGate;
	public Material redGate;
	public PhysicMaterial dirt;
	public List<GameObject> homeObjects = new List<GameObject>();
	public bool isLevelLoaded;

	public static SetupLevel Instance
	{
		get
		{
			if (instance == null)
			{
				// Searched for on first access, then cached in the static field.
				instance = FindObjectOfType<SetupLevel>();
			}
			return instance;
		}
	}
}
