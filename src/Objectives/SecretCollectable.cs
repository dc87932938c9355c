/*
 * A secret pickup that reports itself to ObjectiveManager.OnSecret when a FrontGateCollider-layer
 * collider enters its trigger.
 */
using UnityEngine;

namespace Objectives
{
	public class SecretCollectable : MonoBehaviour, ISingularObjective
	{
		public int singularID;

		public int SingularID
		{
			get{return singularID;}
		}

		void OnTriggerEnter(Collider col)
		{
			if(col.gameObject.layer == LayerMask.NameToLayer("FrontGateCollider"))
			{
				ObjectiveManager.OnSecret(this);
			}
		}
	}
}
