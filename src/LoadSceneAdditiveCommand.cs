/*
 * Loads the injected scene on top of those already open, then marks it loaded, announces it with
 * SceneLoadedSignal and releases the command, which stays retained until the coroutine finishes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

namespace RalveZa
{
	////////////////////////////////////////////////////////////////////////
    public class LoadSceneAdditiveCommand : strange.extensions.command.impl.Command
    {
        public LoadSceneAdditiveCommand() : base()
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
			CoroutineUtil.StartCoroutine(LoadLevelCoroutine());
			Retain();
		}
		#endregion

		#region Private
		private IEnumerator LoadLevelCoroutine()
		{
			var async = Application.LoadLevelAdditiveAsync(scene.id);
			// Yielding the async operation resumes the coroutine only after the scene has finished
			// loading.
			yield return async;
			scene.loaded = true;

			sceneLoadedSignal.Dispatch(this.scene);

			Release();
		}
		#endregion
    }
}
