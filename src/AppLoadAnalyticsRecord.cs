/*
 * Builds app-load analytics records whose id is "app_load_" plus a state id. Each state is a
 * static instance that registers itself by id in a shared dictionary, so getById maps a string
 * back to its instance. The start record also carries the SKU info blob and the locale.
 */
using System.Collections.Generic;

namespace RalveZa
{
    public class AppLoadStartAnalyticsRecord : AnalyticsRecord
    {
    	public AppLoadStartAnalyticsRecord()
    	{
            // The blob becomes record_data itself, so Init writes the device time fields into it.
            Dictionary<string, string> skuInfo = SkuInfoUtil.GetSkuInfoBlob();

    		Init(skuInfo);

            // Add throws if the blob already has a "locale" key.
            record_data.Add("locale", GetLocalePlugin.GetLocaleIdentifier(true));

            // START gives "app_load_start".
            record_id = "app_load_" + AppLoadAnalyticsState.START.id;
    	}
    }
    public class AppLoadAnalyticsRecord : AnalyticsRecord
    {
    	public AppLoadAnalyticsRecord(AppLoadAnalyticsState state)
    	{
    		Init();
    		// For example, AUTH_COMPLETE gives "app_load_auth_complete".
    		record_id = "app_load_" + state.id;
    	}
    }

    // strongly typed enums while still being able to switch-statement based on string values
    public class AppLoadAnalyticsState
    {
        public static readonly AppLoadAnalyticsState START                       = new AppLoadAnalyticsState("start");

        public static readonly AppLoadAnalyticsState INTRO_VIDEO_INIT            = new AppLoadAnalyticsState("intro_video_init");
        public static readonly AppLoadAnalyticsState INTRO_VIDEO_COMPLETE        = new AppLoadAnalyticsState("intro_video_complete");

        public static readonly AppLoadAnalyticsState SERVER_MANIFESTS_INIT       = new AppLoadAnalyticsState("server_manifests_init");
        public static readonly AppLoadAnalyticsState SERVER_MANIFESTS_COMPLETE   = new AppLoadAnalyticsState("server_manifests_complete");

        public static readonly AppLoadAnalyticsState DATA_MANIFEST_INIT          = new AppLoadAnalyticsState("data_manifest_init");
        public static readonly AppLoadAnalyticsState DATA_MANIFEST_COMPLETE      = new AppLoadAnalyticsState("data_manifest_complete");

        public static readonly AppLoadAnalyticsState DATA_DOWNLOAD_INIT          = new AppLoadAnalyticsState("data_download_init");
        public static readonly AppLoadAnalyticsState DATA_DOWNLOAD_COMPLETE      = new AppLoadAnalyticsState("data_download_complete");

        public static readonly AppLoadAnalyticsState BUNDLES_MANIFEST_INIT       = new AppLoadAnalyticsState("bundles_manifest_init");
        public static readonly AppLoadAnalyticsState BUNDLES_MANIFEST_COMPLETE   = new AppLoadAnalyticsState("bundles_manifest_complete");

        public static readonly AppLoadAnalyticsState BUNDLES_DOWNLOAD_INIT       = new AppLoadAnalyticsState("bundles_download_init");
        public static readonly AppLoadAnalyticsState BUNDLES_DOWNLOAD_COMPLETE   = new AppLoadAnalyticsState("bundles_download_complete");

        public static readonly AppLoadAnalyticsState AUTH_INIT                   = new AppLoadAnalyticsState("auth_init");
        public static readonly AppLoadAnalyticsState AUTH_COMPLETE               = new AppLoadAnalyticsState("auth_complete");

    	//Tutorial state for tutorial flow user student segregation
    	public static readonly AppLoadAnalyticsState INITIAL_SCREEN_LANDING      = new AppLoadAnalyticsState("initial_screen_landing");
    	public static readonly AppLoadAnalyticsState INITIAL_SCREEN_FTUE      	 = new AppLoadAnalyticsState("initial_screen_ftue");
    	public static readonly AppLoadAnalyticsState INITIAL_SCREEN_HQ      	 = new AppLoadAnalyticsState("initial_screen_hq");
    	public static readonly AppLoadAnalyticsState INITIAL_SCREEN_PN_MATCH     = new AppLoadAnalyticsState("initial_screen_pn_match");

    	public string id
        {
            get { return _id; }
            set
            {
                // Setting an id registers it. Reusing an id already in the dictionary throws, and
                // changing an id leaves the old key mapped to this instance as well.
                _id = value;
                idDict.Add(value, this);
            }
        }

        private string _id;

        /// <summary>
        /// Static fields initialize in textual order, so the states above are built before this
        /// field. The constructor therefore creates the dictionary on first use; an initializer
        /// here would replace the filled dictionary.
        /// </summary>
        private static Dictionary<string, AppLoadAnalyticsState> idDict;

        public AppLoadAnalyticsState(string id)
        {
            if (idDict == null)
                idDict = new Dictionary<string, AppLoadAnalyticsState>();

            this.id = id;
        }

        /// <summary>
        /// Logs an error and returns null for an unknown id. Any call first runs the static
        /// initializers, so every state above is registered.
        /// </summary>
        public static AppLoadAnalyticsState getById(string id)
        {
            AppLoadAnalyticsState result = null;
            if (!idDict.TryGetValue(id, out result))
            {
                Logger.Error(string.Format("Could not find state with ID '{0}'", id));
            }
            return result;
        }
    }
}
