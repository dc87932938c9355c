/*
 * A pickup that reports itself to ObjectiveManager.OnCollectable when a collider on the
 * FrontGateCollider layer enters its trigger.
 */
using UnityEngine;

namespace Objectives
{
	public class Collectable : MonoBehaviour, ISingularObjective
	{
		public int singularID;
		public bool isActive;

		public int SingularID
		{
			get{return singularID;}
		}

		void OnTriggerEnter(Collider col)
		{
			if(col.gameObject.layer == LayerMask.NameToLayer("FrontGateCollider"))
			{
				ObjectiveManager.OnCollectable(this);
			}
		}
	}
}
