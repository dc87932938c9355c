/*
 * MainMenuButtons caches the first instance FindObjectOfType returns and holds the main-menu flag,
 * the two tutorial objects and whether each tutorial is still needed.
 */
using UnityEngine;

// Main menu state and its truck/home tutorial objects.
public class MainMenuButtons : MonoBehaviour
{
	private static MainMenuButtons instance;
	public static MainMenuButtons Instance
	{
		get
		{
			if (instance == null) instance = FindObjectOfType<MainMenuButtons>();
			return instance;
		}
	}

	public bool isInMainMenu = true;

	public GameObject truckTutorial;
	public GameObject homeTutorial;
	public bool truckTutorialIsNeeded = true;
	public bool homeTutorialIsNeeded = true;
}
