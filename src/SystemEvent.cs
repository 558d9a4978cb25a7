// A SystemEvent generally exists outside of game context and is handled as a message
// prior to a full application state change.

public abstract class SystemEvent
{
    /// <summary>
    /// Protected, so instances exist only as subclasses.
    /// </summary>
    protected SystemEvent ()
    {
    }
}
