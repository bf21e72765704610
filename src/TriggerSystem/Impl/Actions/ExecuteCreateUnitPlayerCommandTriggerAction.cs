/*
 * Spawns a unit through a create-unit player command and then publishes that unit to the trigger
 * data bank. Execute creates the command from the player command service, fills it in Init from
 * the four parameters, and runs it with ExecuteAndStore. It then polls one frame at a time until
 * the completion callback clears the waiting flag. If the new unit is a dravavik, the unload
 * animation on the unit's game object plays first, and the unit is stored under LAST_CREATED_UNIT
 * afterwards.
 */
using System.Collections;
using RalveZa;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    [TriggerAction("ExecuteCreateUnitPlayerCommand", "Create unit", "Unit", "Creates a unit.",
        "Create ({0}) at ({1}) for ({2}) with ID ({3}).")]
    public class ExecuteCreateUnitPlayerCommandTriggerAction : ExecutePlayerCommandTriggerAction<CreateUnitPlayerCommand>
    {
        [Inject]
        public IGameObjectService<UnitModel> unitViewService { get; set; }

        protected override void Init(CreateUnitPlayerCommand playerCommand)
        {
            // Unit type, tile uid, player index and unit uid all come from the trigger parameters,
            // while the second argument is always an empty string.
            playerCommand.HackyInitWithOverrides(unitType, string.Empty, tile.uid, playerIndex, unitUid);
        }

        [TriggerParam(0, "Unit type")]
        string unitType
        {
            get { return GetParamValue<string>(0); }
        }

        [TriggerParam(1, "Tile")]
        TileModel tile
        {
            get { return GetParamValue<TileModel>(1); }
        }

        [TriggerParam(2, "Player index")]
        int playerIndex
        {
            get { return GetParamValue<int>(2); }
        }
        [TriggerParam(3, "Unit UID")]
        int unitUid
        {
            get { return GetParamValue<int>(3); }
        }

        /// <summary>
        /// Set to true just before ExecuteAndStore and cleared only by its callback; the loop in
        /// Execute reads it once per frame.
        /// </summary>
        private bool waitingForCommandToComplete = false;

        /// <summary>
        /// Write-only property: assigning it stores the unit in the shared data bank under the
        /// LAST_CREATED_UNIT key, where later triggers can read it.
        /// </summary>
        [TriggerDataBank("The created unit.", "LAST_CREATED_UNIT", false)]
        UnitModel lastCreatedUnit
        {
            set { dataBank.SetValue("LAST_CREATED_UNIT", value); }
        }

        public override IEnumerator Execute()
        {
            CreateUnitPlayerCommand commandToExecute = playerCommandService.CreatePlayerCommand<CreateUnitPlayerCommand>();
            Init(commandToExecute);

            waitingForCommandToComplete = true;
            // The flag is raised before the call, so a callback that runs before ExecuteAndStore
            // returns still ends the wait instead of being overwritten afterwards.
            this.playerCommandService.ExecuteAndStore(commandToExecute, delegate (IPlayerCommand cmd) { waitingForCommandToComplete = false; });

            // Each pass yields null and so waits one frame; the loop ends only once the completion
            // callback has run.
            while (this.waitingForCommandToComplete)
            {
                yield return null;
            }

            UnitModel createdUnit = commandToExecute.commandResult.unitCreated;

            // if unit that got created is a dravavik, kick off the unload anim that's in the scene
            if (createdUnit.isDravavik)
            {
                GameObject unitGO = unitViewService.GetGameObject(createdUnit);
                UnitDeployOrUnloadView unloadView = unitGO.GetComponent<UnitDeployOrUnloadView>();
                // UnloadOrDeployAnimCoroutine is called with false, and the trigger waits for the
                // whole animation before moving on.
                yield return StartCoroutine(unloadView.UnloadOrDeployAnimCoroutine(false));
            }

            // Stored last, so LAST_CREATED_UNIT changes only after any unload animation has
            // finished.
            this.lastCreatedUnit = commandToExecute.commandResult.unitCreated;
        }
    }
}
