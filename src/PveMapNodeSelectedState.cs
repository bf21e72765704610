/*
 * Shows a node as selected and returns it to unlocked when another node is selected or the mission
 * details are closed.
 */
using strange.extensions.context.api;

namespace RalveZa
{
  public class PveMapNodeSelectedState : State<PveMapNodeBlackboard>
  {
    [Inject] public PveMapNodeSelectedSignal pveMapNodeSelectedSignal {
      get; set;
    }
    [Inject] public PveMapMissionDetailsClosedSignal pveMapMissionDetailsClosedSignal {
      get; set;
    }

    public override void OnEnter(StateTransitionData transitionData)
    {
      base.OnEnter(transitionData);
      pveMapNodeSelectedSignal.AddListener(OnNodeSelected);
      pveMapMissionDetailsClosedSignal.AddListener(OnMissionDetailsDismissed);
      data.view.SetSelectedColor();
    }

    public override void OnExit(StateTransitionData transitionData)
    {
      base.OnExit(transitionData);
      pveMapNodeSelectedSignal.RemoveListener(OnNodeSelected);
      pveMapMissionDetailsClosedSignal.RemoveListener(OnMissionDetailsDismissed);
    }

    void OnNodeSelected(string nodeId)
    {
      // A node dispatches its own selection before entering this state, so it does not hear its
      // own id; every other selected node hears it and becomes unlocked.
      if (data.nodeId != nodeId)
      {
          stateMachine.ChangeState<PveMapNodeUnlockedState>();
      }
    }

    void OnMissionDetailsDismissed()
    {
      stateMachine.ChangeState<PveMapNodeUnlockedState>();
    }
  }
}
