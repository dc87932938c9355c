/*
 * ObjectiveArrow finds its instance on demand, and FireAnimation plays the UIPlayTween on its own
 * object forward.
 */
using UnityEngine;

public class ObjectiveArrow : MonoBehaviour
{
	private static ObjectiveArrow instance;

	public static ObjectiveArrow Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<ObjectiveArrow>();
			}
			return instance;
		}
	}

	public void FireAnimation()
	{
		GetComponent<UIPlayTween>().Play(true);
	}
}
