/*
 * Fills a claimed-achievement cell with the name, description, group image and tier label of one
 * AchievementVO.
 */
using UnityEngine;

namespace RalveZa
{
  public class ClaimedAchievementsCellView : strange.extensions.mediation.impl.View
  {
    public UILabel achievementName;
    public UILabel achievementDescription;
    public UITexture achievementTexture;
    public UILabel tierLabel;

    public void InitWithAchievementVO(AchievementVO vo)
    {
      achievementName.GetComponent<LocalizedLabel>().SetLabel(vo.name);
      achievementDescription.GetComponent<LocalizedLabel>().SetLabel(vo.description);
      // The image is loaded from Resources by group id: group_id 4 loads "UI/achievements/4".
      achievementTexture.mainTexture = Resources.Load<Texture2D>("UI/achievements/" + vo.group_id);


      // Any tier other than 2 or 3, including 0 and 1, shows BRONZE.
      string tier = Localization.Get("BRONZE");
      if (vo.tier == 2)
      {
        tier = Localization.Get("SILVER");
      }
      if (vo.tier == 3)
      {
        tier = Localization.Get("GOLD");
      }
      tierLabel.GetComponent<LocalizedLabel>().SetLabel(tier);
    }
  }


}
