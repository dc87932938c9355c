/*
 * Lets a jointed part loosen and then break off. Start makes the joint unbreakable and locks
 * angular X. A first collision faster than 10 relative speed allows limited angular X movement,
 * and a later one lowers break force and torque to 20. Once the joint breaks, Update unparents the
 * piece, sets its layer to 0 and removes this script.
 */
using UnityEngine;

public class BreakablePiece : MonoBehaviour 
{
	private ConfigurableJoint joint;
	private bool isLoose;

	void Start()
	{
		joint = gameObject.GetComponent<ConfigurableJoint>();
		joint.breakForce = joint.breakTorque = Mathf.Infinity;
		joint.angularXMotion = ConfigurableJointMotion.Locked;
	}

	void Update()
	{
		if(joint == null)
		{
			transform.parent = null;
			gameObject.layer = 0;
			Destroy(this);
		}
	}

	void OnCollisionEnter(Collision col)
	{
		if(col.relativeVelocity.magnitude > 10.0f && joint)
		{
			if(!isLoose)
			{
				joint.angularXMotion = ConfigurableJointMotion.Limited;
				isLoose = true;
			}
			else
			{
				joint.breakForce = joint.breakTorque = 20.0f;
			}
		}
	}
}
