using System;

/// <summary>
/// A captioned toggle button that pops in (see CaptionButtonBase).
/// </summary>
[Serializable]
public class CaptionToggleButton : CaptionButtonBase<UIStateToggleBtn>
{
}
