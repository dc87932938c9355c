/*
 * Colour strip picker on an NGUI texture. Presses and drags turn the touch height into a row, move
 * the currentColor marker there, sample the texture's left column and raise OnColorChanged.
 * SetColorPos works the other way: given a colour, it tints the strip in plain mode or picks the
 * hue in rainbow mode, then scans the cached pixels for a match to place the marker. Start must
 * have cached the pixels, which needs a readable texture, before SetColorPos runs.
 */
using UnityEngine;

public class ColorPicker : MonoBehaviour 
{
    public UISprite currentColor;

	public UITexture uiTexture;

    public int ImageWidth = 256;
    public int ImageHeight = 256;


	public Color color;

    public delegate void ColorChangedAction(Color color);

    public event ColorChangedAction OnColorChanged;

	float screenRatio;

	public bool isRainbow = false;

    Color[] pixels;
    // Use this for initialization
    void Start()
    {
        pixels = (uiTexture.mainTexture as Texture2D).GetPixels();
    }

	void OnPress()
	{
		FindPosition();
	}

	void OnDrag()
	{
		FindPosition();
	}

	public void FindPosition()
	{

		// Touch offset from the picker's own screen position; only y is used afterwards.
		Vector2 uiToScreen = UICamera.currentCamera.WorldToScreenPoint(transform.position);
		Vector2 pos = new Vector2(UICamera.lastTouchPosition.x - uiToScreen.x, UICamera.lastTouchPosition.y - uiToScreen.y);

		ChangeColor(pos);
	}

    public void ChangeColor(Vector2 pos)
    {
		// With widget height 200 and ImageHeight 256, yPos 100 samples row 100*1.28+1 = 129, and
		// the top (199) samples row 255.
		float yPos = Mathf.Clamp(pos.y, 0, uiTexture.height - 1);
		currentColor.transform.localPosition = new Vector3(0, yPos, 0);


		// Both modes sample the same pixel; only rainbow mode also tints the marker with it.
		if (isRainbow)
		{
			int y = (int)(yPos * ((float)ImageHeight / (float)uiTexture.height)) + 1;

            color = (uiTexture.mainTexture as Texture2D).GetPixel(0, y);
            currentColor.color = color;
           
		}
		else
		{
			int y = (int)(yPos * ((float)ImageHeight / (float)uiTexture.height)) + 1;

            color = (uiTexture.mainTexture as Texture2D).GetPixel(0, y);
		}

        // Throws NullReferenceException when no handler is subscribed.
        OnColorChanged(color);
    }

    public void SetColorPos(Color newColor)
    {
        ColorHSV hsv = new ColorHSV(newColor);
        // Pure red serves as the full-strength reference, with s 1 and v 1.
        ColorHSV hsvMax = new ColorHSV(Color.red);

        Color thisColor = newColor;
        if (!isRainbow)
        {
            float alpha = 1f;
            float uiSat = 1f;
            float val = 1f;
            float uiVal = hsvMax.v;
            // In plain mode a colour darker than v 1 becomes an opaque grey of its brightness, and
            // a full-brightness one becomes white with alpha equal to its saturation. E.g. v 0.6
            // gives (0.6,0.6,0.6,1), and s 0.4, v 1 gives white at alpha 0.4.
            if (hsv.v < hsvMax.v)
            {
                alpha = 1f;
                val = hsv.v;
            }
            else
            {
                alpha = hsv.s;
                val = hsvMax.v;
            }

            // Greys tint the strip mid grey (s 0, v 0.5). Any other colour tints it with its own
            // hue at full saturation and value.
            if (hsv.s == 0)
            {
                uiSat = 0;
                uiVal = 0.5f;
            }


            thisColor = new ColorHSV(0, 0, val, alpha).ToColor();
            uiTexture.color = new ColorHSV(hsv.h, uiSat, uiVal).ToColor();
            currentColor.color = (newColor);
        }
        else
        {
            if (hsv.s != 0)
            {
                thisColor = new ColorHSV(hsv.h, hsvMax.s, hsvMax.v).ToColor();
                currentColor.color = (thisColor);
            }
            else
            {
                // Greys in rainbow mode become 127/255 grey with the marker parked at the top of
                // the strip, and no scan runs.
                thisColor = new Color(127f / 255f, 127f / 255f, 127f / 255f);
                currentColor.transform.localPosition = new Vector3(0f, uiTexture.height, 0);
                currentColor.color = thisColor;
                Debug.Log("grayscale color");
                return;
            }
        }

		// Linear scan where the first exact match wins, on hue or on the whole colour; with no
		// match the marker stays put. E.g. i 33000 with ImageWidth 256 is row 128, which at height
		// 200 is 100 units.
		for (int i = 0; i < pixels.Length; i++)
		{
            if (isRainbow)
			{
                if (new ColorHSV(pixels[i]).h == new ColorHSV(thisColor).h)
                {
                    int y = i / ImageWidth;
                    currentColor.transform.localPosition = new Vector3(0, y * ((float)uiTexture.height / (float)ImageHeight), 0);
                    break;
                }
			}
            else
            {
                if (pixels[i] == thisColor)
                {
                    int y = i / ImageWidth;
                    currentColor.transform.localPosition = new Vector3(0, y * ((float)uiTexture.height / (float)ImageHeight), 0);
                    break;
                }
            }
		}
    }
}
