/*
 * Creates the game intro object from its Resources prefab and places it under the context view;
 * the work is synchronous.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace RalveZa
{
	////////////////////////////////////////////////////////////////////////
    public class LoadLogoCommand : strange.extensions.command.impl.Command
    {
        public LoadLogoCommand() : base()
		{
		}

        #region Properties		
		[Inject(strange.extensions.context.api.ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView {get; set;}	
		#endregion
		
		#region Public		
		public override void Execute()
		{
			Logger.Log("LoadLogoCommand");

			GameObject turbo = Resources.Load<GameObject>("Prefabs/UI/GameIntro");
			GameObject go = Object.Instantiate(turbo) as GameObject;
			// Instantiate appends (Clone) to the name, so it is set back to GameIntro.
			go.name = "GameIntro";
			go.transform.parent = contextView.transform;
		}
		#endregion
    }
}
