using UnityEngine;

/// <summary>
/// The list of a planet's levels, shown while the ship sits at the planet. Back flies the ship home.
/// </summary>
public class LevelSelectScreen : UIScreen
{
	public GalaxySelection m_galaxySelection;
	public SpriteText m_titleText;
	public UIButton m_backButton;
	public CaptionButton[] m_levelButtons;

	private Star m_star;

	public void SetStar(Star star)
	{
		m_star = star;
		m_titleText.Text = star.m_starName;
	}

	/// <summary>
	/// Shows a button for each of the star's levels. Being shown is what the map's lite reminder waits
	/// for.
	/// </summary>
	public override void OnScreenStatusChange(eStatus activeStatus)
	{
		bool onTop = IsOnTop(activeStatus);
		m_titleText.Hide(!onTop);
		m_backButton.Hide(!onTop);
		for (int i = 0; i < m_levelButtons.Length; ++i)
		{
			bool hasLevel = i < m_star.m_levelData.Length;
			m_levelButtons[i].Hide(!onTop || !hasLevel);
			if (hasLevel)
			{
				m_levelButtons[i].m_caption.Text = m_star.m_levelData[i].m_levelToLoad;
			}
		}
		if (onTop)
		{
			PlayerPrefs.SetInt("levelSelect", 1);
		}
	}

	public override bool HandleSystemEvent(SystemEvent evt)
	{
		if (evt is SystemEvent_BackButtonPressed)
		{
			OnBackHit();
			return true;
		}
		return false;
	}

	void OnBackHit()
	{
		m_galaxySelection.DeactivateStar();
		Game.Instance().GetUIScreenManager().PopScreen();
	}

	void OnLevel0Hit()
	{
		PlayLevel(0);
	}

	void OnLevel1Hit()
	{
		PlayLevel(1);
	}

	void PlayLevel(int index)
	{
		Application.LoadLevel(m_star.m_levelData[index].m_levelToLoad);
	}
}
