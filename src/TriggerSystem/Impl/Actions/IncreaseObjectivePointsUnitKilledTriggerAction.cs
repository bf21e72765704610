/*
 * Trigger action that adds a score amount to a player's objective bonus points and announces the
 * change together with the unit stored as killed.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction( "IncreasePlayerBonusObjectiveScore", "Increase player bonus score.", "Player", "Increase player bonus score.", "Increase bonus score for ({0}) by ({1})." )]
	public class IncreaseObjectivePointsUnitKilledTriggerAction : TriggerAction
	{
		#region Injects
		[Inject]
		public UnitKilledPointsAwardedSignal unitKilledPointsAwardedSignal { get; set; }
        #endregion //Injects

        #region Params
        [TriggerParam( 0, "Player" )]
		private PlayerStateModel player
		{
			get{ return GetParamValue<PlayerStateModel>( 0 ); }
		}
		
		[TriggerParam( 1, "Score" )]
		private int newValue
		{
			get{ return GetParamValue<int>( 1 ); }
		}

		/// <summary>
		/// Read from the data bank key KILLED_UNIT rather than from the action's parameters, so an
		/// earlier step is expected to have stored that value.
		/// </summary>
		[TriggerDataBank( "Killed Unit (Databank)", "KILLED_UNIT" )]
		private UnitModel killedUnit
		{
			get{ return dataBank.GetValue<UnitModel>( "KILLED_UNIT" ); }
		}
		#endregion //Params

		public override IEnumerator Execute()
        {
            var prevScore = player.objectivesBonusPoints;
		    var newScore = prevScore + newValue;
            // The signal carries the old and new scores, for example 10 and 15 for a score of 5.
            // It is sent before the player's total is written, so listeners reading the player
            // during dispatch still see 10.
            unitKilledPointsAwardedSignal.Dispatch( player, killedUnit, prevScore, newScore );
            player.objectivesBonusPoints = newScore;

            yield break;
		}
	}
}
