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
		FluidDragForce temp = col.gameObject.AddComponent<FluidDragForce>();
		temp.SetFluidType(fluidType);
		temp.fluidObject = this;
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
