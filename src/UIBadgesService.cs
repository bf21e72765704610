/*
 * Keeps named count badges attached to UI widgets and refreshes their numbers. Every update goes
 * through uiBadgesSignal, and this class also listens to that signal, so counts dispatched from
 * here or from elsewhere all land in OnBadgeUpdate. The battles count is computed at once, while
 * the achievements count is taken only after the rewards service signals that retrieval has
 * finished.
 */
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
    public class UIBadgesService : View, IBadgesService
    {
        [Inject]
        public UIBadgesSignal uiBadgesSignal { get; set; }

        [Inject]
        public IMatchService matchService { get; set; }

        [Inject]
        public IRewardsService rewardsService { get; set; }

        [Inject]
        public AchievementRetrievalDoneSignal achievementRetrievalDone { get; set; }

        [Inject]
        public IUserModel userModel { get; set; }

        /// <summary>
        /// Created by the first AddBadgeToWidget call; until then every update is ignored. Keyed by
        /// badge name, with one badge per name.
        /// </summary>
        private Dictionary<string, UIBadgeView> knownBadges;

        [PostConstruct]
        public void PostConstruct()
        {
            RegisterListeners();
        }

        private void RegisterListeners()
        {
            uiBadgesSignal.AddListener(OnBadgeUpdate);
            achievementRetrievalDone.AddListener(OnAchievementsRetrieved);
        }

        public void AddBadgeToWidget(string name, UIWidget widget)
        {
            if (knownBadges == null)
                knownBadges = new Dictionary<string, UIBadgeView>();

            // A second call with an existing name leaves the first badge in place and creates
            // nothing new.
            if (knownBadges.ContainsKey(name))
                return;

            GameObject badgePrefab = Resources.Load("Prefabs/UI/Badges/Badge") as GameObject;
            GameObject badge = Instantiate(badgePrefab) as GameObject;
            badge.transform.parent = widget.transform;
            badge.transform.localPosition = Vector3.zero;
            badge.transform.localScale = Vector3.one;

            UIBadgeView badgeView = badge.GetComponent<UIBadgeView>();
            knownBadges[name] = badgeView;
            badgeView.SetNumber(0);

            global::UIWidget panel = badge.GetComponent<UIWidget>();
            panel.SetAnchor(widget.gameObject);
            // With relative set to 1, the badge's left and bottom edges follow the widget's right
            // and top edges, which places the badge at the widget's upper-right corner.
            panel.leftAnchor.relative = 1f;
            panel.bottomAnchor.relative = 1f;
            panel.UpdateAnchors();
        }

        private void OnBadgeUpdate(string name, int number)
        {
            if (knownBadges == null)
                return;

            // A name never registered through AddBadgeToWidget only logs a warning.
            if (!knownBadges.ContainsKey(name))
            {
                Logger.Warn("Badge Service: Attempt to update non-existent badge " + name);
                return;
            }
            knownBadges[name].SetNumber(number);
        }

        public void UpdateKnownBadges()
        {
            if (knownBadges == null)
                return;

            if (knownBadges.ContainsKey("battles"))
            {
                int num = 0;
                foreach (var match in matchService.PVPMatchesWithYourTurn())
                {
                    if (match.current_turn_id == userModel.id) // this should be all matches - but just to be safe...
                        num++;
                }
                uiBadgesSignal.Dispatch("battles", num);
            }

            if (knownBadges.ContainsKey("achievements"))
            {
                // Asynchronous: the count is dispatched later, from OnAchievementsRetrieved.
                rewardsService.RetrieveAchievements();
            }
        }

        /// <summary>
        /// Counts an achievement as ready once its progress reaches 1 or more. This runs on every
        /// retrieval signal, even when no achievements badge exists, and in that case OnBadgeUpdate
        /// drops the update.
        /// </summary>
        private void OnAchievementsRetrieved()
        {
            int num = 0;
            foreach (AchievementVO achievement in rewardsService.AvailableAchievements())
            {
                float progress = rewardsService.GetAchievementProgress(achievement);
                if (progress >= 1f)
                    num++;
            }
            uiBadgesSignal.Dispatch("achievements", num);
        }
    }
}
