// Stand-in for the engine's editor menu attribute: it only carries the menu path.
using System;

namespace UnityEngine
{
	public class AddComponentMenuAttribute : Attribute
	{
		public AddComponentMenuAttribute(string menuName)
		{
		}
	}
}
