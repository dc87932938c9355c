/*
 * Holds the winching flag that WinchButton toggles; EndWinch clears it without changing the
 * button's icons.
 */
using UnityEngine;

public class Winch : MonoBehaviour
{
	private static Winch instance;

	public bool isWinching;

	public static Winch Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<Winch>();
			}
			return instance;
		}
	}

	public void EndWinch()
	{
		isWinching = false;
	}
}
