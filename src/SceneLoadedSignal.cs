using UnityEngine.SceneManagement;
using strange.extensions.signal.impl;

namespace RalveZa {
	/// <summary>
	/// Dispatched with the Unity Scene that finished loading.
	/// </summary>
	public class SceneLoadedSignal : Signal<Scene> { }
}
