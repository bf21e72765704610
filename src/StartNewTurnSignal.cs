/*
 * Signal carrying a StartNewTurnSignalParams, a bundle of four flags and a MatchModel that are set
 * once and exposed through read-only public getters.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

using strange.extensions.signal.impl;

namespace RalveZa
{
	public class StartNewTurnSignal : Signal<StartNewTurnSignalParams>{}

    public class StartNewTurnSignalParams
    {
        public bool showConfirmDialog { get; private set; }
        public bool isSkippingReplay { get; private set; }
        public bool isReplayMode { get; private set; }
        public MatchModel match { get; private set; }
        public bool matchJustLoaded { get; private set; }

        /// <summary>
        /// The argument order differs from the property order: matchJustLoaded comes fourth and
        /// match last, so positional calls must follow this signature rather than the property
        /// list.
        /// </summary>
        public StartNewTurnSignalParams(bool showConfirmDialog, bool isSkippingReplay, bool isReplayMode, bool matchJustLoaded, MatchModel match)
        {
            this.showConfirmDialog = showConfirmDialog;
            this.isSkippingReplay = isSkippingReplay;
            this.isReplayMode = isReplayMode;
            this.matchJustLoaded = matchJustLoaded;
            this.match = match;
        }
    }
}
