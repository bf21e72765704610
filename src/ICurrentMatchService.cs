using System;
using System.Collections.Generic;


namespace RalveZa
{
	/** Matching service to keep track of the connected player, and current match information. */
	public interface ICurrentMatchService
	{
		/// <summary>
		/// The match that is currently loaded.
		/// </summary>
		MatchModel currentMatch { get; }

		/** Loads the specified match data and sets this as the active match. */
		void LoadCurrentMatch(MatchVO matchVO);
		
		/** Closes the current match data and returns to single player mode. */
		void UnloadCurrentMatch(bool returnToPreviousUIView = true, MatchVO matchToLoadAfter = null);

		/**
		 * Acknowledges we have seen the result of a recently completed match.
		 * */
		void AcknowledgeCurrentMatch(CompleteMatchOperationSuccessHandler onSuccess, MatchOperationFailureHandler onFailure);

		/**
		 * Completes the current match.
		 */
		void CompleteCurrentMatch(string previousSnapshot, CompleteMatchOperationSuccessHandler onSuccess, MatchOperationFailureHandler onFailure);
		
		/** Sends the current match data up to the server. */
		void UpdateCurrentMatch(string previousSnapshot, MatchOperationSuccessHandler onSuccess, MatchOperationFailureHandler onFailure);

		/** Updates the current match metadata only, useful for server tasks like starting arbiter and marking match as waiting for player to start. */
		void UpdateMatchMetadata(Dictionary<String, String> metadata, MatchOperationSuccessHandler onSuccess = null, MatchOperationFailureHandler onFailure = null);
	}
}
