/*
 * Shows a node as unlocked and, while it stays in this state, turns its clicks into a selection.
 */
using strange.extensions.context.api;

namespace RalveZa
{
  public class PveMapNodeUnlockedState : State<PveMapNodeBlackboard>
  {
    [Inject] public PveMapNodeSelectedSignal pveMapNodeSelectedSignal { get; set; }
    [Inject] public IUserModel userModel { get; set; }

    public override void OnEnter(StateTransitionData transitionData)
    {
      base.OnEnter(transitionData);
      data.view.SetUnlockedColor();
      data.clickedSignal.AddListener(OnNodeClicked);
    }

    public override void OnExit(StateTransitionData transitionData)
    {
      base.OnExit(transitionData);
      data.clickedSignal.RemoveListener(OnNodeClicked);
    }

    void OnNodeClicked(InputDetectable inputDetectable)
    {
      if (userModel.currentCampaignMatch == null)
      {
        // Dispatched before ChangeState, so this node's own selected state is not yet listening;
        // other selected nodes receive the id and step back to unlocked.
        pveMapNodeSelectedSignal.Dispatch(data.view.m_nodeID);
        stateMachine.ChangeState<PveMapNodeSelectedState>();
      }
    }
  }
}
