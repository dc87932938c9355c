/*
 * Base gate: when a collider on the FrontGateCollider layer enters its trigger, it reports itself
 * to ObjectiveManager.OnGateHit; TimedGate and ChallengeGate inherit this handler and add reward
 * data.
 */
using UnityEngine;

namespace Objectives
{
	public class GateObjective : MonoBehaviour
	{
		public int gateID;
		public int GroupID;
		public ObjectiveType gateType;
		public bool isStart;
		public bool isFinish;
		public GameObject startIcon;
		public UILabel objectiveNumberLabel;

		public int GateID
		{
			get{return gateID;}
		}

		protected void OnTriggerEnter(Collider col)
		{
			if(col.gameObject.layer == LayerMask.NameToLayer("FrontGateCollider"))
			{
				ObjectiveManager.OnGateHit(this);
			}
		}
	}
}
