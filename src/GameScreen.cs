using System;
using UnityEngine;

/// <summary>
/// The in-play screen, with the on-screen directional pad.
/// </summary>
public class GameScreen : UIScreen
{
	/// <summary>
	/// Screen areas (in pixels) that a finger presses: left and right steer, the others are buttons.
	/// </summary>
	[Serializable]
	public class DPad
	{
		public Rect m_leftArea;
		public Rect m_rightArea;
		public Rect m_jumpArea;
		public Rect m_inertiaArea;

		public Vector2 GetDirection()
		{
			Vector2 direction = Vector2.zero;
			if (IsPressed(m_leftArea))
			{
				direction.x -= 1.0f;
			}
			if (IsPressed(m_rightArea))
			{
				direction.x += 1.0f;
			}
			return direction;
		}

		public bool IsJumpPressed()
		{
			return IsPressed(m_jumpArea);
		}

		public bool IsInertiaPressed()
		{
			return IsPressed(m_inertiaArea);
		}

		// A finger that is on the screen, not lifting, inside the area.
		static bool IsPressed(Rect area)
		{
			for (int i = 0; i < Input.touchCount; ++i)
			{
				Touch touch = Input.GetTouch(i);
				if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled && area.Contains(touch.position))
				{
					return true;
				}
			}
			return false;
		}
	}

	public DPad m_dPad;

	public DPad GetDPad()
	{
		return m_dPad;
	}
}
