using UnityEngine;

// Wheel mount of an independent front suspension joint; position is the wheel's local offset.
public class IFSModel : MonoBehaviour
{
	public Vector3 position;
	public Transform wheel;
}
