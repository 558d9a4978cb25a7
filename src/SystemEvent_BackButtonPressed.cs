// For when the user hits the back button.
public class SystemEvent_BackButtonPressed : SystemEvent
{
	/// <summary>
	/// Carries no data, so the type alone identifies the event.
	/// </summary>
	public SystemEvent_BackButtonPressed ()
	{
	}
}
