/*
 * Shows a node as complete and, while the node stays in this state, turns its clicks into a
 * selection.
 */
using strange.extensions.context.api;

namespace RalveZa
{
  public class PveMapNodeCompleteState : State<PveMapNodeBlackboard>
  {
    [Inject] public PveMapNodeSelectedSignal pveMapNodeSelectedSignal { get; set; }
    [Inject] public IUserModel userModel { get; set; }

    public override void OnEnter(StateTransitionData transitionData)
    {
      base.OnEnter(transitionData);
      data.view.SetCompleteColor();
      data.clickedSignal.AddListener(OnNodeClicked);
    }

    public override void OnExit(StateTransitionData transitionData)
    {
      base.OnExit(transitionData);
      data.clickedSignal.RemoveListener(OnNodeClicked);
    }

    void OnNodeClicked(InputDetectable inputDetectable)
    {
      // Clicks are ignored while a campaign match is in progress. Otherwise the node id is
      // broadcast to the other nodes before this node enters the selected state.
      if (userModel.currentCampaignMatch == null)
      {
        pveMapNodeSelectedSignal.Dispatch(data.view.m_nodeID);
        stateMachine.ChangeState<PveMapNodeSelectedState>();
      }
    }
  }
}
