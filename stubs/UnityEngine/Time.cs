// Stand-in for Unity's UnityEngine.Time: frame time driven by EngineLoop.RunFrame (scaled by timeScale), frame count and unscaled time.
namespace UnityEngine
{
	public static class Time
	{
		private static float timeScaleValue = 1f;

		public static float deltaTime { get; private set; }

		public static float unscaledDeltaTime { get; private set; }

		public static float time { get; private set; }

		public static int frameCount { get; private set; }

		public static float timeScale
		{
			get { return timeScaleValue; }
			set { timeScaleValue = value < 0f ? 0f : value; }
		}

		internal static void Advance(float unscaled)
		{
			frameCount++;
			unscaledDeltaTime = unscaled;
			deltaTime = unscaled * timeScaleValue;
			time += deltaTime;
		}

		internal static void ResetClock()
		{
			deltaTime = 0f;
			unscaledDeltaTime = 0f;
			time = 0f;
			frameCount = 0;
			timeScaleValue = 1f;
		}
	}
}
