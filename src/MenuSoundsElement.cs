/*
 * When the object is pressed down, plays the click or woosh chosen by soundType; any other type
 * plays nothing.
 */
using UnityEngine;

public class MenuSoundsElement : MonoBehaviour
{
	public MenuSoundType soundType;
	
	void OnPress (bool isDown)
	{
		if (isDown) {
			PlaySound ();
		}
	}
	
	void PlaySound ()
	{
		switch (soundType) {
		case MenuSoundType.Click:
			MenuSounds.Instance.PlayClick ();
			break;
		case MenuSoundType.Woosh:
			MenuSounds.Instance.PlayWoosh ();
			break;
		}
		
	}
}
