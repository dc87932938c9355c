/*
 * Inspector data for one suspension variant: axle, width ratio, default height and width indices,
 * options and joints. Awake records the starting local position of this object and, when set, of
 * the base model bone.
 */
using UnityEngine;
using System.Collections.Generic;

// One suspension variant of a truck; its wheels are re-parented under its rigidbody.
public class SuspensionModel : MonoBehaviour
{
	public GameObject model;
	public Transform axle;
	public float axleMultiplier = 1f;
	public float widthRatio = 1f;
	public int defaultHeightIndex;
	public int defaultWidthIndex;
	public SuspensionOptions suspensionOptions = new SuspensionOptions();
	public List<SuspensionJoint> suspensionJoints = new List<SuspensionJoint>();

	public Transform suspensionBaseModelBone;
	public float suspensionBaseModelAdsjustment = 1f;
	public float suspensionBaseModelAddition;

	[HideInInspector]
	public Vector3 originalPos;
	[HideInInspector]
	public Vector3 originalsuspensionBaseModelBonePos;

	void Awake()
	{
		originalPos = transform.localPosition;
		// The base bone is optional; without it the recorded bone position stays Vector3.zero.
		if (suspensionBaseModelBone != null)
		{
			originalsuspensionBaseModelBonePos = suspensionBaseModelBone.localPosition;
		}
	}
}
