/*
 * HSV colour with conversions to and from Unity Color. h is in degrees 0..360, or -1 for greys and
 * black, while s, v and a run 0..1. The Color constructor picks the hue sector from the strongest
 * channel, and ToColor maps the sector back to RGB.
 */
using UnityEngine;

public class ColorHSV
{
	public float h, s, v, a;

	public ColorHSV(float h, float s, float v)
	{
		this.h = h;
		this.s = s;
		this.v = v;
		this.a = 1;
	}

	public ColorHSV(float h, float s, float v, float a)
	{
		this.h = h;
		this.s = s;
		this.v = v;
		this.a = a;
	}

	public ColorHSV(Color color)
	{
		float min = Mathf.Min(Mathf.Min(color.r, color.g), color.b);
		float max = Mathf.Max(Mathf.Max(color.r, color.g), color.b);
		float delta = max - min;

		v = max;
		// Black: saturation and hue are undefined, so they are marked s 0 and h -1.
		if (!Mathf.Approximately(max, 0))
		{
			s = delta / max;
		}
		else
		{
			//r = g = b = 0
			s = 0;
			h = -1;
			return;
		}

		if (Mathf.Approximately(min, max))
		{
			v = max;
			s = 0;
			h = -1;
			return;
		}

		if (color.r == max)
		{
			// Hue is measured in sixths: red-max gives -1..1, green 1..3, blue 3..5. E.g. (1, 0.5,
			// 0) gives 0.5, times 60 is 30°.
			h = (color.g - color.b)/delta;
		}
		else if (color.g == max)
		{
			h = 2 + (color.b - color.r)/delta;
		}
		else
		{
			h = 4 + (color.r - color.g)/delta;
		}

		h *= 60;
		if (h < 0)
		{
			h += 360;
		}
	}

	public Color ToColor()
	{
		if (s == 0)
		{
			return new Color(v, v, v, a);
		}

		// Sector i runs 0..5. E.g. h 30, s 1, v 1 gives i 0 and f 0.5, so r is 1, g is c4 0.5 and
		// b is 0, the same orange as above.
		float hh = h/60;
		int i = (int)Mathf.Floor(hh);
		float f = hh - i;

		float c1 = v;
		float c2 = v*(1 - s);
		float c3 = v*(1 - s*f);
		float c4 = v*(1 - s*(1 - f));

		Color result = new Color(0, 0, 0, a);

		switch (i)
		{
			case 0:
				result.r = c1;
				result.g = c4;
				result.b = c2;
				break;
			case 1:
				result.r = c3;
				result.g = c1;
				result.b = c2;
				break;
			case 2:
				result.r = c2;
				result.g = c1;
				result.b = c4;
				break;
			case 3:
				result.r = c2;
				result.g = c3;
				result.b = c1;
				break;
			case 4:
				result.r = c4;
				result.g = c2;
				result.b = c1;
				break;
			default:
				result.r = c1;
				result.g = c2;
				result.b = c3;
				break;
		}

		return result;
	}

	public static Color GetRandomColor(float h, float s, float v)
	{
		ColorHSV hsv = new ColorHSV(h, s, v);
		return hsv.ToColor();
	}
}
