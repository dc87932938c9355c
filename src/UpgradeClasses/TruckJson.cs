/*
 * JSON root for a truck: its categories, each holding groups.
 */
namespace UpgradeClasses
{
	public class TruckJson
	{
		public CategoriesJson[] Categories;
	}
}
