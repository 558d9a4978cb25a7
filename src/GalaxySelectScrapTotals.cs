/*
 * Shows the player's two scrap counts and slides their panel from an offscreen marker to an
 * onscreen one. SetStats writes the numbers, SetState(MovingOnscreen) unhides both texts and snaps
 * the panel offscreen, and each OnUpdate lerps it on until the timer runs out and it goes Idle.
 */
using UnityEngine;

/// <summary>
/// The player's two scrap totals on the map. They slide on screen from the offscreen spot.
/// </summary>
public class GalaxySelectScrapTotals : MonoBehaviour
{
	public enum State
	{
		Hidden,
		MovingOnscreen,
		Idle
	}

	public SpriteText m_scrapText;
	public SpriteText m_infernoScrapText;
	public Transform m_offscreenPos;
	public Transform m_onscreenPos;
	public float m_moveOnscreenTime = 0.3f;

	private State m_currState;
	private float m_moveTimer;

	public void SetStats(int scrap, int infernoScrap)
	{
		m_scrapText.Text = scrap.ToString();
		m_infernoScrapText.Text = infernoScrap.ToString();
	}

	public void SetCamera(Camera camera)
	{
		m_scrapText.SetCamera(camera);
		m_infernoScrapText.SetCamera(camera);
	}

	public void SetState(State destState)
	{
		m_currState = destState;
		m_scrapText.Hide(destState == State.Hidden);
		m_infernoScrapText.Hide(destState == State.Hidden);
		if (destState == State.MovingOnscreen)
		{
			m_moveTimer = m_moveOnscreenTime;
			transform.position = m_offscreenPos.position;
		}
	}

	public void OnUpdate(float dt)
	{
		if (m_currState == State.MovingOnscreen)
		{
			m_moveTimer = Mathf.Max(m_moveTimer - dt, 0.0f);
			// This is the fraction of the move already done. With the default 0.3 s and one 1/30 s
			// frame gone it is 1 - 0.267/0.3 ≈ 0.11, and a zero move time jumps straight to the
			// end.
			float moved = (m_moveOnscreenTime > 0.0f) ? 1.0f - (m_moveTimer / m_moveOnscreenTime) : 1.0f;
			transform.position = Vector3.Lerp(m_offscreenPos.position, m_onscreenPos.position, moved);
			if (m_moveTimer <= 0.0f)
			{
				SetState(State.Idle);
			}
		}
	}
}
