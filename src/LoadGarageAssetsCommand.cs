/*
 * Preloads the prefab for the current unit. Execute hands a coroutine to the injected executor and
 * retains the command; the coroutine waits for the prefab load and then releases the command.
 */
using System.Collections;
using System.Collections.Generic;

namespace RalveZa
{
	////////////////////////////////////////////////////////////////////////
    public class LoadGarageAssetsCommand : strange.extensions.command.impl.Command
    {
        public LoadGarageAssetsCommand() : base()
		{
		}

        #region Properties
		[Inject]
		public IUnitPrefabService unitPrefabService {get; private set;}

		[Inject]
		public IUnitInventoryService unitInventoryService {get; set;}

		[Inject]
		public IOperationExecutor executor { get; set; }
		#endregion
		
		#region Public		
		public override void Execute()
		{
			executor.Execute(ExecuteCoroutine());
			Retain();
		}
		#endregion

		#region Private
		private IEnumerator ExecuteCoroutine()
		{
			var currentDravavikModel = unitInventoryService.currentDravavik;

			// With no current unit there is nothing to load, and the coroutine goes straight to
			// Release.
			if (currentDravavikModel != null)
			{
				yield return executor.ExecuteYieldable(unitPrefabService.LoadUnitPrefabCoroutine(currentDravavikModel.GetVisualId()));
			}
			
			Release();
			
		}
		#endregion
    }
}
