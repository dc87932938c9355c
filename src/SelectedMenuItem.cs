/*
 * Draws a pulsing highlight frame around the selected UI widget by reparenting itself under that
 * widget. Its size is the widget's size plus additionalSize.
 */
using UnityEngine;

public class SelectedMenuItem : MonoBehaviour {

	[HideInInspector]
	public static SelectedMenuItem instance; 

	public int colorChangeSpeed = 10;
	public float colorOpacity = 0.5f;

	public Vector2 additionalSize = new Vector2 (15f, 15f);

	private UISprite uiSprite;
	public bool isColor;

	void Awake () {
		uiSprite = gameObject.GetComponent<UISprite>();
		// Only the non-color variant registers itself in the static instance.
		if (!isColor) {
			instance = this;
		}

		uiSprite.color = new Color(1,1,1, colorOpacity);
	}

	void Update () {
		// PingPong moves lerp between 0 and 1 and back, so the sprite pulses from black to white
		// at a fixed opacity. A speed of 10 gives a full cycle every 0.2 seconds.
		float lerp = Mathf.PingPong(Time.time * colorChangeSpeed, 1);
		uiSprite.color = new Color(lerp, lerp, lerp, colorOpacity);
		uiSprite.type = UISprite.Type.Simple;
	}

	public void SetPosition() {
		// Reads the object pressed in the current touch, so this overload is meant to be called
		// from a UICamera input event.
		transform.parent = UICamera.currentTouch.pressed.transform;
		transform.localPosition = Vector3.zero;
		uiSprite.width = (int) (UICamera.currentTouch.pressed.GetComponent<UISprite>().localSize + additionalSize).x;
		uiSprite.height = (int) (UICamera.currentTouch.pressed.GetComponent<UISprite>().localSize + additionalSize).y;
	}

	public void SetPosition(Transform selectedItem) {
		if (selectedItem == null) {
			return;
		}

		if (uiSprite == null) {
			uiSprite = gameObject.GetComponent<UISprite>();
		}
		transform.parent = selectedItem;
		transform.localPosition = Vector3.zero;
		// For example, a 100 by 40 widget with the default additionalSize gives a 115 by 55 frame.
		uiSprite.width = (int) (selectedItem.GetComponent<UISprite>().localSize + additionalSize).x;
		uiSprite.height = (int) (selectedItem.GetComponent<UISprite>().localSize + additionalSize).y;
	}
}
