/// <summary>
/// The player's choice of controls.
/// </summary>
public class ControlSchemeManager
{
	public enum ControlType
	{
		CT_Invalid = -1
	}
}
