/*
 * Holds a map marker's icon sprite and number label, both looked up on this object at Start.
 */
using UnityEngine;

public class MinimapMarker : MonoBehaviour 
{
	public UISprite icon;
	public UILabel number;


	void Start ()
	{
		icon = GetComponent<UISprite>();
		number = GetComponentInChildren<UILabel>();
	}
}
