// Stand-in for the UI kit's text control.
public class SpriteText : UIKitControl
{
	public string Text = "";
}
