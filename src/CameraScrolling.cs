using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On the main camera: keeps a stack of camera settings, the newest in force.
/// </summary>
public class CameraScrolling : MonoBehaviour
{
	private Stack<CameraSettings> m_cameraSettings = new Stack<CameraSettings>();

	public void PushCameraSettings(CameraSettings settings)
	{
		m_cameraSettings.Push(settings);
	}

	public CameraSettings GetCurrentCameraSettings()
	{
		return (m_cameraSettings.Count > 0) ? m_cameraSettings.Peek() : null;
	}
}
