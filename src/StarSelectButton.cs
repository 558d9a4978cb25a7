using UnityEngine;

/// <summary>
/// A planet's button on the map: a GalaxySelectButton that waits its turn to appear and, when the
/// planet is unlocked, sends the ship there on a hit.
/// </summary>
public class StarSelectButton : GalaxySelectButton
{
	private GalaxySelection m_galaxySelection;
	private Star m_star;

	public void SetStats(GalaxySelection galaxySelection, Star star, string caption, int threshold, int total, int alreadyCounted,
						 float scaleUpTime, float fadeUpTime,
						 float meterFillUpTime, float meterFadeUpTime, float meterFadeDownTime,
						 Color meterStartColor, Color meterEndColor, UIMeter.ColorBehavior colorBehavior, float delay)
	{
		m_galaxySelection = galaxySelection;
		m_star = star;
		m_prepDelay = delay;
		SetStats(caption, threshold, total, alreadyCounted, scaleUpTime, fadeUpTime,
				 meterFillUpTime, meterFadeUpTime, meterFadeDownTime, meterStartColor, meterEndColor, colorBehavior);
	}

	void OnStarButtonHit()
	{
		if (m_isUnlocked)
		{
			m_galaxySelection.ActivateStar(m_star, true);
		}
	}
}
