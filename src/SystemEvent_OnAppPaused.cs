//For when the app is being suspended.
public class SystemEvent_OnAppPaused: SystemEvent
{
	/// <summary>
	/// Carries no data, so the type alone identifies the event.
	/// </summary>
	public SystemEvent_OnAppPaused()
	{
	}
}
