using System.Collections.Generic;

namespace UpgradeClasses
{
	public class UpgradePricesJson
	{
		public int IFS;
		public int RimSize;
		public int RimStyle;
		public int SuspensionHeight;
		public int SuspensionWidth;
		public int TiresHeight;
		public int TireStyle;
		public int TireWidth;
		// Body part prices keyed by the part number in the part's name.
		public Dictionary<string, int> BodyParts = new Dictionary<string, int>();

		public int GetBodyPartPrice(string partNo)
		{
			int price;
			BodyParts.TryGetValue(partNo, out price);
			return price;
		}
	}
}
