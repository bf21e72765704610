/*
 * Shows the achievements the player can still claim, each with its progress, in a collapsible
 * table. The table is rebuilt one frame after the view is enabled and one frame after each refresh
 * signal. Before each rebuild, and whenever the profile currency changes, the mediator dispatches
 * the currency filter as None. When the view is disabled it dispatches UpdateAll. Each cell gets
 * the achievement, its progress from the rewards service and the product service.
 */
using strange.extensions.mediation.impl;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
  public class AchievementsNewTableController : View
  {
    public CollapsibleTableView tableView;
    public bool refreshEveryTime = true;
  }

  public class AchievementsNewTableControllerMediator : ListenerMediator
  {
    [Inject] public AchievementsNewTableController view { get; set; }
    [Inject] public IKeyedGameDataProvider<AchievementVO> achievementData { get; set; }
    [Inject] public IRewardsService rewardsService { get; set; }

    [Inject] public IProductService productService { get; set; }
    [Inject] public AchievementRefreshUISignal achievementRefreshUISignal { get; set; }
    [Inject] public SetUserProfileCurrencyFilteringSignal setUserProfileCurrencyFilteringSignal { get; set; }
    [Inject] public UserProfileCurrencyWasUpdatedSignal userProfileCurrencyWasUpdatedSignal { get; set; }

    protected override void RegisterListeners()
    {
      RegisterListener(achievementRefreshUISignal, OnRefresh);
      // Each currency update puts the filter back to None while this view listens.
      RegisterListener(userProfileCurrencyWasUpdatedSignal, OnCurrencyUpdated);
    }

    void OnCurrencyUpdated()
    {
      setUserProfileCurrencyFilteringSignal.Dispatch(CurrencyUpdateFilter.None);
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

    protected override void OnDisable()
    {
      base.OnDisable();

      // Leaving the view sets the currency filter to UpdateAll, undoing the None set while it was
      // shown.
      setUserProfileCurrencyFilteringSignal.Dispatch(CurrencyUpdateFilter.UpdateAll);
    }

    protected IEnumerator DelayAndFecth()
    {
      yield return null;

      // The filter is set to None before the table is filled, once the one-frame delay has passed.
      setUserProfileCurrencyFilteringSignal.Dispatch(CurrencyUpdateFilter.None);

      SortAndPopulate();
    }

    void SortAndPopulate()
    {
      //Filtering is one way to do it. There are others
      Dictionary<string, List<object>> filteredProducts = new Dictionary<string, List<object>>();
      List<string> tableColumnIds = new List<string>();
      List<string> tableRowIds = new List<string>();
      List<object> products = new List<object>();

      foreach (AchievementVO achievement in rewardsService.AvailableAchievements())
      {
        products.Add(achievement);
      }

      SetupCellDelegate setupCellDelegate = SetupAchievementCell;
      GetCellIdDelegate getCellIdDelegate = GetCellID;

      // The filter dictionary and the id lists go in empty, so the content comes only from the
      // available achievements.
      view.tableView.PopulateTable(filteredProducts, setupCellDelegate, tableColumnIds, tableRowIds, products, 416, getCellIdDelegate);
    }

    public string GetCellID(object product)
    {
      AchievementVO pvo = product as AchievementVO;
      // A non-AchievementVO product gives null, and reading id then throws. Id 12 gives
      // "Achievement:12".
      return "Achievement:" + pvo.id;
    }

    public void SetupAchievementCell(object product, GameObject cell)
    {
      AchievementVO vo = product as AchievementVO;
      NewAchievementsCellView achCell = cell.GetComponent<NewAchievementsCellView>();
      // Progress is fetched per cell from the rewards service each time a cell is set up.
      float achievementProgress = rewardsService.GetAchievementProgress(vo);
      // The product service is assigned before InitWithAchievementVO is called on the cell.
      achCell.productService = productService;
      achCell.InitWithAchievementVO(vo, achievementProgress);
    }
  }
}
