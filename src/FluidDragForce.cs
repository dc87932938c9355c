/*
 * Drags a rigidbody through mud, sand or water. FluidDragObject adds this component when an object
 * enters and calls SetFluidType, which copies one preset into forces. Each physics step then
 * pushes against the body's horizontal motion, with an occasional random wobble. Start uses the
 * rigidbody on this object or else the one on its parent, and FixedUpdate acts only once
 * hasRigidbody is set.
 */
using UnityEngine;

public class FluidDragForce : MonoBehaviour
{
	private Rigidbody rBody;
	private Transform trans;
	
	public bool hasRigidbody;
	
	public FluidType fluidType;
	public FluidForces forces;
	public FluidDragObject fluidObject;
	
	private Vector3 randomDirection = Vector3.zero;
	
	public struct FluidForces
	{
		public float lowSpeedThreshold;
		public float lowSpeedMultiplier;
		public float highSpeedMultiplier;
		public float randomDirectionFactor;
	}
	
	private struct Sand
	{
		public static float lowSpeedThreshold = 1.5f;
		public static float lowSpeedMultiplier = 3.0f;
		public static float highSpeedMultiplier = 4.0f;
		public static float randomDirectionFactor = 0.10f;
	}
	
	private struct Mud
	{
		public static float lowSpeedThreshold = 3.0f;
		public static float lowSpeedMultiplier = 400.0f;
		public static float highSpeedMultiplier = 2000.0f;
		public static float randomDirectionFactor = 2.0f;
			
	}
	
	private struct Water
	{
		public static float lowSpeedThreshold = 4.0f;
		public static float lowSpeedMultiplier = 100.0f;
		public static float highSpeedMultiplier = 1800.0f;
		public static float randomDirectionFactor = 1.0f;
	}
	
	void Start ()
	{
		trans = transform;
		rBody = rigidbody;
		if(rigidbody != null)
		{
			rBody = rigidbody;
			hasRigidbody = true;
		}
		else if(transform.parent.rigidbody != null)
		{
			rBody = transform.parent.rigidbody;
			hasRigidbody = true;
		}
	}
	
	void Update ()
	{

	}
	
	void FixedUpdate()
	{
		if(hasRigidbody)
		{
			// The integer Range excludes 60, so about one step in sixty picks a new wobble, with
			// each axis within plus or minus randomDirectionFactor.
			if(Random.Range(0,60) == 1)
			{
				randomDirection = new Vector3(Random.Range(-forces.randomDirectionFactor, forces.randomDirectionFactor), Random.Range(-forces.randomDirectionFactor, forces.randomDirectionFactor), Random.Range(-forces.randomDirectionFactor, forces.randomDirectionFactor));
			}
			
			// This compares squared speed, so Sand's threshold of 1.5 means speeds below about
			// 1.22 units per second.
			if(rBody.velocity.sqrMagnitude < forces.lowSpeedThreshold)
			{
				// In the slow case the force is proportional to horizontal velocity, so it fades
				// as the body comes to rest.
				rBody.AddForce((new Vector3(-rBody.velocity.x, 0f, -rBody.velocity.z) + randomDirection) * forces.lowSpeedMultiplier, ForceMode.Force);
			}
			else
			{
				// The fast case uses the unit direction, which gives a push of fixed size whatever
				// the speed.
				rBody.AddForceAtPosition((new Vector3(-rBody.velocity.normalized.x, 0f, -rBody.velocity.normalized.z) + randomDirection) * forces.highSpeedMultiplier, trans.position, ForceMode.Force);
			}
		}
	}
	
	public void SetFluidType(FluidType fluidType)
	{
		this.fluidType = fluidType;
		
		// Any other FluidType value leaves forces unchanged.
		switch(fluidType)
		{
		case FluidType.Mud:
			forces.lowSpeedThreshold = Mud.lowSpeedThreshold;
			forces.lowSpeedMultiplier = Mud.lowSpeedMultiplier;
			forces.highSpeedMultiplier = Mud.highSpeedMultiplier;
			forces.randomDirectionFactor = Mud.randomDirectionFactor;
			break;
		case FluidType.Sand:
			forces.lowSpeedThreshold = Sand.lowSpeedThreshold;
			forces.lowSpeedMultiplier = Sand.lowSpeedMultiplier;
			forces.highSpeedMultiplier = Sand.highSpeedMultiplier;
			forces.randomDirectionFactor = Sand.randomDirectionFactor;
			break;
		case FluidType.Water:
			forces.lowSpeedThreshold = Water.lowSpeedThreshold;
			forces.lowSpeedMultiplier = Water.lowSpeedMultiplier;
			forces.highSpeedMultiplier = Water.highSpeedMultiplier;
			forces.randomDirectionFactor = Water.randomDirectionFactor;
			break;
		}
	}
}
