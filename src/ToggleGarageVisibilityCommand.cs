/*
 * Shows or hides the garage scene view by running its visibility coroutine through the executor.
 * The command is not retained, so it does not wait for that coroutine to finish.
 */
using strange.extensions.command.impl;

namespace RalveZa
{
	public class ToggleGarageVisibilityCommand : Command
	{
		[Inject]
		public bool paramVisible { get; set; }

		[Inject]
		public IOperationExecutor executor { get; set; }

		public ToggleGarageVisibilityCommand ()
		{
		}
		
		public override void Execute()
		{
			GarageSceneView garageSceneView = UIScenePrefabRefs.instance.garageSceneView;
			executor.Execute(garageSceneView.SetVisibilityCoroutine(paramVisible));
		}
	}
}
