/*
 * On start, adds a BreakablePiece to each direct child that has a ConfigurableJoint; deeper
 * descendants are skipped.
 */
using UnityEngine;

public class BreakablePieces : MonoBehaviour 
{

	void Start()
	{

		foreach(Transform child in transform)
		{
			if(child.gameObject.GetComponent<ConfigurableJoint>() != null )
			{
				child.gameObject.AddComponent<BreakablePiece>();
			}
		}
	}

}
