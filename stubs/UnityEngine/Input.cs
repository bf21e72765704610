// Stand-in for Unity's UnityEngine.Input and KeyCode: a headless player has no keyboard, mouse or touch of its own;
// the host puts its typed input here (the pointer's screen point, a key released for one frame).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static readonly Dictionary<KeyCode, int> keyUpFrames = new Dictionary<KeyCode, int>();

		/// <summary>The pointer's screen point: where the host's last tap went.</summary>
		public static Vector3 mousePosition { get; set; }

		public static bool GetKeyUp(KeyCode key)
		{
			int frame;
			return keyUpFrames.TryGetValue(key, out frame) && frame == Time.frameCount;
		}

		/// <summary>The host's key: GetKeyUp sees it released during the next frame only.</summary>
		public static void ReleaseKeyNextFrame(KeyCode key)
		{
			keyUpFrames[key] = Time.frameCount + 1;
		}
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}
}
