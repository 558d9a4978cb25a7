using System;

/// <summary>
/// A captioned button that pops in (see CaptionButtonBase).
/// </summary>
[Serializable]
public class CaptionButton : CaptionButtonBase<UIButton>
{
}
