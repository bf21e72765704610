/*
 * Replaces the open scenes with the injected one, loading asynchronously, then marks it loaded,
 * signals it and releases the retained command. For the match scene, background loading priority
 * is lowered while it loads and set back to Normal afterwards.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

namespace RalveZa
{
	////////////////////////////////////////////////////////////////////////
    public class LoadSceneCommand : strange.extensions.command.impl.Command
    {
        public LoadSceneCommand() : base()
		{
		}

        #region Properties		
		[Inject]
		public SceneLoadedSignal sceneLoadedSignal {get; set;}

		[Inject]
		public Scene scene {get; set;}
		#endregion
		
		#region Public		
		public override void Execute()
		{
			if(scene.id == GameScene.MATCH.id)
			{
				Application.backgroundLoadingPriority = ThreadPriority.Low;
			}

			CoroutineUtil.StartCoroutine(LoadLevelCoroutine());
			Retain();
		}
		#endregion

		#region Private
		private IEnumerator LoadLevelCoroutine()
		{
			var async = Application.LoadLevelAsync(scene.id);
			yield return async;

			if(scene.id == GameScene.MATCH.id)
			{
				// Done only for the match scene, matching the lowering in Execute.
				Application.backgroundLoadingPriority = ThreadPriority.Normal;
			}

			scene.loaded = true;
			sceneLoadedSignal.Dispatch(this.scene);

			Release();
		}
		#endregion
    }
}
