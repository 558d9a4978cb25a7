// The host's side of the engine stand-in: the scene's objects and the frame step that runs their
// behaviours. The game's scripts never call it.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> s_gameObjects = new List<GameObject>();
		internal static List<MonoBehaviour> s_pending = new List<MonoBehaviour>();
		private static List<MonoBehaviour> s_started = new List<MonoBehaviour>();

		// One frame: as in a loaded scene, new behaviours get Awake, then OnEnable, then Start (each for
		// all of them) before the Update that every active behaviour gets.
		public static void Step(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.realtimeSinceStartup += deltaTime;

			List<MonoBehaviour> starting = new List<MonoBehaviour>(s_pending);
			foreach (MonoBehaviour behaviour in starting)
			{
				SendIfLive(behaviour, "Awake", false);
			}
			s_pending.RemoveRange(0, starting.Count);
			foreach (MonoBehaviour behaviour in starting)
			{
				SendIfLive(behaviour, "OnEnable", true);
			}
			foreach (MonoBehaviour behaviour in starting)
			{
				SendIfLive(behaviour, "Start", false);
			}
			s_started.AddRange(starting);

			SendToAll("Update", null);
			Input.EndFrame();
			Application.FinishLoadingLevel();
		}

		// A message such as OnApplicationPause to every started behaviour on an active object.
		public static void SendToAll(string message, object parameter)
		{
			s_started.RemoveAll(behaviour => !behaviour);
			foreach (MonoBehaviour behaviour in s_started.ToArray())
			{
				SendIfLive(behaviour, message, parameter, true);
			}
		}

		// A fresh start of the process: no scene, no saved keys, no input, the network reachable.
		public static void Reset()
		{
			UnloadScene();
			PlayerPrefs.DeleteAll();
			Input.Reset();
			Application.Reset();
			Time.realtimeSinceStartup = 0.0f;
		}

		// Destroys every object in the scene, and its level, as leaving it does. PlayerPrefs are kept.
		public static void UnloadScene()
		{
			foreach (GameObject gameObject in s_gameObjects.ToArray())
			{
				if (gameObject)
				{
					Object.Destroy(gameObject);
				}
			}
			s_pending.Clear();
			s_started.Clear();
			Application.LeaveLevel();
		}

		private static void SendIfLive(MonoBehaviour behaviour, string message, bool onlyIfActive)
		{
			SendIfLive(behaviour, message, null, onlyIfActive);
		}

		private static void SendIfLive(MonoBehaviour behaviour, string message, object parameter, bool onlyIfActive)
		{
			if (behaviour && (!onlyIfActive || behaviour.gameObject.active))
			{
				Send(behaviour, message, parameter);
			}
		}

		// Calls the named method, public or not, declared by the component's class or a base class. The
		// parameter is passed only to a method that takes one.
		internal static void Send(Component target, string methodName, object parameter)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (System.Type type = target.GetType(); type != null; type = type.BaseType)
			{
				foreach (MethodInfo method in type.GetMethods(flags))
				{
					if (method.Name == methodName && method.GetParameters().Length <= 1)
					{
						object[] arguments = method.GetParameters().Length == 0 ? null : new object[] { parameter };
						method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
						return;
					}
				}
			}
		}
	}
}
