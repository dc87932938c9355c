using UnityEngine;

namespace UpgradeClasses
{
	public static class PartsSearch
	{
		public static Transform TemporaryPart;

		// Depth-first search below parent for the first object whose name contains partName.
		public static bool NameContains(string partName, Transform parent)
		{
			foreach (Transform child in parent)
			{
				if (child.name.Contains(partName))
				{
					TemporaryPart = child;
					return true;
				}
				if (NameContains(partName, child)) return true;
			}
			return false;
		}
	}
}
