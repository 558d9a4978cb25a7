// Stand-in for the engine's Transform: world position, rotation as Euler angles in degrees, scale, and
// the parent/child hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal List<Transform> m_children = new List<Transform>();
		private Transform m_parent;

		public Vector3 position;
		public Vector3 eulerAngles;
		public Vector3 localScale = new Vector3(1.0f, 1.0f, 1.0f);

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				if (m_parent != null)
				{
					m_parent.m_children.Remove(this);
				}
				m_parent = value;
				if (m_parent != null)
				{
					m_parent.m_children.Add(this);
				}
			}
		}

		// The engine turns about Z, then X, then Y; only X and Y move the forward axis.
		public Vector3 forward
		{
			get
			{
				double pitch = eulerAngles.x * Math.PI / 180.0;
				double yaw = eulerAngles.y * Math.PI / 180.0;
				return new Vector3((float)(Math.Sin(yaw) * Math.Cos(pitch)), (float)-Math.Sin(pitch), (float)(Math.Cos(yaw) * Math.Cos(pitch)));
			}
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			eulerAngles = eulerAngles + new Vector3(xAngle, yAngle, zAngle);
		}
	}
}
