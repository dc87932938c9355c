/*
 * On press, switches the menu camera to the view named by cameraName, unless this is a menu entry
 * that a nonempty cart blocks. Pressing Trucks or Home also hides that tutorial and saves the
 * tutorial state.
 */
using UnityEngine;

public class MenuCameraElement : MonoBehaviour {
	public string cameraName;
	
	void OnPress(bool isDown)
	{
		if (isDown) {
			if(gameObject.GetComponent<MainMenuItem>() != null)
				if(PurchaseManager.shoppingCart.totalCost > 0 && gameObject.GetComponent<MainMenuItem>().canBeBlockedByFullCart)
					return;

			if(gameObject.name.Equals("Trucks"))
			{
				NGUITools.SetActive(MainMenuButtons.Instance.truckTutorial, false);
				MainMenuButtons.Instance.truckTutorialIsNeeded = false;
				TutorialGUI.Instance.SaveState();
			}else if(gameObject.name.Equals("Home"))
			{
				NGUITools.SetActive(MainMenuButtons.Instance.homeTutorial, false);
				MainMenuButtons.Instance.homeTutorialIsNeeded = false;
				TutorialGUI.Instance.SaveState();
			}

			ChangeCamera ();
		}
	}
	
	public void ChangeCamera ()
	{
		MenuCameras.Instance.ChangeCamera (cameraName);
	}
}
