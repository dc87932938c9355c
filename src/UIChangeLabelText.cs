/*
 * Swaps the text of the label on this object to one of its stored texts.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIChangeLabelText : MonoBehaviour
{
	public List<string> texts = new List<string>();

	public void ChangeText(int index)
	{
		GetComponent<UILabel>().text = texts[index];
	}
}
