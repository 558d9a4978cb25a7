// Stand-in for the engine's Resources: a path loads what the host registered under it, an object that
// Object.Instantiate builds anew each time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		private static Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();

		// Host: the builder makes one copy of the prefab in the scene.
		public static void Register(string path, Func<GameObject> builder)
		{
			GameObject prefab = new GameObject(path);
			Engine.s_gameObjects.Remove(prefab);
			prefab.m_builder = builder;
			s_prefabs[path] = prefab;
		}

		public static Object Load(string path)
		{
			GameObject prefab;
			s_prefabs.TryGetValue(path, out prefab);
			return prefab;
		}
	}
}
