/*
 * Loads the UI scene additively and keeps the command retained until the navigation system reports
 * ready. The ready listener is attached before the load so an early ready signal is not missed.
 * When ready arrives, the listener detaches itself and the command is released one frame later
 * through the operation executor.
 */
using System.Collections;
using UnityEngine;
using strange.extensions.command.impl;

namespace RalveZa
{
    public class LoadUISceneCommand : Command
    {
        [Inject]
        public SceneLoadedSignal sceneLoadedSignal { get; set; }
        
		[Inject]
		public UINavigationReadySignal uiNavigationReadySignal { get; set; }
		
		[Inject]
		public IOperationExecutor executor { get; set; }
		

        public LoadUISceneCommand()
        {
        }
        
        public override void Execute()
        {
			uiNavigationReadySignal.AddListener(OnNavigationReady);
            Application.LoadLevelAdditive(GameScene.UI.id);
            sceneLoadedSignal.Dispatch(GameScene.UI);
            Retain();
        }
		
        private void OnNavigationReady()
        {
            uiNavigationReadySignal.RemoveListener(OnNavigationReady);
            executor.Execute(Cleanup());
		}
		
        private IEnumerator Cleanup()
        {
            yield return null;
            Release();
        }
    }
}
