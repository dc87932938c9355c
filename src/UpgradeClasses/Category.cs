/*
 * Runtime category: a name and its groups, filled after construction.
 */
using System.Collections.Generic;

namespace UpgradeClasses
{
	public class Category
	{
		public string name;
		public List<Group> groups = new List<Group>();

		public Category(string name)
		{
			this.name = name;
		}
	}
}
