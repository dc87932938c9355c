/*
 * Per-category state read by PartsCategoryGUI: its category, selected group index, in-use flag,
 * camera name and purchase type.
 */
using UnityEngine;

public class PartsCategoryGuiElement : MonoBehaviour 
{
	public UpgradeClasses.Category category;
	public int index;
	public bool inUse;
	public string menuCameraName;
	public CartPurchaseType type;
	
	void Start ()
    {
	        
	}
}
