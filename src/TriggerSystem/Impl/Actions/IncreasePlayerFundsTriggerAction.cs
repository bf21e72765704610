/*
 * Trigger action that adds to a player's funds and plays the credit tally on that player's scene
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction( "IncreasePlayerFunds", "Increase player funds.", "Player", "Increases player funds by.", "Increase funds for ({0}) by ({1})." )]
	public class IncreasePlayerFundsTriggerAction : TriggerAction
	{
		#region Injects
		[Inject]
		public IGameObjectService<PlayerStateModel> playerGameObjectService { get; set; }
        #endregion //Injects

        #region Params
        [TriggerParam( 0, "Player" )]
		private PlayerStateModel playerState
		{
			get{ return GetParamValue<PlayerStateModel>( 0 ); }
		}
		
		[TriggerParam( 1, "Funds" )]
		private int newFunds
		{
			get{ return GetParamValue<int>( 1 ); }
		}
        #endregion //Params

        public override IEnumerator Execute()
		{
			int initialFunds = playerState.funds;
			// The funds in the model change at once, before any animation, and a negative amount
			// lowers them; the old value is kept for the tally.
			playerState.funds += newFunds;

            UnityEngine.GameObject playerGo = playerGameObjectService.GetGameObject( playerState );
            PlayerMediator playerMediator = playerGo.GetComponent<PlayerMediator>();

            // Tallies from the old total to the new one, for example 100 to 150 when 50 is added,
            // and the action waits for the PlayerMediator coroutine to finish.
            yield return StartCoroutine( playerMediator.TallyCredits( initialFunds, playerState.funds ) );
        }
    }
}
