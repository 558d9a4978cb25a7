// Stand-in for the engine's PlayerPrefs: the saved keys are kept in memory for the life of the process.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Save does nothing here, unlike Unity, which writes the keys to disk.
	/// </summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> s_values = new Dictionary<string, object>();

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object value;
			return s_values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			s_values[key] = value;
		}

		public static string GetString(string key)
		{
			object value;
			return s_values.TryGetValue(key, out value) && value is string ? (string)value : "";
		}

		public static void SetString(string key, string value)
		{
			s_values[key] = value;
		}

		public static bool HasKey(string key)
		{
			return s_values.ContainsKey(key);
		}

		public static void DeleteAll()
		{
			s_values.Clear();
		}

		public static void Save()
		{
		}
	}
}
