/*
 * Ends the match flow. On entry it turns match input on, places an end-turn view under the match
 * HUD and presents it. Once that same view reports it is hidden, it dispatches the exit-match
 * signal with the current match for the results screen.
 */
using UnityEngine;

namespace RalveZa
{
  //
  // A success state when the match is complete and will return to the home screen
  //
  public class BattleFlowReturnToMenuState : State<BattleFlowBlackboard>
  {
    [Inject] public UINavigationPresentableStateChangeSignal presentableStateChangeSignal { get; set; }
    [Inject] public IInputService inputService { get; set; }
    [Inject] public ICurrentMatchService currentMatchService { get; set; }
    [Inject] public ExitMatchSignal exitMatchSignal { get; set; }
    [Inject] public IMatchService matchService { get; set; }
    private BasePresentableView currentPresentable;

    GameObject _matchHudView;

    GameObject matchHudView
    {
      get
      {
        // Looked up lazily and cached. It needs an object tagged Match.UI and searches only its
        // direct children; if none is named matchHud.view, the field stays null and the search
        // repeats on the next access.
        if (_matchHudView == null)
        {
          var hudMatchViewContainer = GameObject.FindWithTag("Match.UI");
          foreach (Transform child in hudMatchViewContainer.transform)
          {
            if (child.name == "matchHud.view")
            {
              _matchHudView = child.gameObject;
              return _matchHudView;
            }
          }
        }

        return _matchHudView;
      }
    }

    public override void OnEnter(StateTransitionData transitionData)
    {
      base.OnEnter(transitionData);
      inputService.SetInputState(true, "MATCH_INPUT_GROUP");
      presentableStateChangeSignal.AddListener(OnPresentableChanged);
      GameObject go = NGUITools.AddChild(matchHudView, UINavigationController.ViewByViewId(ViewId.END_TURN_VIEW).viewPrefab.gameObject);
      // Kept so OnPresentableChanged can ignore state changes from every other presentable.
      currentPresentable = go.GetComponent<DefaultPresentableView>();
      currentPresentable.PresentView(true);
      EndTurnView view = go.GetComponent<EndTurnView>();
      view.shouldShowTurnRewards = data.showTurnRewards;
    }

    public override void OnExit(StateTransitionData transitionData)
    {
      // Without this removal, a later hide of the view could dispatch exit-match after the flow
      // has left this state.
      presentableStateChangeSignal.RemoveListener(OnPresentableChanged);
      base.OnExit(transitionData);
    }

    void ShowTurnRewards()
    {
    }

    void ShowMoreBattles()
    {
      exitMatchSignal.Dispatch(new ResultsScreenSignalParams(currentMatchService.currentMatch));
    }

    void OnPresentableChanged(PresentState presentState, BasePresentableView presentableView)
    {
      if (currentPresentable == presentableView && presentState == PresentState.Hidden)
      {
        ShowMoreBattles();
      }
    }
  }
}
