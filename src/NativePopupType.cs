/*
 * Defines a closed set of native popup kinds, each pairing an id with localization keys for the
 * title, message, OK and optional cancel text. Building an instance registers it in a static
 * dictionary through the id setter, which lets GetById find the seven predefined instances. The
 * text properties resolve their keys through Localization.Get on every read. The type property
 * reports OK or OK_CANCEL depending on whether a cancel key is set.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
    public class NativePopupType
    {
        public const string SYSTEM_MESSAGE_TITLE_KEY        = "SYSTEM_MESSAGE_TITLE";
        public const string SYSTEM_MESSAGE_MESSAGE_KEY      = "SYSTEM_MESSAGE_MESSAGE";
        public const string SYSTEM_MESSAGE_OK_KEY           = "SYSTEM_MESSAGE_OK";

        public const string FORCE_RESTART_TITLE_KEY         = "FORCE_RESTART_TITLE";
        public const string FORCE_RESTART_MESSAGE_KEY       = "FORCE_RESTART_MESSAGE";
        public const string FORCE_RESTART_OK_KEY            = "FORCE_RESTART_OK";

        public const string FORCE_UPDATE_TITLE_KEY          = "FORCE_UPDATE_TITLE";
        public const string FORCE_UPDATE_MESSAGE_KEY        = "FORCE_UPDATE_MESSAGE";
        public const string FORCE_UPDATE_OK_KEY             = "FORCE_UPDATE_OK";

        /// <summary>
        /// Keys for the login error popups, reachable only through the static instances below.
        /// </summary>
        private const string FB_CONNECT_ERROR_TITLE_KEY     = "LOGIN_FB_CONNECT_ERROR_TITLE";
        private const string FB_CONNECT_ERROR_MESSAGE_KEY   = "LOGIN_FB_CONNECT_ERROR_MESSAGE";
        private const string FB_CONNECT_ERROR_OK_KEY        = "LOGIN_FB_CONNECT_ERROR_OK";
        private const string FB_CONNECT_ERROR_CANCEL_KEY    = "LOGIN_FB_CONNECT_ERROR_CANCEL";

        private const string INTERNAL_ERROR_TITLE_KEY       = "LOGIN_INTERNAL_ERROR_TITLE";
        private const string INTERNAL_ERROR_MESSAGE_KEY     = "LOGIN_INTERNAL_ERROR_MESSAGE";
        private const string INTERNAL_ERROR_OK_KEY          = "LOGIN_INTERNAL_ERROR_OK";

        private const string FB_COLLISION_ERROR_TITLE_KEY   = "LOGIN_FB_COLLISION_ERROR_TITLE";
        private const string FB_COLLISION_ERROR_MESSAGE_KEY = "LOGIN_FB_COLLISION_ERROR_MESSAGE";
        private const string FB_COLLISION_ERROR_OK_KEY      = "LOGIN_FB_COLLISION_ERROR_OK";

        private const string PLATFORM_COLLISION_ERROR_TITLE_KEY   = "LOGIN_PLATFORM_COLLISION_ERROR_TITLE";
        private const string PLATFORM_COLLISION_ERROR_MESSAGE_KEY = "LOGIN_PLATFORM_COLLISION_ERROR_MESSAGE";
        private const string PLATFORM_COLLISION_ERROR_OK_KEY      = "LOGIN_PLATFORM_COLLISION_ERROR_OK";

        /// <summary>
        /// These are built during static initialization in textual order, and each one registers
        /// its id as it is constructed.
        /// </summary>
        public static NativePopupType SYSTEM_MESSAGE     = new NativePopupType("system_message",     SYSTEM_MESSAGE_TITLE_KEY,       SYSTEM_MESSAGE_MESSAGE_KEY,     SYSTEM_MESSAGE_OK_KEY, null);
        public static NativePopupType FORCE_RESTART      = new NativePopupType("force_restart",      FORCE_RESTART_TITLE_KEY,        FORCE_RESTART_MESSAGE_KEY,      FORCE_RESTART_OK_KEY, null);
        public static NativePopupType FORCE_UPDATE       = new NativePopupType("force_update",       FORCE_UPDATE_TITLE_KEY,         FORCE_UPDATE_MESSAGE_KEY,       FORCE_UPDATE_OK_KEY, null);
        public static NativePopupType FB_CONNECT         = new NativePopupType("fb_connect",         FB_CONNECT_ERROR_TITLE_KEY,     FB_CONNECT_ERROR_MESSAGE_KEY,   FB_CONNECT_ERROR_OK_KEY, FB_CONNECT_ERROR_CANCEL_KEY);
        public static NativePopupType INTERNAL           = new NativePopupType("internal",           INTERNAL_ERROR_TITLE_KEY,       INTERNAL_ERROR_MESSAGE_KEY,     INTERNAL_ERROR_OK_KEY, null);
        public static NativePopupType FB_COLLISION       = new NativePopupType("fb_collision",       FB_COLLISION_ERROR_TITLE_KEY,   FB_COLLISION_ERROR_MESSAGE_KEY, FB_COLLISION_ERROR_OK_KEY, null);
        public static NativePopupType PLATFORM_COLLISION = new NativePopupType("platform_collision", PLATFORM_COLLISION_ERROR_TITLE_KEY, PLATFORM_COLLISION_ERROR_MESSAGE_KEY, PLATFORM_COLLISION_ERROR_OK_KEY, null);

        // Fields
        private string _id;
        private string _titleKey;
        private string _messageKey;
        private string _okKey;
        private string _cancelKey;

        /// <summary>
        /// Leaving cancelKey null makes the popup an OK-only type.
        /// </summary>
        public NativePopupType(string id, string titleKey, string messageKey, string okKey, string cancelKey=null)
        {
            // idDict has no initializer, so the first constructor call creates it; an initializer
            // would run after the static instances above and replace the dictionary that already
            // holds their entries.
            if (idDict == null) idDict = new Dictionary<string, RalveZa.NativePopupType>();

            // Goes through the setter, which registers this instance. A duplicate id makes
            // Dictionary.Add throw, so ids must be unique across all instances, including ones
            // created later.
            this.id = id;
            this.titleKey = titleKey;
            this.messageKey = messageKey;
            this.okKey = okKey;
            this.cancelKey = cancelKey;
        }

        #region Properties
        public string id
        {
            get{ return _id;}
            set
            {
                _id = value;
                // Reassigning id adds a second key and leaves the old one pointing at this
                // instance.
                idDict.Add(value, this);
            }
        }

        /// <summary>
        /// Resolved on each read rather than cached.
        /// </summary>
        public string title { get{ return Localization.Get(titleKey); } }
        public string titleKey
		{
			get
			{
				return _titleKey;
			}
			set
			{
				_titleKey = value;
			}
		}

        public string message { get{ return Localization.Get(messageKey); } }
        public string messageKey
		{
			get
			{
				return _messageKey;
			}
			set
			{
				_messageKey = value;
			}
		}

        public string ok { get{ return Localization.Get(okKey); } }
        public string okKey
		{
			get
			{
				return _okKey;
			}
			set
			{
				_okKey = value;
			}
		}

        public string cancel { get{ return Localization.Get(cancelKey); } }
        public string cancelKey
		{
			get
			{
				return _cancelKey;
			}
			set
			{
				_cancelKey = value;
			}
		}

        /// <summary>
        /// Only a null cancel key gives OK; an empty string still counts as OK_CANCEL.
        /// </summary>
        public BraretroAuthErrorType type
            {   get
                {
                    return _cancelKey == null ? BraretroAuthErrorType.OK : BraretroAuthErrorType.OK_CANCEL;
                }
            }
        #endregion

        /// <summary>
        /// Compares ids only and does not override object.Equals, so == and collections still use
        /// reference identity; the argument must not be null.
        /// </summary>
        public bool Equals(NativePopupType error)
        {
            return id == error.id;
        }

        #region Lookup
        private static Dictionary<string, NativePopupType> idDict;

        
        /// <summary>
        /// Returns null for an unregistered id.
        /// </summary>
        public static NativePopupType GetById(string id)
        {
            NativePopupType error = null;
            idDict.TryGetValue(id, out error);
            return error;
        }
        #endregion
    }
}
