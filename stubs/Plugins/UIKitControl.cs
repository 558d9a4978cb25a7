// Stand-in for the UI kit plug-in: the part its controls share. A control keeps whether it is hidden
// and the camera it renders with; it draws nothing.
using UnityEngine;

public class UIKitControl : MonoBehaviour
{
	private bool m_hidden;
	private Camera m_renderCamera;

	public Camera renderCamera
	{
		get { return m_renderCamera; }
	}

	public void SetCamera(Camera camera)
	{
		m_renderCamera = camera;
	}

	public void Hide(bool hide)
	{
		m_hidden = hide;
	}

	public bool IsHidden()
	{
		return m_hidden;
	}

	// Host: shown and on an active object.
	public bool IsVisible()
	{
		return this && !m_hidden && gameObject.active;
	}
}
