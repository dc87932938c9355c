/*
 * Runtime group: a name and the part GameObjects in it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UpgradeClasses
{
	public class Group
	{
		public string name;
		public List<GameObject> parts = new List<GameObject>();

		public Group(string name)
		{
			this.name = name;
		}
	}
}
