/*
 * Hands the injected unit to the unit GameObject service's destroy routine and runs it as a
 * coroutine, and Execute returns without waiting for it to finish.
 */
using strange.extensions.command.impl;
using UnityEngine;

namespace RalveZa {
	public class DestroyUnitCommand : Command {
		[Inject]
		public UnitModel cmdPrmUnit { get; set; }

		[Inject]
		public IGameObjectService<UnitModel> unitViewService { get; set; }

		public override void Execute() {
			CoroutineUtil.StartCoroutine(unitViewService.DestroyGameObject(cmdPrmUnit));
		}

	}
}
