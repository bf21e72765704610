/*
 * Sends a batch of analytics records to the server's analytics method. It attaches a session token
 * when one is available and opts out of call stats and progress tracking.
 */
using System.Collections.Generic;

using UnityEngine;

namespace RalveZa
{
	public class SendAnalyticsRequestVO : NetworkRequestVO<SendAnalyticsResponseVO>
	{
        public List<AnalyticsRecord> records;

		#region implemented abstract members of NetworkRequestVO

		public override int version {
			get { return 1; }
		}
		
		public override string method {
			get { return "analytics"; }
		}

		public override RequiresSessionToken requiresSessionToken
		{
			get { return RequiresSessionToken.WhenAvailable; }
		}

		public override bool sendsCallStats
		{
		    get
		    {
                return false;
            }
		}

		public override bool trackProgress
		{
		    get
		    {
		        return false;
		    }
		}
	    
		/// <summary>
		/// Reads the stored token from PlayerPrefs on each access instead of caching it, and
		/// returns null when no token is saved.
		/// </summary>
		public string session_token
		{
			get
			{
				if (PlayerPrefs.HasKey(PlayerPrefsString.TURBO_SESSION_TOKEN.key))
				    return PlayerPrefs.GetString(PlayerPrefsString.TURBO_SESSION_TOKEN.key);

			    return null;
			}
		}

	    /// <summary>
	    /// Read from Unity's SystemInfo each time it is accessed.
	    /// </summary>
	    public string device_id
	    {
	        get { return SystemInfo.deviceUniqueIdentifier; }
	    }
        #endregion
    }

    public class SendAnalyticsResponseVO: NetworkResponseVO
    {
        public SendAnalyticsResponseVO() : base()
        {
        }
    }
}
