/*
 * JSON shape of one group: its array of part strings.
 */
namespace UpgradeClasses
{
	public class GroupsJson
	{
		public string[] Parts;
	}
}
