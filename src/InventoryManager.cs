/*
 * Holds one boost count per EItemType in an array indexed by the enum value, which relies on the
 * values running from 0 up. The counts are read from PlayerPrefs when the manager is made (0 if a
 * key is absent), and all of them are written and saved on every AddItem.
 */
using System;
using UnityEngine;

/// <summary>
/// How many of each boost the player owns, kept in PlayerPrefs.
/// </summary>
public class InventoryManager
{
	private int[] m_itemCounts = new int[Enum.GetValues(typeof(InventoryItem.EItemType)).Length];

	public InventoryManager()
	{
		for (int i = 0; i < m_itemCounts.Length; ++i)
		{
			m_itemCounts[i] = PlayerPrefs.GetInt(GetPrefsKey(i), 0);
		}
	}

	public void AddItem(InventoryItem.EItemType itemType, int count)
	{
		m_itemCounts[(int)itemType] += count;
		SaveToPlayerPrefs();
	}

	public int GetItemCount(InventoryItem.EItemType itemType)
	{
		return m_itemCounts[(int)itemType];
	}

	public void SaveToPlayerPrefs()
	{
		for (int i = 0; i < m_itemCounts.Length; ++i)
		{
			PlayerPrefs.SetInt(GetPrefsKey(i), m_itemCounts[i]);
		}
		PlayerPrefs.Save();
	}

	static string GetPrefsKey(int itemType)
	{
		// Casting back to the enum makes each key end in the item's name, for example
		// InventoryItemMagnet, so renaming an item loses its saved count.
		return "InventoryItem" + (InventoryItem.EItemType)itemType;
	}
}
