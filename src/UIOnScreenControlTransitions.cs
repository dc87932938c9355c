/*
 * A panel that appears with its tweens: Show turns this object on and plays its tweens from the
 * start, Hide turns it off.
 */
using UnityEngine;

public class UIOnScreenControlTransitions : MonoBehaviour
{
	public void Show()
	{
		NGUITools.SetActive(gameObject, true);
		foreach (UITweener tween in GetComponentsInChildren<UITweener>())
		{
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}

	public void Hide()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
