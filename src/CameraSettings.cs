using System;

/// <summary>
/// A set of scrolling camera settings, filled in the inspector.
/// </summary>
[Serializable]
public class CameraSettings
{
}
