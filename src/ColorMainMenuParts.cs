/*
 * Applies one colour to an NGUI sprite and to every UIButton state. Start takes both from this
 * object and records the sprite's starting brightness in hsvV, which subclasses use as a ceiling.
 */
using UnityEngine;

public class ColorMainMenuParts : MonoBehaviour {

	public UISprite uiSprite;
	public UIButton uiButton;

	public float hsvV;

	public void SetColors(Color color)
	{
		uiSprite.color = color;
		uiButton.disabledColor = color;
		uiButton.pressed = color;
		uiButton.defaultColor = color;
		uiButton.hover = color;
	}

	public void Start()
	{
		uiSprite = this.gameObject.GetComponent<UISprite>();
		uiButton = this.gameObject.GetComponent<UIButton>();

		ColorHSV hsv = new ColorHSV(uiSprite.color);
		hsvV = hsv.v;
	}
}
