// Stand-in for Unity's UnityEngine.Input and KeyCode: a headless player has no keyboard, mouse or touch, so every query answers "no input".
namespace UnityEngine
{
	public static class Input
	{
		public static Vector3 mousePosition
		{
			get { return Vector3.zero; }
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return false;
		}
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}
}
