/*
 * Shows the achievements the player has already claimed in a collapsible table. The mediator
 * rebuilds the table each time the view is enabled and each time the achievement refresh signal
 * fires, and every rebuild waits one frame in a coroutine first. The rows come from the rewards
 * service's claimed list. The table calls back GetCellID to get an id for each item and
 * SetupAchievementCell to fill each cell.
 */
using strange.extensions.mediation.impl;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
  public class AchievementsClaimedTableController : View
  {
    public CollapsibleTableView tableView;
    public bool refreshEveryTime = true;
  }

  public class AchievementsClaimedTableControllerMediator : ListenerMediator
  {
    [Inject] public AchievementsClaimedTableController view { get; set; }
    [Inject] public IKeyedGameDataProvider<AchievementVO> achievementData { get; set; }
    [Inject] public IRewardsService rewardsService { get; set; }
    [Inject] public AchievementRefreshUISignal achievementRefreshUI { get; set; }

    protected override void RegisterListeners()
    {
      RegisterListener(achievementRefreshUI, OnRefresh);
    }

    void OnRefresh()
    {
      StartCoroutine(DelayAndFecth());
    }

    protected override void OnEnable()
    {
      base.OnEnable();

      StartCoroutine(DelayAndFecth());
    }

    protected IEnumerator DelayAndFecth()
    {
      // Skips one frame, so the rebuild runs on the frame after enable or refresh rather than
      // inside that call.
      yield return null;

      SortAndPopulate();
    }

    void SortAndPopulate()
    {
      //Filtering is one way to do it. There are others
      Dictionary<string,List<object>> filteredProducts = new Dictionary<string, List<object>>();
      List<string> tableColumnIds = new List<string>();
      List<string> tableRowIds = new List<string>();
      List<object> products = new List<object>();

      foreach (AchievementVO achievement in rewardsService.ClaimedAchievements())
      {
        products.Add(achievement);
      }

      SetupCellDelegate setupCellDelegate = SetupAchievementCell;
      GetCellIdDelegate getCellIdDelegate = GetCellID;

      // The filter dictionary and the column and row id lists go in empty, so the content comes
      // only from the products list.
      view.tableView.PopulateTable(filteredProducts, setupCellDelegate, tableColumnIds, tableRowIds, products, 416, getCellIdDelegate);
    }

    public string GetCellID(object product)
    {
      // A product that is not an AchievementVO gives null here, and reading id then throws. Id 7
      // gives "Achievement:7".
      AchievementVO pvo = product as AchievementVO;
      return "Achievement:" + pvo.id;
    }

    public void SetupAchievementCell(object product, GameObject cell)
    {
      AchievementVO vo = product as AchievementVO;
      ClaimedAchievementsCellView achCell = cell.GetComponent<ClaimedAchievementsCellView>();
      achCell.InitWithAchievementVO(vo);
    }
  }
}
