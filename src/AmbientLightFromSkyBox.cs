/*
 * Averages the red, green and blue channels over every pixel of a texture into one Color32 whose
 * alpha is zero.
 */
using UnityEngine;

public class AmbientLightFromSkyBox : MonoBehaviour {


	Color32 AverageColorFromTexture( Texture2D tex)
	{
		Color32[] texColors = tex.GetPixels32();
		int total = texColors.Length;
		
		float r = 0;
		float g = 0;      
		float b = 0;
		
		// The channels are summed in floats so the totals never wrap at 255; for example, red
		// values 100 and 200 sum to 300, and dividing by 2 gives 150.
		for(int i = 0; i < total; i++)
		{
			
			r += texColors[i].r;
			
			g += texColors[i].g;
			
			b += texColors[i].b;
			
		}
		
		return new Color32((byte)(r / total),(byte)(g / total),(byte)(b / total), 0);
	}
}
