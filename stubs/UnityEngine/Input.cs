// Stand-in for the engine's Input. The host sets what it reports; the "down" and "up" events and
// keys last one frame step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// An axis that is not defined reads 0 here, unlike Unity, which throws; GetAxisRaw gives the
	/// same value as GetAxis, without Unity's smoothing.
	/// </summary>
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public enum KeyCode
	{
		Escape
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	public struct AccelerationEvent
	{
		public Vector3 acceleration;
		public float deltaTime;
	}

	public static class Input
	{
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static readonly HashSet<string> buttons = new HashSet<string>();
		public static readonly HashSet<string> buttonsDown = new HashSet<string>();
		public static readonly HashSet<string> buttonsUp = new HashSet<string>();
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static readonly bool[] mouseButtons = new bool[3];
		public static readonly bool[] mouseButtonsDown = new bool[3];
		public static readonly bool[] mouseButtonsUp = new bool[3];
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		public static bool multiTouchEnabled = true;
		public static AccelerationEvent[] accelerationEvents = new AccelerationEvent[0];
		public static Vector3 acceleration;

		public static int touchCount
		{
			get { return touches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		public static float GetAxis(string axisName)
		{
			float value;
			axes.TryGetValue(axisName, out value);
			return value;
		}

		public static float GetAxisRaw(string axisName)
		{
			return GetAxis(axisName);
		}

		/// <summary>
		/// A button name that is not defined gives false here, unlike Unity, which throws an
		/// ArgumentException.
		/// </summary>
		public static bool GetButton(string buttonName)
		{
			return buttons.Contains(buttonName);
		}

		public static bool GetButtonDown(string buttonName)
		{
			return buttonsDown.Contains(buttonName);
		}

		public static bool GetButtonUp(string buttonName)
		{
			return buttonsUp.Contains(buttonName);
		}

		public static bool GetMouseButton(int button)
		{
			return mouseButtons[button];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return mouseButtonsDown[button];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return mouseButtonsUp[button];
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		internal static void Reset()
		{
			EndFrame();
			axes.Clear();
			buttons.Clear();
			Array.Clear(mouseButtons);
			mousePosition = Vector3.zero;
			touches = new Touch[0];
			accelerationEvents = new AccelerationEvent[0];
			acceleration = Vector3.zero;
		}

		internal static void EndFrame()
		{
			buttonsDown.Clear();
			buttonsUp.Clear();
			keysDown.Clear();
			Array.Clear(mouseButtonsDown);
			Array.Clear(mouseButtonsUp);
		}
	}
}
