/*
 * Runs server requests through four priority queues and handles their outcome. Each request
 * becomes a NetworkCall, injected with its dependencies and wrapped in an ExecuteNetworkCall
 * enumerator. That enumerator waits while the heartbeat controller reports offline or a forced
 * update is pending, steps the call while updating the progress UI, then acts on the status. A
 * loop started at PostConstruct starts idle queues that have work, checking higher priorities
 * first. Connection errors re-enqueue the same call after a delay, invalid sessions run the
 * callbacks and may dispatch a session login, and a forced update holds back all further requests.
 */
using UnityEngine;
using System.Collections;
using System;
using BestHTTP;
using BestHTTP.Forms;
using BestHTTP.Statistics;
using strange.extensions.injector.api;

namespace RalveZa
{
	public class NetworkService : INetworkService
	{
        /// <summary>
        /// Lowest fraction shown on the progress UI, so a bar appears even before any bytes arrive.
        /// </summary>
        public const float NETWORK_PROGRESS_INITIAL = 0.05f;

        /// <summary>
        /// Seconds to wait before re-enqueuing a call that failed with a connection error, except
        /// for immediate-priority calls.
        /// </summary>
        private const int RETRY_DELAY = 2;

		[Inject( GameSceneInjection.MAIN_INJECTION_BINDER )]
		public ICrossContextInjectionBinder injectionBinder { get; set; }

		[Inject]
		public IMessageService messageService { get; set; }

        [Inject]
        public IPauseDetectionService pauseDetectionService { get; set; }

		[Inject]
		public IOperationExecutor executor { get; set; }

		[Inject]
		public LoginSignal loginSignal { get; set; }

		[Inject]
		public IAnalyticsService analyticsService { get; set; }

		[Inject]
		public IUserModel  userModel { get; set; }
		
		private NetworkConnectionController connectionController;
        /// <summary>
        /// Set when the server demands an update; nothing in this class clears it, so from then on
        /// every ExecuteNetworkCall waits at its first loop.
        /// </summary>
        private bool forceUpdateMode;
		
		private ParallelOperationQueue _backgroundPriorityQueue;
		private ParallelOperationQueue _defaultPriorityQueue;
		private ParallelOperationQueue _highPriorityQueue;
		private ParallelOperationQueue _immediatePriorityQueue;

		/// <summary>
		/// Sentinel progress delay meaning a call never shows the progress UI.
		/// </summary>
		public static long PROGRESS_HANDLING_NEVER = Int64.MaxValue;

		[PostConstruct]
		public void PostConstruct()
		{
			// Queues
			_defaultPriorityQueue = new ParallelOperationQueue();
			injectionBinder.injector.Inject(_defaultPriorityQueue, false);
			
			_backgroundPriorityQueue = new ParallelOperationQueue();
			injectionBinder.injector.Inject(_backgroundPriorityQueue, false);
			
			_highPriorityQueue = new ParallelOperationQueue();
			injectionBinder.injector.Inject(_highPriorityQueue, false);
			
			_immediatePriorityQueue = new ParallelOperationQueue();
			injectionBinder.injector.Inject(_immediatePriorityQueue, false);

			// The queue loop starts here, and the heartbeat starts through the controller's
			// constructor.
			StartQueueing();

			Logger.Log("NetworkService.PostConstruct", LoggerLevel.NETWORK);
			connectionController = new NetworkConnectionController( executor, messageService, pauseDetectionService );

            // A proxy is installed only when one is configured.
            if( !string.IsNullOrEmpty( GameProperties.connectionProxy ) )
            {
                HTTPManager.Proxy = new HTTPProxy( new Uri( GameProperties.connectionProxy ) );
            }
		}

        private void StartQueueing()
        {
            executor.Execute( StartQueueingLoop() );
        }

        /// <summary>
        /// Runs every frame forever, starting any idle queue that has pending operations, in the
        /// order immediate, high, default, background. A queue that is running or was just started
        /// adds a one-frame yield before lower queues are checked. Each busy higher queue therefore
        /// delays lower ones by one frame rather than blocking them.
        /// </summary>
        private IEnumerator StartQueueingLoop()
        {
            var requestsInQueue = 0;

            while( true )
            {
                var stats = HTTPManager.GetGeneralStatistics( StatisticsQueryFlags.All );
                // Logs the HTTP manager's queue length only when it is nonzero and has changed
                // since the last log.
                if( stats.RequestsInQueue > 0 && stats.RequestsInQueue != requestsInQueue )
                {
                    Logger.Log( "RequestsInQueue: " + stats.RequestsInQueue, GameLoggerLevel.NETWORK_CALL_STATS );
                    requestsInQueue = stats.RequestsInQueue;
                }

                if (_immediatePriorityQueue.isRunning)
                {
                    yield return null;
                }
                else if (_immediatePriorityQueue.operationCount > 0)
                {
                    _immediatePriorityQueue.Start();
                    yield return null;
                }

                if (_highPriorityQueue.isRunning)
                {
                    yield return null;
                }
                else if (_highPriorityQueue.operationCount > 0)
                {
                    _highPriorityQueue.Start();
                    yield return null;
                }

                if (_defaultPriorityQueue.isRunning)
                {
                    yield return null;
                }
                else if (_defaultPriorityQueue.operationCount > 0)
                {
                    _defaultPriorityQueue.Start();
                    yield return null;
                }

                // Background has no extra yield; the loop's final yield paces it.
                if (!_backgroundPriorityQueue.isRunning && _backgroundPriorityQueue.operationCount > 0)
                {
                    _backgroundPriorityQueue.Start();
                }

                yield return null;
            }
        }

		/// <summary>
		/// Injection gives the call its user model, so its session token is sent.
		/// </summary>
		public void ExecuteRequest<TResponse>( NetworkRequestVO<TResponse> requestVO ) where TResponse:NetworkResponseVO, new()
		{
			var call = new NetworkCall<TResponse>( requestVO );
			injectionBinder.injector.Inject(call, false);

			AddCallToNetworkQueue(ExecuteNetworkCall(call, true), requestVO.priority);
		}

		/// <summary>
		/// A priority value other than these four matches no case, and the call is dropped without
		/// notice.
		/// </summary>
		private void AddCallToNetworkQueue(IEnumerator call, NetworkRequestPriority priority)
		{
			switch (priority)
			{
				case NetworkRequestPriority.DEFAULT:
					_defaultPriorityQueue.Add(call);
					break;
				case NetworkRequestPriority.BACKGROUND:
					_backgroundPriorityQueue.Add(call);
					break;
				case NetworkRequestPriority.HIGH:
					_highPriorityQueue.Add(call);
					break;
				case NetworkRequestPriority.IMMEDIATE:
					_immediatePriorityQueue.Add(call);
					break;
			}
		}

		/// <summary>
		/// Unlike ExecuteRequest, this runs directly on the executor, outside the priority queues,
		/// and ignores errors; frequency is the pause in seconds between runs.
		/// </summary>
		public void ExecuteRequestOnRepeat<TResponse>( NetworkRequestVO<TResponse> requestVO, float frequency = 10, bool immediate = true ) where TResponse:NetworkResponseVO, new()
		{
			var call = new NetworkCall<TResponse>( requestVO );
            if ( requestVO.logsToConsole )
            {
                Logger.Log( requestVO.method, GameLoggerLevel.NETWORK_CALL );
            }
            injectionBinder.injector.Inject(call, false);

            executor.Execute( ExecuteNetworkCallOnRepeat(call, frequency, immediate) );
        }

        /// <summary>
        /// Repeating calls pass handleError false, so they skip the offline wait here and all error
        /// handling below.
        /// </summary>
        private IEnumerator ExecuteNetworkCall<TResponse>( NetworkCall<TResponse> call, bool handleError ) where TResponse : NetworkResponseVO, new()
        {
			while( ( connectionController.IsOffline() && handleError ) || forceUpdateMode )
			{
				yield return null;
			}
			
            Logger.Log( "Execute:" + call + " Priority: " + call.requestVO.priority , GameLoggerLevel.NETWORK_CALL );
            // Each frame, once the call's progress delay has passed since sending, the first pass
            // shows the progress UI in the Initiated state. Later passes switch it to Processing
            // with the download fraction, raised to at least 0.05; for example, 0.02 is shown as
            // 0.05.
            while( call.MoveNext() )
            {
                if ( call.handlesProgress )
                {
                    var nowTime = DateTimeUtil.GetMillisecondsSinceEpoch();
                    var diffTime = nowTime - call.startTime;

                    if ( diffTime > call.requestVO.progressHandlingTime )
                    {
                        if ( messageService.GetNetworkProgressUIState() == NetworkProgressUIState.Hidden )
                        {
                            messageService.SetNetworkProgressUIState( NetworkProgressUIState.Initiated );
                            messageService.ShowNetworkProgressUI( null );
                        }
                        else
                        {
                            messageService.SetNetworkProgressUIState( NetworkProgressUIState.Processing );
							
							var progress = call.progressPercent < NETWORK_PROGRESS_INITIAL ? NETWORK_PROGRESS_INITIAL : call.progressPercent;
							
                            messageService.UpdateNetworkProgressUI( progress );
                        }
                    }
                }

                yield return null;
            }

            // The progress UI is hidden for any outcome of a call that handles progress.
            if ( call.handlesProgress )
            {
                messageService.SetNetworkProgressUIState( NetworkProgressUIState.Hidden );
                messageService.HideNetworkProgressUI();
            }

            Logger.Log( "Response:" + call + " :" + call.responseStatus, GameLoggerLevel.NETWORK_CALL );

            // Ok includes server-reported failures, so Complete passes them to onFailure. The
            // analytics record is sent only if the call produced one and sending is enabled.
            if( call.responseStatus == ResponseStatus.Ok )
            {
                NetworkCallAnalyticsRecord callRecord = call.Complete();

                if ( callRecord != null && GameProperties.connectionSendAnalytics )
                {
                    analyticsService.SendRecord( callRecord, EAnalyticsRecordFilter.Turbo, false );
                }
            }
            else if( handleError )
            {
                // Immediate calls retry after one frame, others after RETRY_DELAY seconds. The
                // reset call goes back into its queue inside a new enumerator, so it keeps
                // retrying, each time passing the offline wait again, while the error persists.
                if( call.responseStatus == ResponseStatus.ConnectionError )
                {
                    if (call.requestVO.priority == NetworkRequestPriority.IMMEDIATE)
                    {
	                    yield return null;
                    }
                    else
                    {
	                    yield return new WaitForSeconds( RETRY_DELAY );
                    }
                    call.Reset();
                    AddCallToNetworkQueue(ExecuteNetworkCall(call, true), call.requestVO.priority);
                }
                else if( call.responseStatus == ResponseStatus.InvalidSession )
                {
                    // Every branch runs the callbacks; only a non-login request from a logged-in
                    // user also dispatches a session login. When the status came from post-data
                    // creation, no response exists, so Complete runs no callbacks.
                    if( call.requestVO is LoginRequestVO )
                    {
                        call.Complete();
                    }
                    else if( userModel.loggedIn )
                    {
                        call.Complete();
                        loginSignal.Dispatch( TurboAuthProvider.SESSION );
                    }
                    else
                    {
                        call.Complete();
                    }
                }
				else if( call.responseStatus == ResponseStatus.ForceUpdate )
				{
					// The dialog's close callback opens the app store link; forceUpdateMode then
					// holds back every later request.
					var action = NativePopupType.FORCE_UPDATE;
					NativeUtil.CreateNativeMessage(action.title, action.message, action.ok, OnForceUpdateDialogClose);
					forceUpdateMode = true;
				}
                else if( call.responseStatus == ResponseStatus.ParsingError )
                {
                    messageService.ShowError( "NETWORK CALL FAILED", true );
                }
				else
                {
                    Logger.Error( string.Format( "Unhandled response type: {0} ({1})", call.responseStatus, call.requestVO.method ) );
                }
            }
        }

		private void OnForceUpdateDialogClose()
		{
			NativeUtil.OpenAppStoreLink();
		}

		/// <summary>
		/// When immediate, runs once right away without the offline check. Afterwards each cycle
		/// waits until online, waits frequency seconds, resets the call and runs it again, forever,
		/// yielding the inner enumerator to the executor.
		/// </summary>
		private IEnumerator ExecuteNetworkCallOnRepeat<TResponse>(NetworkCall<TResponse> call, float frequency, bool immediate) where TResponse : NetworkResponseVO, new()
		{
				if (immediate)
				{
					yield return ExecuteNetworkCall(call, false);
					call.Reset();
				}

				while (true)
				{
					while (connectionController.IsOffline())
					{
						yield return null;
					}

					yield return new WaitForSeconds(frequency);

					call.Reset();

					yield return ExecuteNetworkCall(call, false);
				}
        }
    }
}
