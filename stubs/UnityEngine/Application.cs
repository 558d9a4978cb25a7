// Stand-in for the engine's Application. The host may set isEditor and internetReachability. A level
// load has no scene to read here: it ends at the close of the frame step that follows, when the level's
// name becomes loadedLevelName and every behaviour gets OnLevelWasLoaded.
namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static bool isEditor;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		private static string s_levelToLoad;

		public static bool isPlaying
		{
			get { return true; }
		}

		public static bool isLoadingLevel
		{
			get { return s_levelToLoad != null; }
		}

		public static string loadedLevelName { get; private set; }

		public static void OpenURL(string url)
		{
			Debug.Log("Application : open " + url);
		}

		public static void LoadLevel(string name)
		{
			s_levelToLoad = name;
		}

		internal static void Reset()
		{
			isEditor = false;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		internal static void LeaveLevel()
		{
			s_levelToLoad = null;
			loadedLevelName = null;
		}

		internal static void FinishLoadingLevel()
		{
			if (s_levelToLoad != null)
			{
				loadedLevelName = s_levelToLoad;
				s_levelToLoad = null;
				Engine.SendToAll("OnLevelWasLoaded", null);
			}
		}
	}
}
