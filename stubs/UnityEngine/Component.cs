// Stand-in for the engine's Component and MonoBehaviour: a part of a GameObject. Behaviours get their
// messages (Awake, OnEnable, Start, Update, ...) from Engine's frame step, found by name.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject
		{
			get { return m_gameObject; }
		}

		public Transform transform
		{
			get { return m_gameObject.transform; }
		}

		public override string name
		{
			get { return m_gameObject.name; }
			set { m_gameObject.name = value; }
		}

		public T GetComponent<T>() where T : Component
		{
			return m_gameObject.GetComponent<T>();
		}

		internal override void OnDestroyed()
		{
			base.OnDestroyed();
			m_gameObject.m_components.Remove(this);
		}
	}

	public class MonoBehaviour : Component
	{
	}
}
