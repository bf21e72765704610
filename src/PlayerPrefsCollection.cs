/*
 * Typed keys into Unity's PlayerPrefs, plus a grouping of keys by value type. Each key object
 * registers itself at construction in a static table for its value type, so
 * PlayerPrefsKey<string>, <int> and <float> each hold a separate table. The static readonly fields
 * of the three subclasses create the known keys. getByKey first forces those subclasses' static
 * initializers so the tables are filled before the lookup, and GetValue reads the stored value
 * from PlayerPrefs.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Newtonsoft.Json;

namespace RalveZa {
	/// <summary>
	/// Holds three optional key lists, one per value type. Any list not given stays null.
	/// </summary>
	public class PlayerPrefsCollection {
		public List<PlayerPrefsString> strings { get; private set; }
		public List<PlayerPrefsInt> ints { get; private set; }
		public List<PlayerPrefsFloat> floats { get; private set; }

		public PlayerPrefsCollection(List<PlayerPrefsString> strings = null, List<PlayerPrefsInt> ints = null, List<PlayerPrefsFloat> floats = null) {
			this.strings = strings;
			this.ints = ints;
			this.floats = floats;
		}
	}

	public class PlayerPrefsString : PlayerPrefsKey<string> {
		public static readonly PlayerPrefsString DEVICE_TOKEN = new PlayerPrefsString("device.token");
		public static readonly PlayerPrefsString FACEBOOK_ACCESS_TOKEN = new PlayerPrefsString("facebook.access.token");
		public static readonly PlayerPrefsString TURBO_SESSION_TOKEN = new PlayerPrefsString("turbo.session.token");

		public static readonly PlayerPrefsString SERVER_HOST = new PlayerPrefsString("server.host");
		public static readonly PlayerPrefsString DATA_BRANCH = new PlayerPrefsString("data.branch");

		public static readonly PlayerPrefsString OBSCURED_PREFS = new PlayerPrefsString("obscured.prefs");
		public static readonly PlayerPrefsString OBSCURED_STRING = new PlayerPrefsString("obscured.string");

		public PlayerPrefsString(string key) : base(key) {}

		/// <summary>
		/// PlayerPrefs.GetString returns an empty string when the key is absent.
		/// </summary>
		public override string GetValue() {
			return UnityEngine.PlayerPrefs.GetString(key);
		}
	}

	public class PlayerPrefsInt : PlayerPrefsKey<int> {
		public static readonly PlayerPrefsInt OBSCURED_BOOL = new PlayerPrefsInt("obscured.bool");
		public static readonly PlayerPrefsInt OBSCURED_BYTE = new PlayerPrefsInt("obscured.byte");
		public static readonly PlayerPrefsInt OBSCURED_CHAR = new PlayerPrefsInt("obscured.char");
		public static readonly PlayerPrefsInt OBSCURED_DECIMAL = new PlayerPrefsInt("obscured.decimal");
		public static readonly PlayerPrefsInt OBSCURED_DOUBLE = new PlayerPrefsInt("obscured.double");
		public static readonly PlayerPrefsInt OBSCURED_FLOAT = new PlayerPrefsInt("obscured.float");
		public static readonly PlayerPrefsInt OBSCURED_INT = new PlayerPrefsInt("obscured.int");
		public static readonly PlayerPrefsInt OBSCURED_LONG = new PlayerPrefsInt("obscured.long");
		public static readonly PlayerPrefsInt OBSCURED_QUATERNION = new PlayerPrefsInt("obscured.quaternion");
		public static readonly PlayerPrefsInt OBSCURED_SBYTE = new PlayerPrefsInt("obscured.sbyte");
		public static readonly PlayerPrefsInt OBSCURED_SHORT = new PlayerPrefsInt("obscured.short");
		public static readonly PlayerPrefsInt OBSCURED_UINT = new PlayerPrefsInt("obscured.uint");
		public static readonly PlayerPrefsInt OBSCURED_ULONG = new PlayerPrefsInt("obscured.ulong");
		public static readonly PlayerPrefsInt OBSCURED_USHORT = new PlayerPrefsInt("obscured.ushort");
		public static readonly PlayerPrefsInt OBSCURED_VECTOR2 = new PlayerPrefsInt("obscured.vector2");
		public static readonly PlayerPrefsInt OBSCURED_VECTOR3 = new PlayerPrefsInt("obscured.vector3");


		public static readonly PlayerPrefsInt AUDIO_MUSIC_ON = new PlayerPrefsInt("audio.music.on");
		public static readonly PlayerPrefsInt AUDIO_SOUNDFX_ON = new PlayerPrefsInt("audio.soundfx.on");

		public static readonly PlayerPrefsInt POSTFX_COLORCORRECT_ON = new PlayerPrefsInt("postfx.colorcorrect.on");
		public static readonly PlayerPrefsInt POSTFX_DOF_ON = new PlayerPrefsInt("postfx.dof.on");

		public static readonly PlayerPrefsInt ANIM_FASTANIM = new PlayerPrefsInt("anim.fastanim.on");

		public static readonly PlayerPrefsInt GFX_SIMPLE = new PlayerPrefsInt("gfx.simple.on");
		public static readonly PlayerPrefsInt GFX_BATTERY_SAVE = new PlayerPrefsInt("gfx.battery.save.on");
		public static readonly PlayerPrefsInt GFX_LOW_RES = new PlayerPrefsInt("gfx.low.res.on");


		public PlayerPrefsInt(string key) : base(key) {}

		/// <summary>
		/// An absent key reads as 0.
		/// </summary>
		public override int GetValue() {
			return UnityEngine.PlayerPrefs.GetInt(key);
		}
	}

	public class PlayerPrefsFloat : PlayerPrefsKey<float> {
		public static readonly PlayerPrefsFloat MATCH_CAMERA_TILT = new PlayerPrefsFloat("match.camera.tilt");
		public static readonly PlayerPrefsFloat MATCH_CAMERA_ZOOM = new PlayerPrefsFloat("match.camera.zoom");

		public PlayerPrefsFloat(string key) : base(key) {}

		/// <summary>
		/// An absent key reads as 0f.
		/// </summary>
		public override float GetValue() {
			return UnityEngine.PlayerPrefs.GetFloat(key);
		}
	}

	/// <summary>
	/// Base class for typed keys. TValueType decides both the return type of GetValue and which
	/// static table a key lands in, because each closed generic type has its own keyDict.
	/// </summary>
	public abstract class PlayerPrefsKey<TValueType> {
		public abstract TValueType GetValue();

		private static Dictionary<string, PlayerPrefsKey<TValueType>> keyDict;

		private string _key;
		public string key {
			get { return _key; }
			// Setting key adds this object to the table. A key string already in that type's table
			// throws, so each string can be created only once per value type.
			set { _key = value; keyDict.Add(value, this); }
		}

		private TValueType _type;
		public TValueType type {
			get { return _type; }
			set { _type = value; }
		}

		public PlayerPrefsKey(string key) {
			// The first constructor of each closed generic type creates that type's table lazily,
			// because the field has no initializer.
			if (keyDict == null) {
				keyDict = new Dictionary<string, PlayerPrefsKey<TValueType>>();
			}
			this.key = key;
			this.type = this.type;
		}

		public static PlayerPrefsKey<TValueType> getByKey(string key) {
			PlayerPrefsKey<TValueType> playerPrefsKey = null;
			// Running the subclasses' type initializers creates all their static keys. Without
			// this, a lookup made before any of those classes was touched would find a null or
			// empty table. Repeat calls do nothing once the initializers have run.
			RuntimeHelpers.RunClassConstructor(typeof(PlayerPrefsString).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(PlayerPrefsInt).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(PlayerPrefsFloat).TypeHandle);
			// A key that was never registered is logged as an error, and null is returned. For
			// example, getByKey("audio.music.on") on PlayerPrefsKey<int> finds AUDIO_MUSIC_ON, but
			// the same string on PlayerPrefsKey<float> finds nothing.
			if (keyDict == null || !keyDict.TryGetValue(key, out playerPrefsKey)) {
				Logger.Error(string.Format("Could not find playerPrefsKey with key '{0}'", key));
			}
			return playerPrefsKey;
		}
	}
}
