/*
 * Monitors connectivity by sending a heartbeat ping on a fixed interval and classifying the result
 * as Online, Slow or Offline. Each ping's duration goes into a ring buffer, and the connection is
 * judged slow when the buffer's average in seconds exceeds a configured threshold. There are two
 * buffers, a normal one and a slow one, each of a configured size. Entering Slow seeds the slow
 * buffer from recent normal entries and switches to it; returning to Online refills the normal
 * buffer with zeros. Status changes drive the network progress UI through the message service, and
 * IsOffline lets other code hold requests back.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

namespace RalveZa
{
    public class NetworkConnectionController
    {
        private IOperationExecutor executor;

        private IMessageService messageService;

        private IPauseDetectionService pauseDetectionService;

        /// <summary>
        /// Written only by the heartbeat loop and OnOfflineConfirm; Retrying is set when the user
        /// confirms the offline or slow dialog.
        /// </summary>
        private NetworkStatus currentStatus = NetworkStatus.Online;
        /// <summary>
        /// Points at whichever of the two buffers is active; maxDurations is kept equal to that
        /// buffer's configured size.
        /// </summary>
        private List<TimeSpan> callDurations;
        private List<TimeSpan> slowCallDurations;
        private List<TimeSpan> normalCallDurations;
        private int lastInsertIndex;
        private int maxDurations;

        public NetworkConnectionController( IOperationExecutor operationExecutor, IMessageService msgService, IPauseDetectionService pauseService )
        {
            executor = operationExecutor;
            messageService = msgService;
            pauseDetectionService = pauseService;

            // Pre-filled with zero spans so the average starts at 0 and the indexer in
            // IsConnectionSlow can write any slot.
            this.normalCallDurations = new List<TimeSpan>( GameProperties.connectionNumNormalCallDurations );
            InitializeCallDurations( this.normalCallDurations, GameProperties.connectionNumNormalCallDurations );

            this.slowCallDurations = new List<TimeSpan>( GameProperties.connectionNumSlowCallDurations );
            InitializeCallDurations( this.slowCallDurations, GameProperties.connectionNumSlowCallDurations );

            this.callDurations = normalCallDurations;
            lastInsertIndex = 0;
            maxDurations = GameProperties.connectionNumNormalCallDurations;

	        this.currentStatus = NetworkStatus.Online;
            StartHeartbeat();
        }

        private void InitializeCallDurations( List<TimeSpan> durations, int count )
        {
            for( var i = 0; i < count; ++i )
            {
                durations.Add( new TimeSpan( 0 ) );
            }
        }

        public bool IsOffline()
        {
	        return this.currentStatus == NetworkStatus.Offline;
        }

        private void StartHeartbeat()
        {
            this.executor.Execute( this.CheckForInternetConnectionOperation() );
        }

        private IEnumerator CheckForInternetConnectionOperation()
        {
            // One call object is reused for every ping and reset at the end of each iteration.
            var pingCall = new NetworkCall<PingResponseVO>( new HeartBeatRequestVO() );

            while ( true )
            {
                var start = DateTime.Now;
                // The wall-clock time around this yield is taken as the ping duration.
                yield return pingCall;
                var callWaitTime = DateTime.Now - start;
                yield return null;

                var callDuration = callWaitTime;

                // After a recent unpause, replaces the measured time with TimeSpan.MinValue. This
                // pulls the buffer average far below zero while that entry remains, so the
                // connection is not judged slow during that time.
                if( pauseDetectionService.DidAppJustUnpause( 5f ) )
                {
                    callDuration = TimeSpan.MinValue;
                }

                var isSlowConnection = this.IsConnectionSlow( callDuration );
                // Only connection and parsing errors count as offline; other statuses such as
                // InvalidSession or ForceUpdate leave the status to the slowness check.
                var isConnectionError = pingCall.responseStatus == ResponseStatus.ConnectionError || pingCall.responseStatus == ResponseStatus.ParsingError;

                var newStatus = isConnectionError ? NetworkStatus.Offline : isSlowConnection ? NetworkStatus.Slow : NetworkStatus.Online;

                if( currentStatus != newStatus )
                {
                    OnNetworkStatusChanged( newStatus );
                }

                pingCall.Reset();

                yield return new WaitForSeconds( GameProperties.connectionHeartbeatFrequency );
            }
        }

        private bool IsConnectionSlow( TimeSpan callDuration )
        {
            // Writes into the ring and wraps: with a size of 3 and index 2, slot 2 is written and
            // the index returns to 0.
            callDurations[lastInsertIndex++] = callDuration;

            if( lastInsertIndex >= maxDurations )
            {
                lastInsertIndex = 0;
            }

            // Averages every slot, including zero-filled ones, so a single slow ping is diluted:
            // with 5 slots, one 4-second ping averages 0.8 seconds.
            var avg = callDurations.Average( timeSpan => timeSpan.TotalSeconds );

            return avg > GameProperties.connectionSlowStateThreshold;
        }

        private void OnNetworkStatusChanged( NetworkStatus newStatus )
        {
            Logger.Warn( "Network status changed: " + newStatus );

            // Leaving Offline, Slow or Retrying for Online discards all history and switches back
            // to a zeroed normal buffer.
            if( currentStatus != NetworkStatus.Online && newStatus == NetworkStatus.Online )
            {
                //Reset counters when restoring online state
                normalCallDurations.Clear();
                InitializeCallDurations( normalCallDurations, GameProperties.connectionNumNormalCallDurations );
                callDurations = normalCallDurations;
                lastInsertIndex = 0;
                maxDurations = GameProperties.connectionNumNormalCallDurations;

                messageService.HideNetworkProgressUI();
            }

            if( newStatus == NetworkStatus.Offline )
            {
                messageService.SetNetworkProgressUIState( NetworkProgressUIState.Disconnected );
                messageService.ShowNetworkProgressUI( OnOfflineConfirm );
            }

            // Entering Slow copies recent normal entries into the slow buffer, walking backward
            // from the current write index and wrapping from -1 to the last normal slot. With a
            // normal size of 4, a slow size of 2 and index 1, it copies slots 1 and 0.
            if( newStatus == NetworkStatus.Slow )
            {
                //Back up current data and replace it with the slow one
                for( var i = 0; i < GameProperties.connectionNumSlowCallDurations; ++i )
                {
                    if( lastInsertIndex == -1 )
                    {
                        lastInsertIndex = GameProperties.connectionNumNormalCallDurations - 1;
                    }

                    slowCallDurations[i] = normalCallDurations[lastInsertIndex]; //normalCallDurations values are the ones we just inserted
                    lastInsertIndex--;
                }

                callDurations = slowCallDurations;
                // Writing restarts at slot 0 of the slow buffer.
                lastInsertIndex = 0;
                maxDurations = GameProperties.connectionNumSlowCallDurations;

                messageService.SetNetworkProgressUIState( NetworkProgressUIState.TimedOut );
                messageService.ShowNetworkProgressUI( OnOfflineConfirm );
            }

            currentStatus = newStatus;
        }

        /// <summary>
        /// Callback of the offline and slow dialogs. Setting Retrying makes the next heartbeat
        /// result always differ from the current status, so it triggers OnNetworkStatusChanged;
        /// meanwhile IsOffline returns false, so held requests resume.
        /// </summary>
        private void OnOfflineConfirm()
        {
            messageService.SetNetworkProgressUIState( NetworkProgressUIState.Initiated );
            messageService.ShowNetworkProgressUI( OnOfflineConfirm );
            currentStatus = NetworkStatus.Retrying;
        }
    }
}
