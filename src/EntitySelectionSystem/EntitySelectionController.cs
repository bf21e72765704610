/*
 * Builds and runs the entity-selection state machine. A new blackboard is injected through the
 * match injector and shared by every state. The top-level machine starts in the disabled state and
 * holds an enabled sub-machine with unselected and selected states; the selected state is added as
 * a component on this game object. The blackboard keeps a reference to the sub-machine so that
 * states can switch it directly, and the whole machine is stopped when this view is destroyed.
 */
using System.Collections;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;

namespace RalveZa.EntitySelectionSystem
{
    public class EntitySelectionController : View
    {
        [Inject (GameSceneInjection.MATCH_INJECTION_BINDER)] 
        public ICrossContextInjectionBinder matchInjector { get; set; }
        
        [Inject]
        public IStateMachine<EntitySelectionBlackboard> highLevelStateMachine { get; set; }
        
        protected override void Start()
        {
            base.Start();
            StartCoroutine(ConfigureStateMachine());
        }

        private IEnumerator ConfigureStateMachine()
        {
            var blackboard = new EntitySelectionBlackboard();
            // Injection happens before any state receives the blackboard, since states such as the
            // AoE target state subscribe to its injected signals.
            matchInjector.injector.Inject(blackboard);
            
            highLevelStateMachine.id = "EntitySelectionController";
            highLevelStateMachine.data = blackboard;
            
            highLevelStateMachine.AddState<EntitySelectionDisabledState>(blackboard);

            EntitySelectionEnabledStateMachine enabledStateMachine = highLevelStateMachine.AddState<EntitySelectionEnabledStateMachine>(blackboard);
            enabledStateMachine.AddState<EntitySelectionEnabledUnselectedState>(blackboard);
            enabledStateMachine.AddState(gameObject.AddComponent<EntitySelectionEnabledSelectedState>(), blackboard);
            enabledStateMachine.SetInitialState<EntitySelectionEnabledUnselectedState>();

            highLevelStateMachine.SetInitialState<EntitySelectionDisabledState>();

            blackboard.enabledStateMachine = enabledStateMachine;
            
            // The machine is started one frame after it has been configured, not inside Start
            // itself.
            yield return null;
            highLevelStateMachine.Start();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            
            highLevelStateMachine.Stop();
        }
    }
}
