/*
 * Paint button for one truck part that shows the part's current SubstanceManager colour, no
 * brighter than the button's original sprite. Awake runs the base Start early so hsvV is known,
 * then waits one frame before reading the colour.
 */
using System.Collections;
using UnityEngine;
using Managers;

public class ColorPaintButtons : ColorMainMenuParts
{
	public ColorType type;
	public ColorCategory category;

	public Color color;

	/// <summary>
	/// Set by the Color_1 button; if several exist, the last one to wake wins.
	/// </summary>
	public static ColorPaintButtons colorBodyButton;

	private void Awake()
	{
		if (type == ColorType.Color_1)
		{
			colorBodyButton = this;
		}
		Start();
		StartCoroutine(InitColors());
	}

	IEnumerator InitColors()
	{
		yield return 0;
		switch (type)
		{
			case ColorType.Color_1:
				ColorChanged(SubstanceManager.colorBody);
				break;
			case ColorType.Metals:
				ColorChanged(SubstanceManager.colorMetal);
				break;
			case ColorType.Tubes:
				ColorChanged(SubstanceManager.colorTube);
				break;
			case ColorType.Links_and_axles:
				ColorChanged(SubstanceManager.colorAxle);
				break;
			case ColorType.Ring_Color:
				ColorChanged(SubstanceManager.colorRing);
				break;
			case ColorType.Spoke_Color:
				ColorChanged(SubstanceManager.colorSpoke);
				break;
			case ColorType.Bolt_Color:
				ColorChanged(SubstanceManager.colorBolt);
				break;
		}
	}

	static ColorPaintButtons selected;

	// A press hands the colour picker to this part: the colours picked then paint it.
	void OnClick()
	{
		ColorPicker picker = FindObjectOfType<ColorPicker>();
		if (selected != null)
			picker.OnColorChanged -= selected.PickerChanged;
		selected = this;
		picker.OnColorChanged += PickerChanged;
		picker.SetColorPos(color);
	}

	// A part's first colour change in a cart puts one paint item in it, at a style's flat price.
	void PickerChanged(Color newColor)
	{
		SubstanceManager.ChangeColor(type, newColor);
		ColorChanged(newColor);
		PurchaseManager.SelectUpgrade(CartPurchaseType.Paint, (int)type, 500);
	}

	public void ColorChanged(Color newColor)
	{
		color = newColor;
		ColorHSV hsv = new ColorHSV(newColor);
		// Caps brightness at the sprite's starting value. E.g. with hsvV 0.8, a white part shows
		// as 0.8 grey, while color keeps the true value.
		hsv.v = Mathf.Min(hsvV, hsv.v);
		hsv.a = 1f;

		SetColors(hsv.ToColor());
	}
}
