/*
 * Models the login call. The request names an auth provider and access token, with optional
 * profile fields, item tag filters, session data and command strings. The reply carries user and
 * session ids, profile details, matches and chats, currency, items, server time, xp, level and a
 * per-device login history. By default the request sends no session token, but
 * SetRequiresSessionToken can switch it to always sending one. Text fields and the tag list are
 * escaped as they are set through their properties.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
    #region LoginRecordVO

    /// <summary>
    /// One entry of a login history: a device id, a type and id, a display name, a photo link and a
    /// timestamp.
    /// </summary>
    public class LoginRecordVO
    {
        public string device_id;
        public string type;
        public string id;
        public string name;
        public string photo_url;
        public long timestamp;
    }

    #endregion


    #region LoginResponseVO

    /// <summary>
    /// Login response VO.
    /// </summary>
    public class LoginResponseVO : NetworkResponseVO
    {
        public string turbo_user_id;

        public string session_token;

        public string fb_user_id;

        public string name;

        public string photo_url;

        public List<string> match_ids;

        public List<string> battlefront_ids;

        public List<string> chat_ids;

        public List<ItemVO> currency_balance;

        public List<ItemVO> items;

        public List<MatchVO> matches;

        public long server_time;

        public long xp;

        public long level;

        public Dictionary<string, List<LoginRecordVO>> device_login_history;
    }

    #endregion


    #region LoginRequestVO

    /// <summary>
    /// Login request VO.
    /// </summary>
    public class LoginRequestVO : NetworkRequestVO<LoginResponseVO>
    {
        /// <summary>
        /// Command strings a caller may place in cmds; the request itself never adds any of them.
        /// </summary>
        public const string CMD_ALLOW_ACCOUNT_AUTOCREATE = "allow-account-autocreate";
        public const string CMD_DISALLOW_ACCOUNT_AUTOCREATE = "disallow-account-autocreate";
        public const string CMD_CREATE_ADMIN_SUPER = "create-admin-super";
        public const string CMD_CREATE_ADMIN_REGULAR = "create-admin-regular";
        public const string CMD_ASSOCIATE_PROVIDER = "associate-provider";

        private string _provider;
        private string _access_token;
        private string _name;
        private string _photo_url;
        private List<string> _return_items_tag_ids;

        private Dictionary<string, string> _session_data;
        
        private List<string> _cmds;

        /// <summary>
        /// Starts at Never, so a new login sends no token until SetRequiresSessionToken(true) is
        /// called.
        /// </summary>
        private RequiresSessionToken _requiresSessionToken = RequiresSessionToken.Never;
        
        /// <summary>
        /// When GameProperties holds a forced session token, the given provider and token are
        /// replaced by the session provider and that token, and a warning is logged. Otherwise the
        /// arguments are used as given. Both then go through the escaping setters.
        /// </summary>
        public LoginRequestVO(string provider, string access_token)
        {
            if (!string.IsNullOrEmpty(GameProperties.forcedSessionToken))
            {
                Logger.Warn ("Using fake session token");
                provider = TurboAuthProvider.SESSION.id;
                access_token = GameProperties.forcedSessionToken;
            }
            this.provider = provider;
            this.access_token = access_token;
        }

        #region implemented abstract members of NetworkRequestVO
        
        public override int version 
        {
            get { return 1; }
        }

        public override string method 
        {
            get { return "login"; }
        }

        public override RequiresSessionToken requiresSessionToken
        {
            get { return _requiresSessionToken; }
        }
        #endregion

        public string provider
        {
            get { return _provider; }
            set { _provider = Escape(value); }
        }
        
        public string access_token
        {
            get { return _access_token; }
            set { _access_token = Escape(value); }
        }

        public string name
        {
            get { return _name; }
            set { _name = Escape(value); }
        }

        public string photo_url
        {
            get { return _photo_url; }
            set { _photo_url = Escape(value); }
        }

        public List<string> return_items_tag_ids
        {
            get { return _return_items_tag_ids; }
            set { _return_items_tag_ids = Escape(value); }
        }
        
        /// <summary>
        /// Unlike the text properties, session data and cmds are stored without escaping.
        /// </summary>
        public Dictionary<string, string> session_data 
        {
            get { return _session_data; }
            set { _session_data = value; }
        }
        
        public List<string> cmds 
        {
            get { return _cmds; }
            set { _cmds = value; }
        }
        
        /// <summary>
        /// true maps to Always and false to Never; WhenAvailable cannot be chosen through this
        /// method.
        /// </summary>
        public void SetRequiresSessionToken(bool value)
        {
            _requiresSessionToken = value ? RequiresSessionToken.Always : RequiresSessionToken.Never;
        }
    }

    #endregion
}
