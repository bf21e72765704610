/*
 * Adds a row to the objectives container for an objective state and passes the state to that row's
 * mediator. Creation runs as a coroutine that waits one frame after instantiating the row, so that
 * the row's ObjectiveEntryMediator is bound before Init receives the state.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.mediation.impl;

using RalveZa.TriggerSystem;
using RalveZa.TriggerSystem.Impl;

namespace RalveZa
{
    public class ObjectivesContainerMediator : Mediator
    {
        [Inject]
        public ObjectivesContainerView view { get; set; }

        public void CreateNewObjective(ObjectiveStateModel objectiveState)
        {
            StartCoroutine(CreateNewObjectiveCoroutine(objectiveState));
        }

        IEnumerator CreateNewObjectiveCoroutine(ObjectiveStateModel objectiveState)
        {
            GameObject createdObjective = view.CreateNewObjective();

            yield return null;      //skip a frame to let mediator get bound in ui-handler; kind of hacky but it works

            ObjectiveEntryMediator mediator = createdObjective.GetComponent<ObjectiveEntryMediator>();
            mediator.Init(objectiveState);
        }
    }
}
