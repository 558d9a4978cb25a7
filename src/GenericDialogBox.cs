using UnityEngine;

/// <summary>
/// The shared dialog: a title, a body and up to three buttons, set up anew by each caller before the
/// push. A hit on a button pops the dialog, then calls that button's delegate, if it has one.
/// </summary>
public class GenericDialogBox : UIScreen
{
	public enum ButtonLayout
	{
		None,
		SingleSmall,
		TwinSmall,
		TwinLargeVertical,
		TripleLargeVertical
	}

	public enum Tinting
	{
		Purchase,
		Warning
	}

	public SpriteText m_titleText;
	public SpriteText m_bodyText;
	public CaptionButton[] m_buttons;

	private ButtonLayout m_layout;
	private Tinting m_tinting;
	private GenericDialogResultDelegate[] m_buttonDelegates = new GenericDialogResultDelegate[3];

	public void SetTitleText(string text)
	{
		m_titleText.Text = text;
	}

	public void SetBodyText(string text)
	{
		m_bodyText.Text = text;
	}

	public void SetLayoutType(ButtonLayout layout)
	{
		m_layout = layout;
	}

	public void SetTinting(Tinting tinting)
	{
		m_tinting = tinting;
	}

	public void SetButton0Delegate(GenericDialogResultDelegate buttonDelegate)
	{
		m_buttonDelegates[0] = buttonDelegate;
	}

	public void SetButton1Delegate(GenericDialogResultDelegate buttonDelegate)
	{
		m_buttonDelegates[1] = buttonDelegate;
	}

	public void SetButton2Delegate(GenericDialogResultDelegate buttonDelegate)
	{
		m_buttonDelegates[2] = buttonDelegate;
	}

	public int GetNumButtonsForLayout()
	{
		switch (m_layout)
		{
		case ButtonLayout.SingleSmall:
			return 1;
		case ButtonLayout.TwinSmall:
		case ButtonLayout.TwinLargeVertical:
			return 2;
		case ButtonLayout.TripleLargeVertical:
			return 3;
		default:
			return 0;
		}
	}

	public CaptionButton GetButtonForIndex(int index)
	{
		return m_buttons[index];
	}

	public override void OnScreenStatusChange(eStatus activeStatus)
	{
		bool onTop = IsOnTop(activeStatus);
		m_titleText.Hide(!onTop);
		m_bodyText.Hide(!onTop);
		for (int i = 0; i < m_buttons.Length; ++i)
		{
			m_buttons[i].Hide(!onTop || i >= GetNumButtonsForLayout());
		}
	}

	/// <summary>
	/// The dialog is modal: the back key does not reach the screens beneath it.
	/// </summary>
	public override bool HandleSystemEvent(SystemEvent evt)
	{
		return evt is SystemEvent_BackButtonPressed;
	}

	void OnButton0Hit()
	{
		OnButtonHit(0);
	}

	void OnButton1Hit()
	{
		OnButtonHit(1);
	}

	void OnButton2Hit()
	{
		OnButtonHit(2);
	}

	// The dialog is popped first, so a delegate may push another screen.
	void OnButtonHit(int buttonIndex)
	{
		GenericDialogResultDelegate buttonDelegate = m_buttonDelegates[buttonIndex];
		Game.Instance().GetUIScreenManager().PopScreen();
		if (null != buttonDelegate)
		{
			buttonDelegate(buttonIndex);
		}
	}
}
