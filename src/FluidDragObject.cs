/*
 * A trigger volume that adds a FluidDragForce tagged with itself to each object that enters. On
 * exit it removes only the components tagged with itself, so overlapping volumes keep their own
 * drag.
 */
using UnityEngine;

public class FluidDragObject : MonoBehaviour
{
	public FluidType fluidType;
	
	void Start()
	{
	}
	
	void Update ()
	{
	}
	
	void OnTriggerEnter(Collider col)
	{
		FluidDragForce dragForce = col.gameObject.AddComponent<FluidDragForce>();
		dragForce.SetFluidType(fluidType);
		dragForce.fluidObject = this;
	}
	
	void OnTriggerExit(Collider col)
	{
		FluidDragForce[] forces = col.gameObject.GetComponents<FluidDragForce>();
		foreach(FluidDragForce force in forces)
		{
			if(force.fluidObject == this)
				Destroy(force);
		}
	}
}
