using UnityEngine;

public class ControlButtons : MonoBehaviour
{
	// The on-screen buttons named "Reset" and "EndChallenge"; EndChallenge shows only during a gate objective
	public static ControlButtons Reset;
	public static ControlButtons EndChallenge;

	public bool wasPressed;
	public float throttleAmount;

	protected void Awake()
	{
		if (name == "Reset")
		{
			Reset = this;
		}
		else if (name == "EndChallenge")
		{
			EndChallenge = this;
			gameObject.SetActive(false);
		}
	}

	protected void OnPress(bool isDown)
	{
		Pressed(isDown);
	}

	public virtual void Pressed(bool isDown)
	{
		wasPressed = isDown;
		if (isDown && this == EndChallenge)
		{
			OnScreenMessageManager.Instance.PausedRace();
		}
	}
}
