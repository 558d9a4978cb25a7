// Stand-in for the engine's Mathf.
namespace UnityEngine
{
	public static class Mathf
	{
		public static float Max(float a, float b)
		{
			return a > b ? a : b;
		}

		// As in the engine, NaN is neither below 0 nor above 1, so it passes through.
		public static float Clamp01(float value)
		{
			if (value < 0.0f)
			{
				return 0.0f;
			}
			if (value > 1.0f)
			{
				return 1.0f;
			}
			return value;
		}

		public static float Lerp(float from, float to, float t)
		{
			return from + (to - from) * Clamp01(t);
		}
	}
}
