/*
 * Holds the game's static configuration, filled from key=value text resources the first time the
 * class is touched. Load gathers built-in defaults, two values saved in PlayerPrefs, optional
 * caller overrides and, in debug builds only, a file named after the OS user. It merges them so
 * that later sources win, and SetProperties parses the required keys into the static fields,
 * Logger and Application. Debug and FPS-counter settings are not stored here; they are forwarded
 * to CoreProperties. Load can be called again to reapply everything with new overrides.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Globalization;
using System;
using com.adjust.sdk;

namespace RalveZa {
	public static class GameProperties
	{
		//------------------------------------------------------------
		//	server
		//------------------------------------------------------------
		
		public static string	serverProtocol;
		public static string	serverHost;
		/// <summary>
		/// Unlike serverProtocol and serverHost, this is resolved through GetKeyValue, so {key}
		/// placeholders in its text are replaced by other properties' values.
		/// </summary>
		public static string	serverUrl;
		public static int		serverLoginVersion;

		//------------------------------------------------------------
		//	s3
		//------------------------------------------------------------
		
		public static string	s3Protocol;
		public static string	s3Host;
		/// <summary>
		/// Expanded through GetKeyValue, like serverUrl.
		/// </summary>
		public static string	s3Url;
		public static string	s3Bucket;
		public static string	s3BucketBundles;

		//------------------------------------------------------------
		//	platform
		//------------------------------------------------------------
		
		public static string	androidGooglePlayStoreUrl;
		public static string	iosItunesId;
		public static string	iosItunesStoreUrl;

		//------------------------------------------------------------
		//	git
		//------------------------------------------------------------
		
		public static string	gitBranch;

		//------------------------------------------------------------
		//	data
		//------------------------------------------------------------
		
		public static string	dataBaseUrl;
		public static string	dataManifestUrl;
		public static Dictionary<string, string>	dataVariations;
		public static string	dataConfigUrl;
		public static string	dataBranch;
		public static bool		dataUseLocal;

		//------------------------------------------------------------
        //  localization
		//------------------------------------------------------------

        public static string 	localizationDefaultKey;
		
		//------------------------------------------------------------
		//	adjust
		//------------------------------------------------------------

        public static AdjustUtil.AdjustEnvironment adjustEnvironment;
        public static AdjustUtil.LogLevel adjustLogLevel;
		
		//------------------------------------------------------------
		//	bundle
		//------------------------------------------------------------
		
		public static string	bundleBaseUrl;
		public static string	bundleManifestUrl;
		public static Dictionary<string, string>	bundleVariations;
		public static string	bundleManifestResourcePath;
		public static bool		bundleLocked;
		public static bool		bundleLoadFromMainAssetInEditor;
		public static bool		bundleAutoRefreshAssets;
		
		//------------------------------------------------------------
		//	application
		//------------------------------------------------------------
		
		public static float		messageDuration;
		public static float		matchLoadingScreenAutoHideDelay;
		public static int		dailyQuestLimit;
		
		//------------------------------------------------------------
		//	connection
		//------------------------------------------------------------
		
		public static double	connectionSlowStateThreshold;
		public static int		connectionNumNormalCallDurations;
		public static int		connectionNumSlowCallDurations;
		public static int		connectionHeartbeatFrequency;
		public static string	connectionProxy;
		public static bool		connectionSendAnalytics;

		//------------------------------------------------------------
		//	force
		//------------------------------------------------------------

		public static bool		forceUnits;
		public static bool		forceFtue;
		public static bool		forceMatchPlayback;
		public static string	forcePnpMapId;
		public static bool		forcePnpNewMatch;
		public static bool		forceAppUpdate;
		
		//------------------------------------------------------------
		//	forced
		//------------------------------------------------------------
		
		public static string	forcedSessionToken;
		public static string	forcedPvpOpponentId;
		public static string	forcedComponents;

		//------------------------------------------------------------
		//	skip
		//------------------------------------------------------------
		
		public static bool		skipIAP;
		public static bool		skipReplay;
		public static bool		skipIntroVideo;
		public static bool		skipFtue;
		public static bool		skipFtueIntro;
		public static bool		skipTutorials;
		public static bool		skipMissionPrerequisites;
		public static bool		skipFeatureLocks;
		public static bool		skipForceUpdate;
		public static bool		skipCudlr;
		public static bool		skipNews;
		
		//------------------------------------------------------------
		//	debug
		//------------------------------------------------------------
		
		public static bool 		debugSettingsMenu;
		public static bool 		attackEffectsDebugEnabled;
		
		/// <summary>
		/// Forwards to CoreProperties, which holds the value. This property and every counter
		/// property below keep no storage of their own here.
		/// </summary>
		public static bool debug {
			get { return CoreProperties.debug; }
			set { CoreProperties.debug = value; }
		}
		
		public static bool gamePaused {
			get { return CoreProperties.gamePaused; }
			set { CoreProperties.gamePaused = value; }
		}

		public static bool counterEnabled {
			get { return CoreProperties.counterEnabled; }
			set { CoreProperties.counterEnabled = value; }
		}

		public static CodeStage.AdvancedFPSCounter.OperationMode counterOperationMode {
			get { return CoreProperties.counterOperationMode; }
			set { CoreProperties.counterOperationMode = value; }
		}

		public static CodeStage.AdvancedFPSCounter.Labels.LabelAnchor counterFpsAnchor {
			get { return CoreProperties.counterFpsAnchor; }
			set { CoreProperties.counterFpsAnchor = value; }
		}

		public static bool counterFpsShowAverage {
			get { return CoreProperties.counterFpsShowAverage; }
			set { CoreProperties.counterFpsShowAverage = value; }
		}

		public static bool counterFpsShowMilliseconds {
			get { return CoreProperties.counterFpsShowMilliseconds; }
			set { CoreProperties.counterFpsShowMilliseconds = value; }
		}

		public static bool counterFpsShowMinMax {
			get { return CoreProperties.counterFpsShowMinMax; }
			set { CoreProperties.counterFpsShowMinMax = value; }
		}

		public static bool counterMemoryEnabled {
			get { return CoreProperties.counterMemoryEnabled; }
			set { CoreProperties.counterMemoryEnabled = value; }
		}

		public static CodeStage.AdvancedFPSCounter.Labels.LabelAnchor counterMemoryAnchor {
			get { return CoreProperties.counterMemoryAnchor; }
			set { CoreProperties.counterMemoryAnchor = value; }
		}

		public static bool counterMemoryPrecise {
			get { return CoreProperties.counterMemoryPrecise; }
			set { CoreProperties.counterMemoryPrecise = value; }
		}

		public static bool counterMemoryAllocated {
			get { return CoreProperties.counterMemoryAllocated; }
			set { CoreProperties.counterMemoryAllocated = value; }
		}

		public static bool counterMemoryMono {
			get { return CoreProperties.counterMemoryMono; }
			set { CoreProperties.counterMemoryMono = value; }
		}

		public static bool counterMemoryTotal {
			get { return CoreProperties.counterMemoryTotal; }
			set { CoreProperties.counterMemoryTotal = value; }
		}

		public static bool counterDeviceEnabled {
			get { return CoreProperties.counterDeviceEnabled; }
			set { CoreProperties.counterDeviceEnabled = value; }
		}

		public static CodeStage.AdvancedFPSCounter.Labels.LabelAnchor counterDeviceAnchor {
			get { return CoreProperties.counterDeviceAnchor; }
			set { CoreProperties.counterDeviceAnchor = value; }
		}

		public static bool counterDeviceCpu {
			get { return CoreProperties.counterDeviceCpu; }
			set { CoreProperties.counterDeviceCpu = value; }
		}

		public static bool counterDeviceGpu {
			get { return CoreProperties.counterDeviceGpu; }
			set { CoreProperties.counterDeviceGpu = value; }
		}

		public static bool counterDeviceRam {
			get { return CoreProperties.counterDeviceRam; }
			set { CoreProperties.counterDeviceRam = value; }
		}

		public static bool counterDeviceScreen {
			get { return CoreProperties.counterDeviceScreen; }
			set { CoreProperties.counterDeviceScreen = value; }
		}

		/// <summary>
		/// Runs once, before the first use of any GameProperties member. A failure is logged and
		/// swallowed, and the static constructor does not run again. Fields assigned before the
		/// failing step keep their values, and the rest stay at their defaults until Load is called
		/// explicitly.
		/// </summary>
		static GameProperties()
		{
			try {
				Load();
			}
			catch (Exception err) {
				Logger.Error("FAILED TO LOAD GameProperties");
				Debug.LogException(err);
			}
		}
		
		/// <summary>
		/// Precedence from lowest to highest is default.properties, PlayerPrefs,
		/// overrideProperties, then the per-user file. For example, if the defaults give
		/// data.branch as A, PlayerPrefs gives B and the user file gives C, the result is C. A
		/// missing default resource yields null, and because the PlayerPrefs dictionary is never
		/// null, the first merge then throws.
		/// </summary>
		public static void Load(Dictionary<string, string> overrideProperties = null)
		{
			Dictionary<string, string> defaultProperties = GetDefaultProperties();
			Dictionary<string, string> playerPrefProperties = GetPlayerPrefProperties();
			Dictionary<string, string> userProperties = GetUserProperties();
			
			Dictionary<string, string> mergedProperties = MergeProperties(defaultProperties, playerPrefProperties);
			
			if (overrideProperties != null) {
				mergedProperties = MergeProperties(mergedProperties, overrideProperties);
			}
			
			// The user file is merged last, so in debug builds it wins even over explicit
			// overrides.
			mergedProperties = MergeProperties(mergedProperties, userProperties);
			
			// Any required key absent from every source stops this with KeyNotFoundException.
			// Fields assigned before that key keep their new values.
			SetProperties(mergedProperties);
		}

		/// <summary>
		/// Null input returns null, which MergeProperties treats as nothing to merge when passed as
		/// its second argument.
		/// </summary>
		public static Dictionary<string, string> ParseProperties(string propertySource)
		{
			if (propertySource == null) {
				return null;
			}

			Dictionary<string, string> properties = new Dictionary<string, string>();

			StringReader reader = new StringReader(propertySource);
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				line = line.Trim();
				// Lines are trimmed first, so blank lines and lines whose first non-space
				// character is '#' are skipped.
				if (string.IsNullOrEmpty(line) || line.IndexOf('#') == 0) {
					continue;
				}
				
				int splitIndex = line.IndexOf('=');
				// A line with no '=' gives -1 and a line starting with '=' gives 0; both are
				// dropped. Since the line is already trimmed, any kept key is non-empty.
				if (splitIndex <= 0) {
					continue;
				}
				
				string key = line.Slice(0, splitIndex).Trim();
				string value = line.Substring(splitIndex + 1).Trim();
				
				// Everything from the first '#' in the value onward is removed, so "a.b = 12 #
				// note" yields key a.b and value 12. A value can therefore never contain '#'.
				splitIndex = value.IndexOf('#');
				if (splitIndex > -1) {
					value = value.Substring(0, splitIndex).Trim();
				}

				// A key repeated within one source makes Add throw ArgumentException, so each
				// source must list a key at most once.
				properties.Add(key, value);
			}
			
			return properties;
		}

		/// <summary>
		/// Reads required keys with the indexer, so every key used here must exist in the merged
		/// dictionary. int.Parse uses the current culture, while the float and double values use
		/// InvariantCulture so a '.' decimal separator parses on any device locale.
		/// </summary>
		private static void SetProperties(Dictionary<string, string> properties)
		{
			// application

			Application.targetFrameRate	= int.Parse	(properties["application.frameRate"]);
			// The conditional operator evaluates only the chosen branch, so in non-debug builds
			// application.debug is never read and may be absent.
			debug						= Debug.isDebugBuild ? bool.Parse(properties["application.debug"]) : false;
			debugSettingsMenu			= bool.Parse(properties["application.debugSettingsMenu"]);

			// server

			serverProtocol				= properties["server.protocol"];
			serverHost					= properties["server.host"];
			serverUrl					= GetKeyValue("server.url", properties);
			serverLoginVersion			= int.Parse(properties["server.login.version"]);

			// s3

			s3Protocol					= properties["s3.protocol"];
			s3Host						= properties["s3.host"];
			s3Url						= GetKeyValue("s3.url", properties);
			s3Bucket					= properties["s3.bucket"];
			s3BucketBundles				= properties["s3.bucket.bundles"];

			// platform
			androidGooglePlayStoreUrl	= GetKeyValue("platform.android.googleplay.storeUrl", properties);
			// Read verbatim, while both store URLs go through placeholder expansion and so can
			// refer to it as {platform.ios.itunes.id}.
			iosItunesId					= properties["platform.ios.itunes.id"];
			iosItunesStoreUrl			= GetKeyValue("platform.ios.itunes.storeUrl", properties);
			
			// git

			gitBranch					= GitBranch.name;

			// data

			if (string.IsNullOrEmpty(dataBaseUrl)) {
				// Only filled while still empty, so a value assigned before Load, or by an earlier
				// Load, survives later reloads.
				dataBaseUrl				= properties["data.baseUrl"];
			}
			dataBranch					= properties["data.branch"];
			dataUseLocal				= bool.Parse(properties["data.useLocal"]);

            // localization
            localizationDefaultKey      = properties["localization.defaultKey"];

			// connection

			connectionSlowStateThreshold		= double.Parse	(properties["connection.slowConnectionThreshold"], CultureInfo.InvariantCulture);
			connectionNumNormalCallDurations	= int.Parse		(properties["connection.numCountNormalCallDurations"]);
			connectionNumSlowCallDurations		= int.Parse		(properties["connection.numCountSlowCallDurations"]);
			connectionHeartbeatFrequency		= int.Parse		(properties["connection.heartbeatFrequency"]);
			connectionProxy						= properties	["connection.proxy"];
			connectionSendAnalytics				= bool.Parse	(properties["connection.sendAnalytics"]);

			// adjust

            adjustEnvironment = (AdjustUtil.AdjustEnvironment)int.Parse(properties["adjust.environment"]);
            // Both Adjust settings are stored as integers and cast to their enums unchecked. A
            // number with no named member still casts without error.
            adjustLogLevel = (AdjustUtil.LogLevel)int.Parse(properties["adjust.logLevel"]);

			// bundle

			if (string.IsNullOrEmpty(bundleBaseUrl)) {
				// Same keep-if-set rule as dataBaseUrl.
				bundleBaseUrl				= properties["bundle.baseUrl"];
			}
			bundleManifestResourcePath		= properties["bundle.manifestResourcePath"];
			bundleLocked					= bool.Parse(properties["bundle.locked"]);
			bundleLoadFromMainAssetInEditor	= bool.Parse(properties["bundle.loadFromMainAssetInEditor"]);
			bundleAutoRefreshAssets			= bool.Parse(properties["bundle.autoRefreshAssets"]);

			// log

			Logger.enabled					= bool.Parse	(properties["logger.enabled"]);
			// The three level settings are passed on as raw strings for Logger to interpret.
			Logger.SetFilterLevels							(properties["logger.filterLevels"]);
			Logger.SetIncludeLevels							(properties["logger.includeLevels"]);
			Logger.SetExcludeLevels							(properties["logger.excludeLevels"]);
			Logger.showDateTime								= bool.Parse(properties["logger.showDateTime"]);
			Logger.dateTimeFormat							= properties["logger.dateTimeFormat"];
			
			// With InvariantCulture, "1.5" parses as 1.5 even where the locale uses ',' for
			// decimals.
			messageDuration								= float.Parse(properties["message.duration"], CultureInfo.InvariantCulture);
			matchLoadingScreenAutoHideDelay					= float.Parse(properties["matchLoadingScreen.autoHideDelay"], CultureInfo.InvariantCulture);

			dailyQuestLimit									= int.Parse(properties["dailyquest.limit"]);

			// force
			forceUnits										= bool.Parse(properties["force.units"]);
			forceFtue										= bool.Parse(properties["force.ftue"]);
			forceMatchPlayback								= bool.Parse(properties["force.matchPlayback"]);
			forcePnpMapId									= properties["force.pnpMapId"];
			forcePnpNewMatch								= bool.Parse(properties["force.pnpNewMatch"]);
			forceAppUpdate									= bool.Parse(properties["force.appUpdate"]);

			// forced

			forcedSessionToken								= properties["forced.session.token"];
			forcedPvpOpponentId								= properties["forced.pvp.opponentId"];
			forcedComponents								= properties["forced.components"];
			
			// skip

			skipIAP											= bool.Parse(properties["skip.iap"]);
			skipReplay										= bool.Parse(properties["skip.replay"]);
			skipFtue										= bool.Parse(properties["skip.ftue"]);
			skipFtueIntro									= bool.Parse(properties["skip.ftueIntro"]);
			skipIntroVideo									= bool.Parse(properties["skip.introVideo"]);
			skipTutorials									= bool.Parse(properties["skip.tutorials"]);
			skipMissionPrerequisites						= bool.Parse(properties["skip.missionPrerequisites"]);
			skipFeatureLocks								= bool.Parse(properties["skip.featureLocks"]);
			skipForceUpdate									= bool.Parse(properties["skip.forceUpdate"]);
			skipCudlr										= bool.Parse(properties["skip.cudlr"]);
			skipNews										= bool.Parse(properties["skip.news"]);
			
			// counter

			counterEnabled									= bool.Parse(properties["counter.enabled"]);
			// byte.Parse rejects text outside 0–255 before the unchecked enum cast. The assignment
			// goes through the forwarding property into CoreProperties.
			counterOperationMode							= (CodeStage.AdvancedFPSCounter.OperationMode)byte.Parse(properties["counter.operationmode"]);
			counterFpsAnchor								= (CodeStage.AdvancedFPSCounter.Labels.LabelAnchor)byte.Parse(properties["counter.fps.anchor"]);
			counterFpsShowAverage							= bool.Parse(properties["counter.fps.average"]);
			counterFpsShowMilliseconds						= bool.Parse(properties["counter.fps.milliseconds"]);
			counterFpsShowMinMax							= bool.Parse(properties["counter.fps.minmax"]);
			counterMemoryEnabled							= bool.Parse(properties["counter.memory.enabled"]);
			counterMemoryAnchor								= (CodeStage.AdvancedFPSCounter.Labels.LabelAnchor)byte.Parse(properties["counter.memory.anchor"]);
			counterMemoryPrecise							= bool.Parse(properties["counter.memory.precise"]);
			counterMemoryAllocated							= bool.Parse(properties["counter.memory.allocated"]);
			counterMemoryMono								= bool.Parse(properties["counter.memory.mono"]);
			counterMemoryTotal								= bool.Parse(properties["counter.memory.total"]);
			counterDeviceEnabled							= bool.Parse(properties["counter.device.enabled"]);
			counterDeviceAnchor								= (CodeStage.AdvancedFPSCounter.Labels.LabelAnchor)byte.Parse(properties["counter.device.anchor"]);
			counterDeviceCpu								= bool.Parse(properties["counter.device.cpu"]);
			counterDeviceGpu								= bool.Parse(properties["counter.device.gpu"]);
			counterDeviceRam								= bool.Parse(properties["counter.device.ram"]);
			counterDeviceScreen								= bool.Parse(properties["counter.device.screen"]);
			
			attackEffectsDebugEnabled						= bool.Parse(properties["visuals.attackEffectsDebugEnabled"]);
		}
		
		/// <summary>
		/// Recursively replaces each {name} in a property's value with the fully expanded value of
		/// the property called name. For example, with a = "{b}/{c}", b = "x" and c = "{b}y", a
		/// becomes "x/xy". A placeholder naming a missing key throws KeyNotFoundException.
		/// Placeholders must not form a cycle, because each one recurses with no depth limit.
		/// </summary>
		private static string GetKeyValue(string key, Dictionary<string, string> properties)
		{
			string val = properties[key];
			System.Text.StringBuilder builder = new System.Text.StringBuilder(val);
			
			// Matches are collected from the unexpanded text. StringBuilder.Replace swaps every
			// occurrence, so a placeholder that appears twice is fully expanded by its first
			// match, and the second match finds nothing left to replace.
			System.Text.RegularExpressions.MatchCollection matches = Regex.Matches(builder.ToString(), @"\{([^}]*)\}");
			foreach (Match match in matches)
			{
				builder.Replace(
					match.Value,
					GetKeyValue(match.Groups[1].Value, properties)
				);
			}
			
			return builder.ToString();
		}
		
		private static Dictionary<string, string> GetDefaultProperties()
		{
			// Yields null when the default resource is absent, which makes Load's first merge
			// throw.
			string propertySource = LoadProperties("default.properties");
			Dictionary<string, string> properties = ParseProperties(propertySource);

			return properties;
		}
		
		/// <summary>
		/// Only server.host and data.branch can come from PlayerPrefs, and each only if its key was
		/// saved. Otherwise the dictionary is empty, never null.
		/// </summary>
		private static Dictionary<string, string> GetPlayerPrefProperties()
		{
			Dictionary<string, string> properties = new Dictionary<string, string>();
		
			if (PlayerPrefs.HasKey(PlayerPrefsString.SERVER_HOST.key)) {
				properties["server.host"] = PlayerPrefs.GetString(PlayerPrefsString.SERVER_HOST.key);
			}
			if (PlayerPrefs.HasKey(PlayerPrefsString.DATA_BRANCH.key)) {
				properties["data.branch"] = PlayerPrefs.GetString(PlayerPrefsString.DATA_BRANCH.key);
			}

			return properties;
		}

		private static Dictionary<string, string> GetUserProperties()
		{
			// Only debug builds look for a resource named after System.Environment.UserName plus
			// ".properties". Other builds, or a missing file, give an empty dictionary.
			if (Debug.isDebugBuild) {
				string username = System.Environment.UserName;
				string propertySource = LoadProperties(username + ".properties");
				if (propertySource != null) {
					return ParseProperties(propertySource);
				}
			}

			return new Dictionary<string, string>();
		}

		/// <summary>
		/// Looks under Data/Properties in Resources. A missing asset, a non-text asset or any
		/// exception during loading yields null.
		/// </summary>
		private static string LoadProperties(string id)
		{
			string path = "Data/Properties/" + id;
			
			string propertySource = null;
			try {
				TextAsset file = Resources.Load(path) as TextAsset;
				if (file != null) {
					propertySource = file.text;
				}
			} catch {
				// no op
			}

			return propertySource;
		}

		/// <summary>
		/// Copies defaultDict and overlays userDict, so neither input is modified and userDict wins
		/// on shared keys. A null userDict returns defaultDict itself rather than a copy, and a
		/// null defaultDict with a non-null userDict makes the copy constructor throw
		/// ArgumentNullException.
		/// </summary>
		private static Dictionary<string, string> MergeProperties(Dictionary<string, string> defaultDict, Dictionary<string, string> userDict)
		{
			if (userDict == null) {
				return defaultDict;
			}
			
			Dictionary<string, string> mergedDict = new Dictionary<string, string>(defaultDict);

			foreach (KeyValuePair<string, string> pair in userDict)
			{
				if (mergedDict.ContainsKey(pair.Key)) {
					mergedDict[pair.Key] = pair.Value;
				} else {
					mergedDict.Add(pair.Key, pair.Value);
				}
			}
			
			return mergedDict;
		}

	}
}
