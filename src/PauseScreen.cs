using UnityEngine;

/// <summary>
/// The pause menu. Its resume button, or the back key, pops it.
/// </summary>
public class PauseScreen : UIScreen
{
	public enum PauseScreenMode
	{
		GalaxySelection
	}

	public UIButton m_resumeButton;

	private PauseScreenMode m_pauseScreenMode;

	public void SetPauseScreenMode(PauseScreenMode mode)
	{
		m_pauseScreenMode = mode;
	}

	public override void OnScreenStatusChange(eStatus activeStatus)
	{
		m_resumeButton.Hide(!IsOnTop(activeStatus));
	}

	public override bool HandleSystemEvent(SystemEvent evt)
	{
		if (evt is SystemEvent_BackButtonPressed)
		{
			OnResumeHit();
			return true;
		}
		return false;
	}

	void OnResumeHit()
	{
		Game.Instance().GetUIScreenManager().PopScreen();
	}
}
