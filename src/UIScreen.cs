using UnityEngine;

/// <summary>
/// A screen on the UIScreenManager's stack. Only the top screen is ticked; system events go down the
/// stack until a screen handles one.
/// </summary>
public abstract class UIScreen : MonoBehaviour
{
	public enum eStatus
	{
		IGotPushedOn,
		IGotPoppedOff,
		SomeoneOnTopOfMe,
		IAmBackOnTop
	}

	public virtual void OnUpdate(float uiDT)
	{
	}

	public virtual void OnScreenStatusChange(eStatus activeStatus)
	{
	}

	/// <summary>
	/// Returns true when the event is handled, so the screens beneath don't get it.
	/// </summary>
	public virtual bool HandleSystemEvent(SystemEvent evt)
	{
		return false;
	}

	protected static bool IsOnTop(eStatus activeStatus)
	{
		return activeStatus == eStatus.IGotPushedOn || activeStatus == eStatus.IAmBackOnTop;
	}
}
