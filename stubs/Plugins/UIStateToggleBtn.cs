// Stand-in for the UI kit's toggle button: a button that shows one of its numbered states.
public class UIStateToggleBtn : UIButton
{
	public int StateNum { get; private set; }

	public void SetToggleState(int state)
	{
		StateNum = state;
	}
}
