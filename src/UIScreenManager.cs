/*
 * Keeps a stack of UIScreen objects in m_screens, with the last element on top. Push and pop
 * notify both the moved screen and the one it covers or uncovers. Update ticks only the top screen
 * with the frame's delta, and HandleSystemEvent offers an event from the top down until one screen
 * takes it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The stack of screens. Pushing and popping tell the screen and the one beneath of the change; the top
/// screen is ticked every frame.
/// </summary>
public class UIScreenManager : MonoBehaviour
{
	public GenericDialogBox m_genericDialogScreen;
	public PauseScreen m_pauseScreen;
	public GameScreen m_gameScreen;
	public UIScreen m_nonModalPopUp;

	public Camera m_guiCamera;
	public AudioSource m_uiAudioSource;

	private List<UIScreen> m_screens = new List<UIScreen>();

	public Camera GetGUICamera()
	{
		return m_guiCamera;
	}

	public AudioSource GetUIAudioSource()
	{
		return m_uiAudioSource;
	}

	public UIScreen GetTopScreen()
	{
		return m_screens.Count > 0 ? m_screens[m_screens.Count - 1] : null;
	}

	public void PushScreen(UIScreen screen)
	{
		// This has to be read before the Add, because afterwards GetTopScreen would return the new
		// screen.
		UIScreen beneath = GetTopScreen();
		m_screens.Add(screen);
		if (null != beneath)
		{
			beneath.OnScreenStatusChange(UIScreen.eStatus.SomeoneOnTopOfMe);
		}
		screen.OnScreenStatusChange(UIScreen.eStatus.IGotPushedOn);
	}

	public void PopScreen()
	{
		UIScreen popped = GetTopScreen();
		m_screens.Remove(popped);
		popped.OnScreenStatusChange(UIScreen.eStatus.IGotPoppedOff);
		if (null != GetTopScreen())
		{
			GetTopScreen().OnScreenStatusChange(UIScreen.eStatus.IAmBackOnTop);
		}
	}

	public bool HandleSystemEvent(SystemEvent evt)
	{
		// The stack is copied first so that a handler that pops, as PauseScreen's back key does,
		// doesn't change the list during the loop.
		UIScreen[] screens = m_screens.ToArray();
		for (int i = screens.Length - 1; i >= 0; --i)
		{
			if (screens[i].HandleSystemEvent(evt))
			{
				return true;
			}
		}
		return false;
	}

	void Update()
	{
		UIScreen top = GetTopScreen();
		if (null != top)
		{
			top.OnUpdate(Time.deltaTime);
		}
	}
}
