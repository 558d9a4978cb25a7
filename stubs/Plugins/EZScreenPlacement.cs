// Stand-in for the UI kit's screen placement helper: it only keeps the camera it places against.
public class EZScreenPlacement : UIKitControl
{
}
