// Stand-in for the engine's Camera: it renders nothing. The host sets mainCamera.
namespace UnityEngine
{
	public class Camera : Component
	{
		public static Camera mainCamera;
	}
}
