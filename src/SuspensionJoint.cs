using UnityEngine;

// A joint of a SuspensionModel; IFS joints are named "Left"/"Right" and carry a wheel mount.
public class SuspensionJoint : MonoBehaviour
{
	public ConfigurableJoint configurableJoint;
	public IFSModel ifs;

	[HideInInspector]
	public Vector3 pos;
	[HideInInspector]
	public Quaternion rot;

	void Awake()
	{
		pos = transform.localPosition;
		rot = transform.localRotation;
	}
}
