using UnityEngine;

/// <summary>
/// A map button with a caption and a meter of the scrap needed to unlock what it leads to. It appears,
/// then its meter fades in and fills, then it is Idle. A full meter means unlocked.
/// </summary>
public class GalaxySelectButton : MonoBehaviour
{
	public enum State
	{
		Hidden,
		PrepWait,
		DialogAppear,
		MeterAppear,
		Idle
	}

	public UIButton m_parentObj;
	public SpriteText m_caption;
	public UIMeter m_meter;

	protected float m_prepDelay;
	protected bool m_isUnlocked;

	private State m_currState;
	private float m_appearTime;
	private float m_timer;

	public State GetState()
	{
		return m_currState;
	}

	public void SetCamera(Camera camera)
	{
		m_parentObj.SetCamera(camera);
		m_caption.SetCamera(camera);
		m_meter.SetCamera(camera);
	}

	/// <summary>
	/// The meter fills from alreadyCounted to total, each a fraction of the threshold clamped to 0..1.
	/// </summary>
	public void SetStats(string caption, int threshold, int total, int alreadyCounted,
						 float scaleUpTime, float fadeUpTime,
						 float meterFillUpTime, float meterFadeUpTime, float meterFadeDownTime,
						 Color meterStartColor, Color meterEndColor, UIMeter.ColorBehavior colorBehavior)
	{
		m_caption.Text = caption;
		m_appearTime = Mathf.Max(scaleUpTime, fadeUpTime);
		m_isUnlocked = total >= threshold;
		m_meter.SetStats(meterStartColor, meterEndColor, colorBehavior,
						 FractionOfThreshold(alreadyCounted, threshold), FractionOfThreshold(total, threshold),
						 meterFillUpTime, meterFadeUpTime, meterFadeDownTime);
	}

	static float FractionOfThreshold(int amount, int threshold)
	{
		return (threshold > 0) ? Mathf.Clamp01((float)amount / threshold) : 1.0f;
	}

	public void SetState(State destState)
	{
		m_currState = destState;
		switch (destState)
		{
		case State.Hidden:
			m_parentObj.Hide(true);
			m_caption.Hide(true);
			m_meter.SetState(UIMeter.State.Hidden);
			break;
		case State.PrepWait:
			m_timer = m_prepDelay;
			break;
		case State.DialogAppear:
			m_parentObj.Hide(false);
			m_caption.Hide(false);
			m_timer = m_appearTime;
			break;
		case State.MeterAppear:
			m_meter.SetState(UIMeter.State.FadingIn);
			break;
		case State.Idle:
			break;
		}
	}

	public void OnUpdate(float dt)
	{
		m_meter.OnUpdate(dt);
		switch (m_currState)
		{
		case State.PrepWait:
		case State.DialogAppear:
			m_timer = Mathf.Max(m_timer - dt, 0.0f);
			if (m_timer <= 0.0f)
			{
				SetState(m_currState + 1);
			}
			break;
		case State.MeterAppear:
			if (m_meter.GetState() == UIMeter.State.Idle)
			{
				SetState(State.Idle);
			}
			break;
		}
	}
}
