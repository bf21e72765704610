/*
 * Trigger action that turns a unit's view toward a tile and waits until the turn finishes.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;
using System.Collections.Generic;
 
namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction( "FaceUnitAtTile", "Face unit at tile", "Unit", "Makes a unit face towards the given tile.", "({0}) face ({1})" )]
	public class FaceUnitAtTileTriggerAction : TriggerAction
	{
		#region Injects
		[Inject]
		public IGameObjectService<UnitModel> unitGameObjectService { get; set; }
        #endregion //Injects

        #region Params
        [TriggerParam( 0, "Unit" )]
		private UnitModel unit
		{
			get{ return GetParamValue<UnitModel>( 0 ); }
		}

		[TriggerParam( 1, "Tile to face" )]
		private TileModel tile
		{
			get{ return GetParamValue<TileModel>( 1 ); }
		}
        #endregion //Params

        public override IEnumerator Execute()
		{
            // Looks up the scene object bound to the unit model and takes its UnitView component.
            // FaceTowards runs as a nested coroutine, so the trigger sequence continues only after
            // the rotation coroutine completes.
            var unitView = unitGameObjectService.GetGameObject( unit ).GetComponent<UnitView>();
            yield return StartCoroutine( unitView.FaceTowards( tile ) );
        }		
	}
}
