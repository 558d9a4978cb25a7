// Stand-in for the engine's UnityEngine.Object: a named thing that can be copied and destroyed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private string m_name;
		internal bool m_destroyed;

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		// As in the engine, a destroyed object tests false.
		public static implicit operator bool(Object obj)
		{
			return (object)obj != null && !obj.m_destroyed;
		}

		// What Resources.Load returns carries the host's builder: each copy is built anew.
		public static Object Instantiate(Object original)
		{
			return ((GameObject)original).m_builder();
		}

		public static void Destroy(Object obj)
		{
			obj.OnDestroyed();
		}

		internal virtual void OnDestroyed()
		{
			m_destroyed = true;
		}

		// Every component of the given type on an active object, in the order the objects were made.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject gameObject in Engine.s_gameObjects.FindAll(gameObject => gameObject.active))
			{
				foreach (Component component in gameObject.m_components)
				{
					if (type.IsInstanceOfType(component))
					{
						found.Add(component);
					}
				}
			}
			return found.ToArray();
		}
	}
}
