using UnityEngine;

/// <summary>
/// Moves the main camera to a galaxy anchor, either at once or by a timed linear lerp driven from
/// Update.
/// </summary>
public class LevelSelectCamera : MonoBehaviour
{
	private Vector3 m_cameraAnchor;

	private bool m_lerpingToAnchor;
	private float m_timeToLerp;
	private float m_timeLerpedSoFar;
	private Vector3 m_startPosition = Vector3.zero;

	public void SetCameraAnchor(Vector3 anchor)
	{
		m_cameraAnchor = anchor;
	}

	/// <summary>
	/// The lerp starts from wherever the camera is now. Set the anchor before calling this.
	/// </summary>
	public void LerpToAnchor(float timeForLerping)
	{
		m_timeLerpedSoFar = 0.0f;
		m_lerpingToAnchor = true;
		m_timeToLerp = timeForLerping;
		m_startPosition = transform.position;
	}

	public bool IsLerpingToAnchor()
	{
		return m_lerpingToAnchor;
	}

	public void MoveToCameraAnchor()
	{
		transform.position = m_cameraAnchor;
	}

	public void Update()
	{
		if (m_lerpingToAnchor)
		{
			m_timeLerpedSoFar += Time.deltaTime;
			// With a 5 second lerp the camera is placed at the fraction elapsed/5 of the way each
			// frame; the frame that passes 5 places it at the anchor.
			if (m_timeLerpedSoFar > m_timeToLerp)
			{
				m_lerpingToAnchor = false;
				transform.position = m_cameraAnchor;
			}
			else
			{
				float lerpPercent = m_timeLerpedSoFar / m_timeToLerp;
				transform.position = Vector3.Lerp(m_startPosition, m_cameraAnchor, lerpPercent);
			}
		}
	}
}
