/// <summary>
/// The boosts a player can own.
/// </summary>
public class InventoryItem
{
	public enum EItemType
	{
		Magnet,
		ScrapMultiplier,
		ForceFieldBreaker,
		Invincibility
	}
}
