/*
 * Drives one campaign map node through a small state machine. Registration builds the shared
 * blackboard from the view and its click signal, then adds five states, each with the states it
 * may be entered from. Once configuration is ready the machine starts and the node picks its
 * state. Every refresh signal repeats that choice based on the user's campaign match in progress,
 * and disabling the node stops the machine.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using strange.extensions.mediation.impl;
using strange.extensions.signal.api;
using strange.extensions.signal.impl;
using UnityEngine.SceneManagement;

namespace RalveZa
{
  public class PveMapNodeMediator : ListenerMediator
  {
    [Inject] public PveMapNodeView view { get; set; }
    [Inject] public IStateMachine<PveMapNodeBlackboard> stateMachine { get; set; }
    [Inject] public IObjectivesService objectivesServices { get; set; }
    [Inject] public IUserModel userModel { get; set; }
    [Inject] public PveMapRefreshNodeStatesSignal pveMapRefreshNodeStatesSignal { get; set; }

    public override void OnRegister()
    {
      PveMapNodeBlackboard data = new PveMapNodeBlackboard();
      
      data.view = view;
      data.clickedSignal = view.GetComponent<InputDetectable>().inputClickSignal;

      stateMachine.AddState<PveMapNodeInitState>(data);
      stateMachine.AddState<PveMapNodeUnlockedState>(data).AddFrom<PveMapNodeInitState>().AddFrom<PveMapNodeSelectedState>().AddFrom<PveMapNodeLockedState>();

      stateMachine.AddState<PveMapNodeLockedState>(data).AddFrom<PveMapNodeInitState>();

      stateMachine.AddState<PveMapNodeCompleteState>(data).AddFrom<PveMapNodeInitState>().AddFrom<PveMapNodeSelectedState>();

      stateMachine.AddState<PveMapNodeSelectedState>(data).AddFrom<PveMapNodeInitState>().AddFrom<PveMapNodeUnlockedState>().AddFrom<PveMapNodeCompleteState>();
      stateMachine.SetInitialState<PveMapNodeInitState>();

      base.OnRegister();
    }

    protected override void RegisterListeners()
    {
      base.RegisterListeners();
      RegisterListener(pveMapRefreshNodeStatesSignal, OnRefreshNode);
    }

    protected override void OnConfigReady()
    {
      // Started before the first refresh so that ChangeState acts on a running machine.
      stateMachine.Start();
      OnRefreshNode();
    }

    protected override void OnDisable()
    {
      base.OnDisable();
      stateMachine.Stop();
    }

    void OnRefreshNode()
    {
      if (view.completionSprite != null)
      {
        // Completed missions divided by nine: 3 fills a third of the sprite, and 9 fills it
        // entirely.
        view.completionSprite.fillAmount = objectivesServices.CheckCompletionOfMissionGroup(view.m_nodeID) / 9f;
      }

      // Only Unlocked, Selected or Locked is chosen here, never the complete state.
      if (userModel.currentCampaignMatch != null)
      {
        var currentTemplate = userModel.currentCampaignMatch.match_template_id;
        var nodeName = view.m_nodeID;

        if (string.IsNullOrEmpty(userModel.currentCampaignMatch.match_template_id))
        {
          Logger.Warn("In progress campaign map is stored with no template_id set.");
          userModel.currentCampaignMatch = null;
          stateMachine.ChangeState<PveMapNodeUnlockedState>();
        }
        else
        {
          // Drops the template id's last two characters before comparing, so a template "forest03"
          // selects the node "forest" and locks every other node. The id needs at least two
          // characters, or Substring throws.
          if(currentTemplate.Substring(0, currentTemplate.Length - 2) == nodeName)
          {
            stateMachine.ChangeState<PveMapNodeSelectedState>();
          }
          else
          {
            stateMachine.ChangeState<PveMapNodeLockedState>();
          }
        }
      }
      else
      {
        stateMachine.ChangeState<PveMapNodeUnlockedState>();
      }
    }
  }
}
