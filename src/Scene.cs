/*
 * Describes a Unity scene by id, build index, folder path and an optional context-view tag. Each
 * instance is registered in static dictionaries keyed by id, index and tag. The first constructor
 * call creates these dictionaries, and the static getters read them. getById logs an error when
 * nothing matches, while the other getters return null without logging.
 */
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.context.api;
using strange.extensions.context.impl;

namespace RalveZa
{
	public class Scene
	{
		static Dictionary<string, Scene> idDict;
		static Dictionary<int, Scene> indexDict;
		static Dictionary<string, Scene> contextDict;

        public Scene(string id, int index, string path, string contextViewTag = null)
        {
	        idDict ??= new Dictionary<string, Scene>();
	        indexDict ??= new Dictionary<int, Scene>();
	        contextDict ??= new Dictionary<string, Scene>();

	        this.id = id;
			this.index = index;
			this.path = path;

			_contextView = contextViewTag;

			// A scene built without a tag cannot be found through getByContextTag.
			if (contextViewTag != null)
				contextDict.Add(contextViewTag, this);
        }

		string _id;
		public string id
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
				// Add throws ArgumentException on a repeated id; the index setter does the same
				// for a repeated index.
				idDict.Add(value, this);
			}
		}

		int _index;
		public int index
		{
			get
			{
				return _index;
			}
			set
			{
				_index = value;
				indexDict.Add(value, this);
			}
		}

		string _path;
		public string path
		{
			get
			{
				return _path;
			}
			set
			{
				_path = value;
			}
		}

		bool _loaded = false;
		public bool loaded
        {
			get
			{
				return _loaded;
			}
			set
			{
				_loaded = value;
			}
		}

		public string fileName
        {
			get
			{
				return id + ".unity";
			}
		}

		public string pathWithFileName
		{
			get
			{
				// path is joined without a separator, so it must end with one. For example, path
				// "Assets/Scenes/" and id "Main" give "Assets/Scenes/Main.unity".
				return path + fileName;
			}
		}

		public  string _contextView ;
		public IContextView contextView
		{
			get
			{
				// Searches for the tagged GameObject on every read; the result is not cached.
				return GameObjectUtil.GetTaggedGameObjectWithComponent<ContextView>(_contextView);
			}
		}

		public static Scene getById(string id)
		{
			Scene s = null;
			if (!idDict.TryGetValue(id, out s))
			{
				Logger.Error($"Could not find scene with ID '{id}'");
			}
			return s;
		}

		public static Scene getByIndex(int index)
		{
			Scene s = null;
			indexDict.TryGetValue(index, out s);
			return s;
		}

		public static Scene getByContextTag(string contextTag)
		{
			Scene s = null;
			contextDict.TryGetValue(contextTag, out s);
			return s;
		}
	}
}
