/*
 * Builds the form fields for a request and turns response JSON into typed response objects.
 * CreatePostData makes a fresh GUID transaction id and percent-escapes the reflect value. It
 * serializes the request object to JSON after applying the session-token rule and dropping null,
 * empty-string and empty-array members. It logs that JSON with the token masked when the request
 * asks for logging. ParseResponse deserializes the text, optionally logs the header fields, and
 * copies the request's method onto the response.
 */
using BestHTTP;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

namespace RalveZa
{
    public class NetworkUtil
    {
        public static Dictionary<string, string> CreatePostData<TResponse>(NetworkRequestVO<TResponse> requestVO, string sessionToken = null) where TResponse : NetworkResponseVO
        {
            // A new transaction id on every call, so rebuilding the data for the same request
            // gives a different txn.
            string id = System.Guid.NewGuid().ToString();
            string version = requestVO.version.ToString();
            // A null or empty reflect is sent as an empty string.
            string reflect = String.IsNullOrEmpty(requestVO.reflect) ? String.Empty : Uri.EscapeDataString(requestVO.reflect);

            string serializedRequestData = GetSerializedRequestData(requestVO, sessionToken);
            if (requestVO.logsToConsole)
            {
                // Masks the escaped form because that is how AddSessionToken stores the token in
                // the JSON; for example, a token "a b" appears as "a%20b".
                string loggedRequestData = String.IsNullOrEmpty(sessionToken) ? serializedRequestData : serializedRequestData.Replace(Uri.EscapeDataString(sessionToken), "***");
                RalveZa.Logger.Log(string.Format("{0}: {1}", requestVO.method, loggedRequestData), GameLoggerLevel.NETWORK_CALL);
            }

            // "data" carries the JSON string; the other three fields sit beside it as plain
            // values.
            return new Dictionary<string, string>()
            {
                { "txn",    id },
                { "version", version },
                { "reflect", reflect },
                { "data", serializedRequestData }
            };
        }

        public static TResponse ParseResponse<TResponse>(string text, NetworkRequestVO<TResponse> requestVO) where TResponse : NetworkResponseVO, new()
        {
            TResponse responseVO = JsonConvert.DeserializeObject<TResponse>(text);

            if (requestVO.logsToConsole)
            {
                RalveZa.Logger.Log("request: " + responseVO.request, GameLoggerLevel.NETWORK_RESPONSE);
                RalveZa.Logger.Log("ack: " + responseVO.ack, GameLoggerLevel.NETWORK_RESPONSE);
                RalveZa.Logger.Log("txn: " + responseVO.txn, GameLoggerLevel.NETWORK_RESPONSE);
                RalveZa.Logger.Log("reflect: " + responseVO.reflect, GameLoggerLevel.NETWORK_RESPONSE);
                RalveZa.Logger.Log("return_code: " + responseVO.return_code, GameLoggerLevel.NETWORK_RESPONSE);
                RalveZa.Logger.Log("return_info: " + responseVO.return_info, GameLoggerLevel.NETWORK_RESPONSE);
            }

            // The method is always taken from the request and overwrites any value parsed from the
            // JSON.
            responseVO.method = requestVO.method;

            return responseVO;
        }

        #region Private Methods
        static private string GetSerializedRequestData<TResponse>(NetworkRequestVO<TResponse> requestVO, string sessionToken) where TResponse : NetworkResponseVO
        {
            Dictionary<string, object> data = GetRequestData(requestVO, sessionToken);
            return JsonConvert.SerializeObject(data);
        }

        static private Dictionary<string, object> GetRequestData<TResponse>(NetworkRequestVO<TResponse> requestVO, string sessionToken) where TResponse : NetworkResponseVO
        {
            // Reads the request object's serializable members with Json.NET's default settings.
            IDictionary<string, JToken> jsonData = JObject.FromObject(requestVO);
            Dictionary<string, object> data = new Dictionary<string, object>();

            // The token is added first, so a request member also named "session_token" would
            // overwrite it through the indexer below.
            AddSessionToken(data, requestVO, sessionToken);

            foreach (KeyValuePair<string, JToken> kvPair in jsonData)
            {
                if (kvPair.Value.Type == JTokenType.Null)
                {
                    // do nothing
                }
                else if (kvPair.Value.Type == JTokenType.String)
                {
                    // Empty strings are omitted just like nulls; for example, an empty reflect
                    // member does not appear in the data.
                    if (!String.IsNullOrEmpty(kvPair.Value.Value<string>()))
                    {
                        data[kvPair.Key] = kvPair.Value;
                    }
                    // do nothing
                }
                else if (kvPair.Value.Type == JTokenType.Array)
                {
                    JArray array = (JArray) kvPair.Value;
                    // Empty arrays are dropped; empty objects, zeros and false fall through to the
                    // else branch and are kept.
                    if (array.HasValues)
                    {
                        data[kvPair.Key] = kvPair.Value;
                    }
                    //else do nothing
                }
                else
                {
                    data[kvPair.Key] = kvPair.Value;
                }
			}

			return data;
        }

        static private void AddSessionToken<TResponse>(Dictionary<string, object> remoteData, NetworkRequestVO<TResponse> requestVO, string sessionToken) where TResponse : NetworkResponseVO
        {
            // BlockAndRetryIfNotAvailable needs a token and throws without one; WhenAvailable adds
            // the token if present and omits it otherwise; EmptySession always sends an empty
            // token; any other value adds no field.
            if (requestVO.requiresSessionToken == RequiresSessionToken.BlockAndRetryIfNotAvailable ||
                requestVO.requiresSessionToken == RequiresSessionToken.WhenAvailable)
            {
                if(!string.IsNullOrEmpty(sessionToken))
                {
                    // The token is percent-escaped before JSON serialization, so that is the form
                    // the server receives.
                    remoteData.Add("session_token", Uri.EscapeDataString(sessionToken));
                }
                else if (requestVO.requiresSessionToken != RequiresSessionToken.WhenAvailable)
                {
                    // Propagates out of CreatePostData, so no post data is built.
                    throw new InvalidSessionException("Request '"+ requestVO.method +"' requires a session token.");
                }
            }
            else if(requestVO.requiresSessionToken == RequiresSessionToken.EmptySession)
            {
                remoteData.Add("session_token", string.Empty);
            }
        }

        #endregion
    }
}
