/*
 * Shows a loading screen made of two labels and a bar whose child tick sprites light up in
 * proportion to progress. Start caches the bar's children in order, so Increment and Reset depend
 * on Start having run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadingWorld : MonoBehaviour
{
	public UILabel bw;
	public UILabel pw;
	public UISprite circle;
	public float fillAmount = 0;
	public GameObject bar;
	public bool shouldSpin = true;
	public float fillSpeed = 0.1f;
	private List<GameObject> ticks = new List<GameObject> ();
	// Use this for initialization
	void Start ()
	{
		foreach (Transform tick in bar.transform) {
			ticks.Add (tick.gameObject);
		}
	}
	
	/// <summary>
	/// Maps progress in 0..1 onto 30 ticks. For example, 0.5 becomes 15, so ticks 0 to 14 are
	/// enabled and 15 to 29 disabled. The bar needs at least 30 children.
	/// </summary>
	public void Increment(float value)
	{
		value *= 30;
		for (int i = 0; i < 30; i++) {
			if (i < value) {
				ticks[i].GetComponent<UISprite>().enabled = true;
			}
			else
			{
				ticks[i].GetComponent<UISprite>().enabled = false;

			}
		}
	}

	public void Show()
	{
		bw.enabled = true;
		pw.enabled = true;
		bar.SetActive (true);
	}

	IEnumerator ShowIE()
	{
		yield return new WaitForSeconds(0.5f);
		bw.enabled = true;
		pw.enabled = true;
		bar.SetActive (true);

	}

	public void Reset()
	{
		for (int i = 0; i < 30; i++) {
			ticks[i].GetComponent<UISprite>().enabled = false;
		}
		bar.SetActive (false);
		bw.enabled = false;
		pw.enabled = false;
	}
}
