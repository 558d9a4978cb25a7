using System;
using UnityEngine;

/// <summary>
/// A planet on the map, with its levels and its button. It registers with the map when it wakes.
/// </summary>
public class Star : MonoBehaviour
{
	[Serializable]
	public class LevelData
	{
		public string m_levelToLoad;
	}

	public GalaxySelection m_galaxySelection;
	public StarSelectButton m_starButton;

	public string m_starName;
	public int m_worldNumber;
	public LevelData[] m_levelData;
	public string m_bonusLevelName;

	public int m_numJunkToUnlock;
	public bool m_requiresFlamingJunkToUnlock;

	void Awake()
	{
		m_galaxySelection.AddStarChild(this);
	}
}
