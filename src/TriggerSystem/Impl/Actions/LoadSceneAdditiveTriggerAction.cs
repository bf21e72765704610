/*
 * Trigger action that asks for a scene to be loaded additively by dispatching a load signal, then
 * finishes without waiting for the load.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction( "LoadSceneAdditive", "Load scene additive", "General", "Loads a scene additively", "Load the secne ({0}) additively. Force if already loaded: ({1})" )]
	public class LoadSceneAdditiveTriggerAction : TriggerAction
	{
		#region Injects
		[Inject]
		public LoadSceneAdditiveSignal loadSceneAdditiveSignal { get; set; }
        #endregion //Injects

        #region Params
        [TriggerParam( 0, "Scene to load" )]
		private Scene scene
		{
			get{ return GetParamValue<Scene>( 0 ); }
		}

		[TriggerParam( 1, "Force if already loaded" )]
		private bool force
		{
			get{ return GetParamValue<bool>( 1 ); }
		}
        #endregion //Params

        public override IEnumerator Execute()
		{
			// Dispatches only when forced or when the scene reports it is not loaded; with force
			// off, an already loaded scene is left as it is.
			if( force || !scene.loaded )
			{
				loadSceneAdditiveSignal.Dispatch( scene );
			}

            yield break;
        }
	}
}
