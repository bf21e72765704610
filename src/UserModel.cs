/*
 * Keeps the player's profile and session state. The device, Facebook and session tokens share one
 * pattern. The getter loads from PlayerPrefs on first read while the cache is null, and the setter
 * updates the cache and either saves the value or, for null, deletes the stored key. The session
 * token is also mirrored to the cloud preferences service. Completed missions and objectives live
 * only in memory.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
	public class UserModel : IUserModel
	{
		[Inject]
		public ICloudPlayerPrefsService cloudService { get; set; }
			
		public bool loggedIn { get; set; }
		public string id { get; set; }
		public string username { get; set; }
		public string photo_url { get; set; }
		public long xp { get; set; }
		public long level { get; set; }
		public long softBalance { get; set; }
		public long hardBalance { get; set; }
		public long currencyAcceleratorEndTime { get; set; }

		private string _deviceToken;
		public string deviceToken
		{
			get
			{
				// Storage is read only while the cache is null, so once a value is cached, later
				// changes to PlayerPrefs are not seen.
				if(_deviceToken == null && PlayerPrefs.HasKey(PlayerPrefsString.DEVICE_TOKEN.key))
				{
					_deviceToken = PlayerPrefs.GetString(PlayerPrefsString.DEVICE_TOKEN.key);
				}

				return _deviceToken;
			}

			set
			{
				_deviceToken = value;
				if (value == null)
				{
					if(PlayerPrefs.HasKey(PlayerPrefsString.DEVICE_TOKEN.key))
					{
						PlayerPrefs.DeleteKey(PlayerPrefsString.DEVICE_TOKEN.key);
					}					
				}
				else
				{
					PlayerPrefs.SetString(PlayerPrefsString.DEVICE_TOKEN.key, value);
					PlayerPrefs.Save();
				}
			}
		}
			
		public ItemVO turboUserNameItem { get; set; }

		private string _facebookAccessToken;
		public string facebookAccessToken
		{
			get
			{
				if(_facebookAccessToken == null && PlayerPrefs.HasKey(PlayerPrefsString.FACEBOOK_ACCESS_TOKEN.key))
				{
					_facebookAccessToken = PlayerPrefs.GetString(PlayerPrefsString.FACEBOOK_ACCESS_TOKEN.key);
				}

				return _facebookAccessToken;
			}

			set
			{
				_facebookAccessToken = value;
				if (value == null)
				{
					if(PlayerPrefs.HasKey(PlayerPrefsString.FACEBOOK_ACCESS_TOKEN.key))
					{
						PlayerPrefs.DeleteKey(PlayerPrefsString.FACEBOOK_ACCESS_TOKEN.key);
					}					
				}
				else
				{
					PlayerPrefs.SetString(PlayerPrefsString.FACEBOOK_ACCESS_TOKEN.key, value);
					PlayerPrefs.Save();
				}
			}
		}

		public bool facebookAccessTokenExists
		{
			get
			{
				// Reads through the getter, so this check can load the token from PlayerPrefs.
				return facebookAccessToken != null;
			}
		}

		public void DeleteFacebookAccessToken()
		{
			facebookAccessToken = null;
		}

		private string _turboSessionToken;
		public string turboSessionToken
		{
			get
			{
				if(_turboSessionToken == null && PlayerPrefs.HasKey(PlayerPrefsString.TURBO_SESSION_TOKEN.key))
				{
					_turboSessionToken = PlayerPrefs.GetString(PlayerPrefsString.TURBO_SESSION_TOKEN.key);
				}

				return _turboSessionToken;
			}

			set
			{
				_turboSessionToken = value;
				if (value == null)
				{
					if(PlayerPrefs.HasKey(PlayerPrefsString.TURBO_SESSION_TOKEN.key))
					{
						PlayerPrefs.DeleteKey(PlayerPrefsString.TURBO_SESSION_TOKEN.key);
						// The cloud entry is cleared only when a local key existed; with no local
						// key, the cloud entry is left untouched.
						cloudService.SetString(PlayerPrefsString.TURBO_SESSION_TOKEN.key, null);
					}					
				}
				else
				{
					PlayerPrefs.SetString(PlayerPrefsString.TURBO_SESSION_TOKEN.key, value);
					PlayerPrefs.Save();

					cloudService.SetString(PlayerPrefsString.TURBO_SESSION_TOKEN.key, value);
				}
			}
		}

		public bool turboSessionTokenExists
		{
			get
			{
				return turboSessionToken != null;
			}
		}

		public void DeleteTurboSessionToken()
		{
			turboSessionToken = null;
		}

		public string platformUserId
		{
			get
			{
				string playerId = null;
				// Null whenever the Google Play manager has no player object.
				if (GooglePlayManager.instance.player != null)
				{
					playerId = GooglePlayManager.instance.player.playerId;
				}
				return playerId;
			}
		}

		private MatchVO _currentMatchVo;
		public MatchVO currentCampaignMatch 
		{ 
			get
			{
				return _currentMatchVo;
			}

			set
			{
				// Null clears the match; a non-null value with the excluded template is ignored
				// and the previous match is kept.
				if (value == null)
				{
					_currentMatchVo = null;
				}
				else
				{
					if (value.match_template_id != "mission_11_a") // Hack, campaign matches are not always campaign matches, so we exclude this template since it's arena
					{
						_currentMatchVo = value;
					}
				}
			}
		}

		private List<string> completedMissions;

		public void AddCompletedMission(string missionId)
		{
			// Duplicates are stored, and lookups are linear scans of the list.
			completedMissions.Add(missionId);
		}

		public bool HasCompletedMission(string missionId)
		{
			return completedMissions.Contains(missionId);
		}

		private List<string> completedObjectives;

		public void AddCompletedObjective(string objectiveId)
		{
			Logger.Debug("adding completed objective id : " + objectiveId);
			completedObjectives.Add(objectiveId);
		}

		public bool HasCompletedObjective(string objectiveId)
		{
			return completedObjectives.Contains(objectiveId);
		}

		public UserModel ()
		{
			loggedIn = false;
			// id starts as the device's unique identifier and loggedIn as false until something
			// else sets them.
			id = SystemInfo.deviceUniqueIdentifier;

			// Both lists are created here, so the Add and Has methods work right after
			// construction.
			completedMissions = new List<string>();
			completedObjectives = new List<string>();
		}


	}
}
