// Stand-in for the Unity player loop: the host's hook that runs frames, keeps the live objects, destroys them, loads levels and knows the asset and data folders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class EngineLoop
	{
		private enum Phase
		{
			Idle,
			Frame,
			EndOfFrame
		}

		private struct PendingDestroy
		{
			public Object target;
			public float time;
		}

		/// <summary>Unscaled seconds that one RunFrame advances.</summary>
		public static float frameDeltaTime = 1f / 30f;

		/// <summary>Raised by Application.LoadLevel* with the level name and whether the load was additive, after the old scene is gone.</summary>
		public static event Action<string, bool> sceneLoaded;

		internal static bool buildingAsset;

		private static readonly List<GameObject> gameObjects = new List<GameObject>();
		private static readonly List<Component> components = new List<Component>();
		private static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
		private static readonly List<PendingDestroy> pendingDestroys = new List<PendingDestroy>();
		private static readonly List<Action> nextFrameActions = new List<Action>();
		private static Phase phase = Phase.Idle;
		private static int deadCount;
		private static string assetsPathValue;
		private static string persistentDataPathValue;

		// ---- frames ----

		public static void RunFrame()
		{
			phase = Phase.Frame;
			try
			{
				Time.Advance(frameDeltaTime);
				Compact();
				RunNextFrameActions();
				RunStarts();
				// FixedUpdate runs exactly once per RunFrame here; Unity runs it zero or more
				// times per frame on its fixed timestep.
				foreach (MonoBehaviour b in Behaviours())
				{
					if (b.started && b.isActiveAndEnabled)
					{
						Lifecycle.Send(b, "FixedUpdate");
					}
				}
				foreach (MonoBehaviour b in Behaviours())
				{
					if (b.started && b.isActiveAndEnabled)
					{
						Lifecycle.Send(b, "Update");
					}
				}
				foreach (Component c in new List<Component>(components))
				{
					Animator animator = c as Animator;
					if (animator != null && !animator.destroyed && animator.isActiveAndEnabled)
					{
						animator.Advance();
					}
				}
				CoroutineScheduler.ResumeFrame();
				// Behaviours made during Update or by coroutines start before LateUpdate, in the same frame.
				RunStarts();
				foreach (MonoBehaviour b in Behaviours())
				{
					if (b.started && b.isActiveAndEnabled)
					{
						Lifecycle.Send(b, "LateUpdate");
					}
				}
				phase = Phase.EndOfFrame;
				CoroutineScheduler.ResumeEndOfFrame();
				// Pending destroys run after the end-of-frame coroutines, so those coroutines
				// still see objects destroyed this frame; Unity destroys them before rendering,
				// ahead of WaitForEndOfFrame.
				RunDestroys();
			}
			finally
			{
				phase = Phase.Idle;
			}
		}

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				RunFrame();
			}
		}

		/// <summary>Runs frames until the condition holds (checked before each frame); false when maxFrames ran without it.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition())
				{
					return true;
				}
				RunFrame();
			}
			return condition();
		}

		internal static bool BeforeEndOfFrame
		{
			get { return phase == Phase.Frame; }
		}

		private static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (Component c in components)
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.destroyed)
				{
					list.Add(b);
				}
			}
			return list;
		}

		private static void RunStarts()
		{
			List<MonoBehaviour> waiting = new List<MonoBehaviour>();
			while (pendingStarts.Count > 0)
			{
				MonoBehaviour[] batch = pendingStarts.ToArray();
				pendingStarts.Clear();
				foreach (MonoBehaviour b in batch)
				{
					if (b.destroyed)
					{
						continue;
					}
					if (!b.isActiveAndEnabled)
					{
						waiting.Add(b);
						continue;
					}
					b.startQueued = false;
					b.started = true;
					Lifecycle.Send(b, "Start");
				}
			}
			pendingStarts.AddRange(waiting);
		}

		internal static void QueueStart(MonoBehaviour behaviour)
		{
			pendingStarts.Add(behaviour);
		}

		internal static void RunNextFrame(Action action)
		{
			nextFrameActions.Add(action);
		}

		private static void RunNextFrameActions()
		{
			Action[] actions = nextFrameActions.ToArray();
			nextFrameActions.Clear();
			foreach (Action action in actions)
			{
				try
				{
					action();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		// ---- registry ----

		internal static void RegisterGameObject(GameObject go)
		{
			gameObjects.Add(go);
		}

		internal static void RegisterComponent(Component component)
		{
			components.Add(component);
		}

		internal static IEnumerable<GameObject> LiveGameObjects()
		{
			foreach (GameObject go in gameObjects.ToArray())
			{
				if (!go.destroyed)
				{
					yield return go;
				}
			}
		}

		/// <summary>Live scene objects of a type: GameObjects or components (on active objects unless includeInactive), else loaded assets.</summary>
		internal static List<Object> FindLiveObjects(Type type, bool includeInactive)
		{
			List<Object> found = new List<Object>();
			if (typeof(GameObject).IsAssignableFrom(type))
			{
				foreach (GameObject go in LiveGameObjects())
				{
					if (includeInactive || go.activeInHierarchy)
					{
						found.Add(go);
					}
				}
			}
			if (type.IsInterface || typeof(Component).IsAssignableFrom(type) || type == typeof(Object))
			{
				foreach (Component c in components.ToArray())
				{
					if (!c.destroyed && type.IsInstanceOfType(c) && (includeInactive || c.gameObject.activeInHierarchy))
					{
						found.Add(c);
					}
				}
			}
			if (includeInactive)
			{
				foreach (Object asset in Resources.LoadedAssets())
				{
					if (type.IsInstanceOfType(asset) && !found.Contains(asset))
					{
						found.Add(asset);
					}
				}
			}
			return found;
		}

		internal static Object[] TypedArray(Type type, List<Object> found)
		{
			Type element = typeof(Object).IsAssignableFrom(type) ? type : typeof(Object);
			Object[] array = (Object[])Array.CreateInstance(element, found.Count);
			for (int i = 0; i < found.Count; i++)
			{
				array[i] = found[i];
			}
			return array;
		}

		private static void Compact()
		{
			if (deadCount > 64)
			{
				gameObjects.RemoveAll(go => go.destroyed);
				components.RemoveAll(c => c.destroyed);
				deadCount = 0;
			}
		}

		// ---- destruction ----

		internal static void ScheduleDestroy(Object target, float delay)
		{
			PendingDestroy pending = new PendingDestroy();
			pending.target = target;
			pending.time = Time.time + Math.Max(0f, delay);
			pendingDestroys.Add(pending);
		}

		private static void RunDestroys()
		{
			PendingDestroy[] due = pendingDestroys.ToArray();
			pendingDestroys.Clear();
			foreach (PendingDestroy pending in due)
			{
				if (pending.time <= Time.time)
				{
					DestroyNow(pending.target);
				}
				else
				{
					pendingDestroys.Add(pending);
				}
			}
		}

		internal static void DestroyNow(Object target)
		{
			if (ReferenceEquals(target, null) || target.destroyed)
			{
				return;
			}
			GameObject go = target as GameObject;
			Component component = target as Component;
			if (go != null)
			{
				if (go.activeInHierarchy)
				{
					Lifecycle.DeactivateTree(go);
				}
				Transform parent = go.transform.parent;
				DestroyTree(go);
				if (parent != null)
				{
					parent.children.Remove(go.transform);
				}
			}
			else if (component != null)
			{
				if (component is Transform)
				{
					Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
					return;
				}
				DestroyComponent(component);
				if (component.gameObject != null)
				{
					component.gameObject.RemoveComponent(component);
				}
			}
			else
			{
				if (target is ScriptableObject)
				{
					Lifecycle.Send(target, "OnDisable");
					Lifecycle.Send(target, "OnDestroy");
				}
				target.DestroyInternal();
			}
		}

		private static void DestroyComponent(Component component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null)
			{
				CoroutineScheduler.StopAll(behaviour);
				Lifecycle.Disable(behaviour);
				if (behaviour.awoken)
				{
					Lifecycle.Send(behaviour, "OnDestroy");
				}
				CoroutineScheduler.StopAll(behaviour);
			}
			component.DestroyInternal();
			deadCount++;
		}

		private static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is Transform))
				{
					DestroyComponent(c);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				DestroyTree(child.gameObject);
			}
			go.transform.DestroyInternal();
			go.DestroyInternal();
			deadCount += 2;
		}

		// ---- scenes ----

		/// <summary>
		/// Builds the level's scene file, Assets/Scenes/&lt;name&gt;.scene (the prefab format), as Unity loads a scene: its
		/// objects are made, their serialized values set, then they wake. A level with no file loads empty.
		/// </summary>
		private static void BuildScene(string levelName)
		{
			string file = Path.Combine(assetsPath, "Scenes", levelName + ".scene");
			if (!File.Exists(file))
			{
				return;
			}
			bool wasBuilding = buildingAsset;
			buildingAsset = true;
			GameObject template;
			try
			{
				template = PrefabFile.Build(levelName, File.ReadAllLines(file, System.Text.Encoding.UTF8), file);
			}
			finally
			{
				buildingAsset = wasBuilding;
			}
			Object.Instantiate(template).name = levelName;
		}

		internal static void LoadLevel(string levelName, int levelIndex, bool additive)
		{
			if (!additive)
			{
				foreach (GameObject go in LiveGameObjects())
				{
					if (!go.destroyed && go.transform.parent == null && !go.dontDestroyOnLoad)
					{
						DestroyNow(go);
					}
				}
				Application.SetLoadedLevel(levelName, levelIndex);
			}
			BuildScene(levelName);
			Action<string, bool> handler = sceneLoaded;
			if (handler != null)
			{
				handler(levelName, additive);
			}
			if (!additive)
			{
				foreach (MonoBehaviour b in Behaviours())
				{
					if (b.awoken)
					{
						System.Reflection.MethodInfo method = Lifecycle.FindMethod(b.GetType(), "OnLevelWasLoaded", 1);
						if (method != null && method.GetParameters()[0].ParameterType == typeof(int))
						{
							Lifecycle.Invoke(b, method, new object[] { levelIndex });
						}
					}
				}
			}
		}

		internal static AsyncOperation LoadLevelAsync(string levelName, int levelIndex, bool additive)
		{
			AsyncOperation operation = new AsyncOperation();
			RunNextFrame(() => CompleteLoad(operation, levelName, levelIndex, additive));
			return operation;
		}

		private static void CompleteLoad(AsyncOperation operation, string levelName, int levelIndex, bool additive)
		{
			LoadLevel(levelName, levelIndex, additive);
			operation.done = true;
		}

		// ---- folders ----

		/// <summary>The folder holding Resources/ and StreamingAssets/.</summary>
		public static string assetsPath
		{
			get
			{
				if (assetsPathValue == null)
				{
					assetsPathValue = FindAssetsFolder(Directory.GetCurrentDirectory()) ?? FindAssetsFolder(AppContext.BaseDirectory) ?? Path.Combine(Directory.GetCurrentDirectory(), "Assets");
				}
				return assetsPathValue;
			}
			set
			{
				assetsPathValue = value == null ? null : Path.GetFullPath(value);
				Resources.ClearCache();
			}
		}

		private static string FindAssetsFolder(string start)
		{
			for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
			{
				string candidate = Path.Combine(dir.FullName, "Assets");
				if (Directory.Exists(Path.Combine(candidate, "Resources")) || Directory.Exists(Path.Combine(candidate, "StreamingAssets")))
				{
					return candidate;
				}
			}
			return null;
		}

		/// <summary>Where PlayerPrefs and the game's saved files live: RALVEZA_PERSISTENT_PATH, else ~/.local/share/RalveZa.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (persistentDataPathValue == null)
				{
					string fromEnvironment = Environment.GetEnvironmentVariable("RALVEZA_PERSISTENT_PATH");
					persistentDataPathValue = !string.IsNullOrEmpty(fromEnvironment)
						? Path.GetFullPath(fromEnvironment)
						: Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "RalveZa");
				}
				return persistentDataPathValue;
			}
			set
			{
				persistentDataPathValue = value == null ? null : Path.GetFullPath(value);
			}
		}

		// ---- reset ----

		/// <summary>Destroys every object and clears time, frames, pending work, the loaded level and the scene-load listeners (a host boots anew).</summary>
		public static void Reset()
		{
			sceneLoaded = null;
			// An object made while the others go (an OnDestroy asking for a plug-in's singleton) goes too.
			for (bool destroyed = true; destroyed; )
			{
				destroyed = false;
				foreach (GameObject go in LiveGameObjects())
				{
					if (!go.destroyed && go.transform.parent == null)
					{
						DestroyNow(go);
						destroyed = true;
					}
				}
			}
			gameObjects.Clear();
			components.Clear();
			pendingStarts.Clear();
			pendingDestroys.Clear();
			nextFrameActions.Clear();
			CoroutineScheduler.Clear();
			deadCount = 0;
			phase = Phase.Idle;
			Time.ResetClock();
			Application.SetLoadedLevel("", 0);
			Resources.ClearCache();
		}
	}
}
