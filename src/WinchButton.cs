/*
 * Winch toggle: each press down flips Winch.isWinching, shows the matching on or off icon and
 * plays the winch sound.
 */
using UnityEngine;

public class WinchButton : ControlButtons
{
	public GameObject on;
	public GameObject off;

	private static WinchButton instance;

	/// <summary>
	/// Resets only the icons to off, not Winch.isWinching; the button is found on first call and
	/// cached.
	/// </summary>
	public static void TurnOffWinch()
	{
		if (instance == null)
		{
			instance = FindObjectOfType<WinchButton>();
		}
		NGUITools.SetActive(instance.on, false);
		NGUITools.SetActive(instance.off, true);
	}

	public override void Pressed(bool isDown)
	{
		base.Pressed(isDown);
		if (isDown)
		{
			Winch.Instance.isWinching = !Winch.Instance.isWinching;
			NGUITools.SetActive(on, Winch.Instance.isWinching);
			NGUITools.SetActive(off, !Winch.Instance.isWinching);
			GameplaySounds.Instance.PlayWinch();
		}
	}
}
