// Stand-in for the engine's editor gizmos: nothing is drawn, each call is recorded as a line of text.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color;
		public static readonly List<string> drawn = new List<string>();

		public static void DrawLine(Vector3 from, Vector3 to)
		{
			drawn.Add("line " + from + " " + to);
		}

		public static void DrawIcon(Vector3 center, string name)
		{
			drawn.Add("icon " + name + " " + center);
		}
	}
}
