using System;
using UnityEngine;

/// <summary>
/// A button with a caption that pops in: after its prep delay it scales up to its max scale, then
/// back down to full size, then sits Idle. SetState(Hidden) only resets the state; Hide does the
/// hiding. CaptionButton and CaptionToggleButton differ only in their kind of button.
/// </summary>
[Serializable]
public class CaptionButtonBase<TButton> where TButton : UIButton
{
	public enum State
	{
		Hidden,
		PrepDelay,
		ScalingUp,
		ScalingDown,
		Idle
	}

	public TButton m_button;
	public SpriteText m_caption;

	private State m_currState;
	private float m_prepDelay;
	private float m_maxScale = 1.0f;
	private float m_riseTimerMax;
	private float m_fallTimerMax;
	private float m_timer;
	private bool m_skipAnimation;

	/// <summary>
	/// With skipAnimation set, PrepDelay goes straight to Idle.
	/// </summary>
	public void SetStats(float prepDelay, float maxScale, float riseTimerMax, float fallTimerMax, bool skipAnimation)
	{
		m_prepDelay = prepDelay;
		m_maxScale = maxScale;
		m_riseTimerMax = riseTimerMax;
		m_fallTimerMax = fallTimerMax;
		m_skipAnimation = skipAnimation;
	}

	public State GetState()
	{
		return m_currState;
	}

	public void Hide(bool hide)
	{
		m_button.Hide(hide);
		m_caption.Hide(hide);
	}

	public void SetState(State destState)
	{
		m_currState = destState;
		switch (destState)
		{
		case State.PrepDelay:
			m_timer = m_prepDelay;
			SetScale(0.0f);
			if (m_skipAnimation)
			{
				SetState(State.Idle);
			}
			break;
		case State.ScalingUp:
			m_timer = m_riseTimerMax;
			break;
		case State.ScalingDown:
			m_timer = m_fallTimerMax;
			break;
		case State.Idle:
			SetScale(1.0f);
			break;
		}
	}

	public void OnUpdate(float dt)
	{
		if (m_currState == State.Hidden || m_currState == State.Idle)
		{
			return;
		}

		m_timer = Mathf.Max(m_timer - dt, 0.0f);
		if (m_currState == State.ScalingUp)
		{
			SetScale(Mathf.Lerp(m_maxScale, 0.0f, TimeLeft(m_riseTimerMax)));
		}
		else if (m_currState == State.ScalingDown)
		{
			SetScale(Mathf.Lerp(1.0f, m_maxScale, TimeLeft(m_fallTimerMax)));
		}
		if (m_timer <= 0.0f)
		{
			SetState(m_currState + 1);
		}
	}

	// The fraction of the timer left; a zero time has none left.
	float TimeLeft(float timerMax)
	{
		return (timerMax > 0.0f) ? m_timer / timerMax : 0.0f;
	}

	void SetScale(float scale)
	{
		m_button.transform.localScale = new Vector3(scale, scale, scale);
	}
}
