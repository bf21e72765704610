/*
 * Entry state with no behaviour of its own; PveMapNodeMediator's refresh moves the node on from
 * here.
 */
using strange.extensions.context.api;

namespace RalveZa
{
  public class PveMapNodeInitState : State<PveMapNodeBlackboard>
  {
    [Inject] public IUserModel userModel { get; set; }
    public override void OnEnter(StateTransitionData transitionData)
    {
      base.OnEnter(transitionData);
    }
  }
}
