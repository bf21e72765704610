/*
 * Turns the scene id given as trigger parameter 0 into a Scene through the static Scene.getById
 * lookup, reading the parameter afresh on each GetValue call.
 */
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The game scene registered under the id.
	/// </summary>
	[TriggerValue("GetSceneById", "Scene by ID", TriggerCateogy.General, "scene ({0})")]
	public class GetSceneByIdValueProvider : TriggerValue<Scene>
	{
		[TriggerParam(0, "Scene ID")]
		private string sceneId
		{
			get { return GetParamValue<string>(0); }
		}

		public override Scene GetValue()
		{
			return Scene.getById(sceneId);
		}
	}
}
