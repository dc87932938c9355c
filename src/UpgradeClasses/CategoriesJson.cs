/*
 * JSON shape of one category: its name and its groups.
 */
namespace UpgradeClasses
{
	public class CategoriesJson
	{
		public string CategoryName;
		public GroupsJson[] Groups;
	}
}
