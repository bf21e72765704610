/*
 * Wraps one POST to the game server as an enumerator that a coroutine runner steps until the reply
 * arrives. The first MoveNext builds the form from the request object and the user's session
 * token, then sends it. The HTTP completion callback parses the body and sets responseStatus,
 * which ends the stepping. Complete then passes the parsed response to the request's success or
 * failure callback and its completion callback, and may build an analytics record. Reset clears
 * the request, response and status so the same object can be stepped again for a retry or a
 * repeat.
 */
using BestHTTP;
using BestHTTP.Forms;
using UnityEngine;
using System.Collections.Generic;
using System;

namespace RalveZa
{
    public class NetworkCall<TResponse> : System.Collections.IEnumerator, IProgressValueProvider where TResponse : NetworkResponseVO, new()
    {
		[Inject]
		public IUserModel userModel { get; set; }
		
        /// <summary>
        /// Starts at Init and stays there until the completion callback or a post-data error sets
        /// it; MoveNext keeps returning true while it is Init.
        /// </summary>
        public ResponseStatus responseStatus { get; private set; }
        public NetworkRequestVO<TResponse> requestVO { get; private set; }

        private HTTPRequest httpRequest;
        private TResponse responseVO;
        /// <summary>
        /// Kept after sending because Complete reads its "txn" and "session_token" entries for the
        /// analytics record.
        /// </summary>
        private Dictionary<string, string> postData;

        /// <summary>
        /// Milliseconds since epoch when the request was sent; used for the progress-UI delay and
        /// as the record's send time.
        /// </summary>
        public long startTime;
        public float progressPercent;
        public bool handlesProgress;
		private string startNetworkType;
		
        public NetworkCall(NetworkRequestVO<TResponse> requestVO)
        {
            if (requestVO == null)
            {
                throw new ArgumentNullException("requestVO");
            }
            this.requestVO = requestVO;
            this.Reset();
        }

        /// <summary>
        /// Builds and sends the request lazily on the first step, then forwards each later step to
        /// the HTTP request's own enumerator.
        /// </summary>
        public bool MoveNext()
        {
            if (this.httpRequest == null)
            {
                this.httpRequest = new HTTPRequest(new Uri(GameProperties.serverUrl + requestVO.method), HTTPMethods.Post, OnRequestComplete);

                if (requestVO.trackProgress)
                {
                    this.httpRequest.OnProgress = OnDownloadProgress;
                }

                // PROGRESS_HANDLING_NEVER is Int64.MaxValue, so such requests still track download
                // progress but never show the progress UI.
                this.handlesProgress = requestVO.trackProgress && requestVO.progressHandlingTime != NetworkService.PROGRESS_HANDLING_NEVER;

                this.httpRequest.Priority = requestVO.GetRequestPriorityInt();

                HTTPUrlEncodedForm form = new HTTPUrlEncodedForm();

                this.postData = new Dictionary<string, string>();

                // A failure here leaves postData as the empty dictionary from the previous line
                // and records the status that NetworkService later acts on.
                try
                {
                    // A call with no injected user model sends an empty session token.
                    this.postData = NetworkUtil.CreatePostData<TResponse>(requestVO, this.userModel == null ? string.Empty : this.userModel.turboSessionToken );
                }
                catch (InvalidSessionException e)
                {
                    Logger.Error(e.Message);
                    this.responseStatus = ResponseStatus.InvalidSession;
                }
                catch (Exception e)
                {
                    Logger.Error(e.Message);
                    this.responseStatus = ResponseStatus.ParsingError;
                }

                foreach (var keyval in this.postData)
                {
                    form.AddField(keyval.Key, keyval.Value);
                }

                this.httpRequest.SetForm(form);

                // Sends only when building the post data raised nothing; otherwise this step
                // returns false and the request is never sent.
                if (this.responseStatus == ResponseStatus.Init)
                {
                    this.startTime = DateTimeUtil.GetMillisecondsSinceEpoch();
					this.startNetworkType = SkuInfoUtil.GetNetworkType();
                    this.httpRequest.Send();
                }
                else
                {
                    return false;
                }
            }

            // Keeps stepping while the request enumerator has work or the callback has not yet set
            // a status, so the call ends only once a result is known.
            return this.httpRequest.MoveNext() || this.responseStatus == ResponseStatus.Init;
        }

        private void OnDownloadProgress(HTTPRequest request, int downloaded, int length)
        {
            // Fraction of the body received: for example, 512 of 2048 bytes gives 0.25, logged as
            // 25.00%. With a length of 0 the float division yields NaN or infinity instead of
            // throwing.
            progressPercent = ((float)downloaded / (float)length);

            Logger.Log( requestVO + " Downloaded: " + (progressPercent * 100f).ToString( "F2" ) + "%", GameLoggerLevel.NETWORK_CALL_STATS );
        }

        /// <summary>
        /// Maps request state to a 0..1 value: nothing sent yet gives 0, queued gives 0.1,
        /// processing gives the downloaded fraction, finished gives 1, and any other state gives 0.
        /// </summary>
        public float GetProgress()
        {
            if( this.httpRequest == null )
            {
                return 0f;
            }

            if( this.httpRequest.State == HTTPRequestStates.Processing )
            {
                return this.progressPercent;
            }
            else if( this.httpRequest.State == HTTPRequestStates.Queued )
            {
                return 0.1f;
            }
            else if( this.httpRequest.State == HTTPRequestStates.Finished )
            {
                return 1f;
            }

            return 0;
        }

        /// <summary>
        /// postData and startTime are not cleared; the next MoveNext rebuilds the request and
        /// overwrites them.
        /// </summary>
        public void Reset()
        {
            this.httpRequest = null;
            this.responseVO = null;
            this.responseStatus = ResponseStatus.Init;
        }

        public object Current
        {
            get
            {
                // Valid only after the first MoveNext, since httpRequest is null before that.
                return this.httpRequest.Current;
            }
        }

        /// <summary>
        /// Returns null without invoking callbacks when no response was parsed, such as after a
        /// connection error or a post-data failure.
        /// </summary>
        public NetworkCallAnalyticsRecord Complete()
        {
            if (this.responseVO == null)
            {
                Logger.Error("Attempt to call callbacks with no response.");
                return null;
            }

            if (this.responseVO.IsSuccess())
            {
                this.Success(this.responseVO);
            }
            else
            {
                this.Failure(this.responseVO);
            }

            // The record is built only after the callbacks have run, and only for requests that
            // opt in.
            if (!this.requestVO.sendsCallStats)
            {
                return null;
            }

            NetworkCallAnalyticsRecord record = new NetworkCallAnalyticsRecord();
            record.apiType = this.requestVO.method;
            // Requires postData to hold a "txn" entry, otherwise the indexer throws
            // KeyNotFoundException.
            record.txn = this.postData["txn"];
            record.sendTime =  this.startTime;
            record.sendNetworkType = this.startNetworkType;
            record.receiveTime = DateTimeUtil.GetMillisecondsSinceEpoch();
            record.receiveNetworkType = SkuInfoUtil.GetNetworkType();

            // Device details are attached only when the request carried no session token.
            if (!this.postData.ContainsKey("session_token"))
            {
                record.deviceId = SkuInfoUtil.GetDeviceId();
                record.deviceModel = SkuInfoUtil.GetDeviceModel();
				record.appPlatform = SkuInfoUtil.GetAppPlatform();
				record.appVersion = SkuInfoUtil.GetAppVersion();
				record.osVersion = SkuInfoUtil.GetOsVersion();
            }

            return record;
        }

        private void Complete(TResponse response)
		{
			if (this.requestVO.onComplete != null)
			{
				this.requestVO.onComplete(response);
			}
		}
		
		/// <summary>
		/// onSuccess runs before onComplete; Failure keeps the same order.
		/// </summary>
		private void Success(TResponse response)
		{
            if (this.requestVO.onSuccess != null)
			{
				this.requestVO.onSuccess(response);
			}
			
            this.Complete(response);
		}
		
		private void Failure(TResponse response)
		{
            if (this.requestVO.onFailure != null)
			{
				this.requestVO.onFailure(response);
			}
			
            this.Complete(response);
		}

        private void OnRequestComplete(HTTPRequest originalRequest, HTTPResponse response)
        {
            // A null response is the only path to ConnectionError, which NetworkService retries
            // and the heartbeat treats as offline.
            if (response == null)
            {
                this.responseStatus = ResponseStatus.ConnectionError;
            }
            else
            {
                try
                {
                    this.responseVO = NetworkUtil.ParseResponse<TResponse>(response.DataAsText, this.requestVO);

                    // Server-side failures other than a forced update or an invalid or expired
                    // session still count as Ok, so Complete delivers them to onFailure.
                    if (this.responseVO.IsFail())
                    {
						if ( this.responseVO.IsAppRequiresUpdate() )
						{
							this.responseStatus = ResponseStatus.ForceUpdate;
						}
						else
						{
							this.responseStatus = this.responseVO.IsInvalidSession() || this.responseVO.IsExpiredSession() ? ResponseStatus.InvalidSession : ResponseStatus.Ok;
						}
                    }
                    else
                    {
                        this.responseStatus = ResponseStatus.Ok;
                    }
                }
                catch (Exception e)
                {
                    // Any parse exception becomes ParsingError, and the raw body is logged
                    // alongside the message and stack trace.
                    this.responseStatus = ResponseStatus.ParsingError;
                    Logger.Error( e.Message );
                    Logger.Error( response.DataAsText );
                    Logger.Error( e.StackTrace );
                }
            }
        }
    }
}
