/*
 * Opens a menu entry by playing all of its child tweens forward and closes it by playing them in
 * reverse, each with its own duration. Opening asks the shared MainMenuItems to close the other
 * entries, moves the selection marker onto this entry and shows any on-screen control components
 * on it. MainMenuItems sets items in its own Start, so Open needs that to have run.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainMenuItem : MonoBehaviour
{
	public Transform defaultSelectedItem;
	/// <summary>
	/// Keeps Open from replaying the forward tweens; only Close clears it.
	/// </summary>
	private bool isOpen = false;
	
	[HideInInspector]
	public MainMenuItems items;
	public bool canBeBlockedByFullCart;
	public float openDuration = 0.4f;
	public float closeDuration = 0.1f;

	private List<UITweener> tweens = new List<UITweener>();

	// Use this for initialization
	void Start ()
	{
		tweens.AddRange (gameObject.GetComponentsInChildren<UITweener> ());
	}
	
	public void Open()
	{
		if (!isOpen) {
			// When the cart holds any cost and this entry is blockable, the cart opens instead and
			// the entry stays closed.
			if(PurchaseManager.shoppingCart.totalCost > 0 && canBeBlockedByFullCart)
			{
				ShoppingCartGUI.Instance.OpenCart();

			}else
			{

				isOpen = true;
				foreach (UITweener tween in tweens) {
					tween.duration = openDuration;
					tween.PlayForward ();
				}

				// Other entries are closed by comparing their names with the object currently
				// pressed in the UI.
				items.Close ();
				
				if (defaultSelectedItem != null) {
					if(SelectedMenuItem.instance == null)
						Debug.Log("instance is null");
					
					if(defaultSelectedItem == null)
						Debug.Log("default is null");
				}
				
				SelectedMenuItem.instance.SetPosition (transform);
				UIGroupOnScreenControls groupControl = gameObject.GetComponent<UIGroupOnScreenControls> ();
				if (groupControl != null) {
					groupControl.Show (0);
				}
				
				UIOnScreenControls onScreenControls = gameObject.GetComponent<UIOnScreenControls> ();
				if (onScreenControls != null) {
					onScreenControls.Show ();
				}
			}
		}


	}
	
	/// <summary>
	/// Works like Open but skips the cart check and closes the other entries by the given name, so
	/// it needs no current touch.
	/// </summary>
	public void Open(string name)
	{
		if (!isOpen) {
			isOpen = true;
			foreach (UITweener tween in tweens) {
				tween.duration = openDuration;
				tween.PlayForward ();
			}
			items.Close (name);
			if (defaultSelectedItem != null) {
				if(SelectedMenuItem.instance == null)
					Debug.Log("instance is null");
				
				if(defaultSelectedItem == null)
					Debug.Log("default is null");
			}
			
			SelectedMenuItem.instance.SetPosition (transform);
			UIGroupOnScreenControls groupControl = gameObject.GetComponent<UIGroupOnScreenControls> ();
			if (groupControl != null) {
				groupControl.Show (0);
			}
			
			UIOnScreenControls onScreenControls = gameObject.GetComponent<UIOnScreenControls> ();
			if (onScreenControls != null) {
				onScreenControls.Show ();
			}
		}
	}
	
	/// <summary>
	/// Close has no isOpen check, so calling it on a closed entry replays the reverse tweens with
	/// closeDuration.
	/// </summary>
	public void Close()
	{
		isOpen = false;
		foreach (UITweener tween in tweens) {
			tween.duration = closeDuration;
			tween.PlayReverse ();
		}
	}
}
