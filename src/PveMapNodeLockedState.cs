/*
 * Shows the locked look and attaches no click handler, so a locked node ignores clicks.
 */
using strange.extensions.context.api;

namespace RalveZa
{
  public class PveMapNodeLockedState : State<PveMapNodeBlackboard>
  {
    public override void OnEnter(StateTransitionData transitionData)
    {
      base.OnEnter(transitionData);
      data.view.SetLockedColor();
    }
  }
}
