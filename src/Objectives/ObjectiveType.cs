/*
 * Kinds of objective a GateObjective records in its gateType.
 */
namespace Objectives
{
	public enum ObjectiveType
	{
		TimedGate,
		ChallengeGate,
		Secret
	}
}
