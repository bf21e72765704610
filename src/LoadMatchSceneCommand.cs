/*
 * Asks for the match scene to be loaded additively by dispatching a signal; whatever listens to
 * that signal does the loading.
 */
using strange.extensions.command.impl;

namespace RalveZa
{
	public class LoadMatchSceneCommand : Command {
		[Inject]
		public LoadSceneAdditiveSignal loadSceneAdditiveSignal { get; set; }

		public override void Execute() {
			loadSceneAdditiveSignal.Dispatch(GameScene.MATCH);
		}
	}
}
