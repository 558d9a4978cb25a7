// Stand-in for the engine's GameObject: a named, activatable holder of components, in a parent/child
// hierarchy kept by Transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal Func<GameObject> m_builder;
		private Transform m_transform;
		private bool m_active = true;

		public GameObject(string name)
		{
			this.name = name;
			m_transform = AddComponent<Transform>();
			Engine.s_gameObjects.Add(this);
		}

		public Transform transform
		{
			get { return m_transform; }
		}

		// True while this object and all its parents are active.
		public bool active
		{
			get { return m_active && (m_transform.parent == null || m_transform.parent.gameObject.active); }
		}

		// A new behaviour is woken and started by the next frame step, as in a freshly loaded scene.
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.m_gameObject = this;
			m_components.Add(component);
			if (component is MonoBehaviour)
			{
				Engine.s_pending.Add(component as MonoBehaviour);
			}
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component component in m_components)
			{
				if (component is T)
				{
					return (T)component;
				}
			}
			return null;
		}

		public void SetActiveRecursively(bool state)
		{
			if (m_active != state)
			{
				m_active = state;
				SendToStarted(state ? "OnEnable" : "OnDisable");
			}
			foreach (Transform child in m_transform.m_children.ToArray())
			{
				child.gameObject.SetActiveRecursively(state);
			}
		}

		// Calls the named method, public or not, on each component that has it.
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			foreach (Component component in m_components.ToArray())
			{
				Engine.Send(component, methodName, value);
			}
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			SendMessage(methodName, parameter, options);
			foreach (Transform child in m_transform.m_children.ToArray())
			{
				child.gameObject.BroadcastMessage(methodName, parameter, options);
			}
		}

		// Behaviours still waiting for their first step get OnEnable from the step instead.
		private void SendToStarted(string message)
		{
			foreach (Component component in m_components.ToArray())
			{
				if (component is MonoBehaviour && !Engine.s_pending.Contains(component as MonoBehaviour))
				{
					Engine.Send(component, message, null);
				}
			}
		}

		internal override void OnDestroyed()
		{
			if (m_active)
			{
				SendToStarted("OnDisable");
			}
			base.OnDestroyed();
			foreach (Component component in m_components)
			{
				component.m_destroyed = true;
			}
			Engine.s_gameObjects.Remove(this);
			foreach (Transform child in m_transform.m_children.ToArray())
			{
				child.gameObject.OnDestroyed();
			}
		}
	}
}
