// Stand-in for the UI kit's button: a tap calls the named method on the named script.
using UnityEngine;

public class UIButton : UIKitControl
{
	public bool controlIsEnabled = true;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke;

	// Host: a finger taps the button. A hidden, disabled or inactive button ignores it.
	public bool Tap()
	{
		if (!IsVisible() || !controlIsEnabled)
		{
			return false;
		}
		scriptWithMethodToInvoke.gameObject.SendMessage(methodToInvoke, null, SendMessageOptions.DontRequireReceiver);
		return true;
	}
}
