using UnityEngine;

public class Flags : MonoBehaviour
{
	// Stands the flags at the start gate, facing the next gate
	public void PlaceFlags(Transform startGate, Transform nextGate)
	{
		gameObject.SetActive(true);
		transform.position = startGate.position;
		transform.LookAt(nextGate);
	}

	public void TurnOff()
	{
		gameObject.SetActive(false);
	}
}
