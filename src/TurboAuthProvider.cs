/*
 * Registry of login providers. Each instance the constructor creates is added to a shared list
 * and, through the id setter, to a lookup by id. The static fields create the session, platform,
 * Facebook, device and dev providers when the type is first used. The platform provider reports
 * its id as googleplay, and lookups map gamecenter or googleplay back to it.
 */
using System.Collections.Generic;

namespace RalveZa
{
	public class TurboAuthProvider
	{
		#region
		private const string PLATFORM_ID = "platform";
		private const string PLATFORM_GAMECENTER_ID = "gamecenter";
		private const string PLATFORM_GOOGLEPLAY_ID = "googleplay";
		#endregion
		private static Dictionary<string, TurboAuthProvider> idDict;

		private static List<TurboAuthProvider> _all;
		/// <summary>
		/// The dictionary and list are created lazily here because the static fields below call
		/// this constructor during type initialisation, before either collection exists. A second
		/// provider with an id already registered makes the setter's Add throw.
		/// </summary>
		public TurboAuthProvider (string id)
		{
			if(idDict == null)
			{
				idDict = new Dictionary<string, TurboAuthProvider>();
			}
			if(_all == null)
			{
				_all = new List<TurboAuthProvider>();
			}	
			_all.Add(this);
			this.id = id;

		}
		public static TurboAuthProvider SESSION = new TurboAuthProvider("session");
		public static TurboAuthProvider PLATFORM = new TurboAuthProvider("platform");
		public static TurboAuthProvider FACEBOOK = new TurboAuthProvider("facebook");
		public static TurboAuthProvider DEVICE = new TurboAuthProvider("device");
		public static TurboAuthProvider DEV = new TurboAuthProvider("dev");

		string _id;
		/// <summary>
		/// The string that will be used to communicate to the server. If platform, will return googleplay.
		/// </summary>
		/// <value>The property.</value>
		public string id {
			get { 
				string platformId = _id;
				// Only the raw id "platform" is translated, so PLATFORM.id reads googleplay and
				// Equals compares these translated ids.
				if(_id == PLATFORM_ID) platformId = PLATFORM_GOOGLEPLAY_ID;
				return platformId;
			
			}
			set {
				_id = value;
				idDict.Add(value, this);
			}
		}

		public bool
		Equals (TurboAuthProvider provider)
		{
			return (id == provider.id);
		}

		public static TurboAuthProvider GetById (string id)
		{
			TurboAuthProvider provider = null;
			// Example: GetById("gamecenter") and GetById("googleplay") both look up "platform" and
			// return PLATFORM. An unregistered id leaves provider null, so null is returned.
			id = id == PLATFORM_GAMECENTER_ID || id == PLATFORM_GOOGLEPLAY_ID ? PLATFORM_ID : id;
			idDict.TryGetValue (id, out provider);
			return provider;
		}

		public static List<TurboAuthProvider>
		all {
			get { return _all; }
		}
	}
}
