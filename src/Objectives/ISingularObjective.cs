/*
 * Gives Collectable and SecretCollectable a common read-only SingularID.
 */
namespace Objectives
{
	public interface ISingularObjective
	{
		int SingularID { get; }
	}
}
