/*
 * Fills one match row from a MatchCellInfo. InitWithMatch picks the opponent from the player list,
 * loads the map, objective and profile images, and sets the status text, status sprite and action
 * button from the archive flag, whose turn it is and the match state string. The Set*Button
 * helpers point the shared action button at the stored match. OnEnable and OnDisable reload and
 * clear the opponent picture for PvP matches, using the opponent kept by the last InitWithMatch.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using Newtonsoft.Json;
using RalveZa.TriggerSystem.Impl;

namespace RalveZa
{
    public class MatchCellView : View
    {
        public LocalizedLabel mapNameLabel;
        public UITexture opponentTexture;
        public UISprite statusSprite;
        public UITexture mapTexture;
        public LocalizedLabel opponentName;
        public LocalizedLabel matchTypeLabel;
        public LocalizedLabel turnNumberLabel;
        public LocalizedLabel statusLabel;

        public UISprite contentSprite;

        public UISprite contentBackground;
        public UITexture objectiveTexture;
        public UILabel objectiveLabel;
        public MatchCellActionButton cellActionButton;

        public InputDetectable matchInputDetectable;
        public InputDetectable nudgeInputDetectable;

        public long nudgeWaitInSeconds = 600; // 10 minutes

        /// <summary>
        /// Set only by InitWithMatch; while it is null, OnEnable only resets the content sprite and
        /// OnDisable does nothing.
        /// </summary>
        private MatchCellInfo matchCellInfo;
        private PlayerVO opponent;

        private const float YOUR_TURN_SPRITE_ALPHA = 0.7058824f;
        private const float WAITING_SPRITE_ALPHA = 0.5686275f;

        /// <summary>
        /// These names are static and public, so changing either one affects every cell.
        /// </summary>
        public static string WaitingSpriteName = "ui_battles_icon_waiting";
        public static string YourTurnSpriteName = "ui_battles_icon_yourturn";


        [Inject]
        public AccessoryMatchCellButtonSignal accessoryMatchCellButtonSignal { get; set; }

        [Inject]
        public IFriendsService friendService { get; set; }

        [Inject]
        public ITriggerDataProvider triggerDataProvider { get; set; }

        [Inject]
        public IBundledTexturesLibrary bundledTextureLibrary { get; set; }

        protected override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// Reactivates the content sprite and moves it back to its local origin, even before any
        /// match has been set.
        /// </summary>
        protected void OnEnable()
        {
            contentSprite.gameObject.SetActive(true);
            contentSprite.transform.localPosition = Vector3.zero;

            if (matchCellInfo == null) return;

            // Requests the picture again because OnDisable cleared it for PvP rows.
            if (matchCellInfo.matchVO.match_type == MatchType.PVP.id && opponent != null)
            {
                friendService.UpdateProfilePicture(OnPicUpdated, opponent.photo_url, opponent.id, false);
            }
        }

        protected void OnDisable()
        {
            if (matchCellInfo == null) return;

            if (matchCellInfo.matchVO.match_type == MatchType.PVP.id)
            {
                opponentTexture.mainTexture = null;
            }
        }

        public void SetYourTurnColor()
        {
        }

        public void SetTheirTurnColor()
        {
        }

        /// <summary>
        /// Picks the largest unit that the elapsed time exceeds twice over. For example, 3 days
        /// gives 3 days, but 36 hours is not over 2 days and reports 36 hours. 90 seconds, or a
        /// negative difference, falls through to the plain waiting text. Integer division drops the
        /// remainder, so 3.9 days shows as 3.
        /// </summary>
        private string CreateDurationString(long millis)
        {
            const long millisInDay = 1000 * 60 * 60 * 24;
            if (millis > 2 * millisInDay)
            {
                long days = millis / millisInDay;
                return string.Format(Localization.Get("WAITING {0} DAYS"), days);
            }

            const long millisInHour = 1000 * 60 * 60;
            if (millis > 2 * millisInHour)
            {
                long hours = millis / millisInHour;
                return string.Format(Localization.Get("WAITING {0} HOURS"), hours);
            }

            const long millisInMinute = 1000 * 60;
            if (millis > 2 * millisInMinute)
            {
                var minutes = millis / millisInMinute;
                return string.Format(Localization.Get("WAITING {0} MINUTES"), minutes);
            }

            return Localization.Get("WAITING");
        }

        /// <summary>
        /// Elapsed time is the current UTC milliseconds since the Unix epoch minus date_updated, so
        /// date_updated has to be in epoch milliseconds. The text is written through localizedText,
        /// which disables the label's TurboLocalize.
        /// </summary>
        private void SetTimeSinceLastMove()
        {
            // Find the difference
            long millis = (long) (System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalMilliseconds;
            long diff = millis - matchCellInfo.matchVO.date_updated;

            statusLabel.localizedText = CreateDurationString(diff);
        }

        /// <summary>
        /// Returns without storing anything when the map, match or user id is missing, leaving the
        /// previous contents on screen. Later status steps overwrite earlier label and button
        /// settings, so the order of the checks below decides the final result.
        /// </summary>
        public void InitWithMatch(MatchCellInfo info)
        {
            if (info.mapVO == null || info.matchVO == null || info.userID == null)
            {
                return;
            }

            matchCellInfo = info;

            bool iAmCreator = false;
            // Every player other than the user becomes opponent, and the last one wins. If the
            // user is the only player, opponent stays null.
            opponent = null;
            foreach (var matchCell in info.matchVO.players)
            {
                if (matchCell.id != info.userID)
                {
                    opponent = matchCell;
                }
                else
                {
                    // Creator state is read only from the user's own entry; it later decides
                    // between Cancel and Decline for an initiating PvP match.
                    if (matchCell.state == PlayerServerState.CREATOR.id)
                    {
                        iAmCreator = true;
                    }
                }
            }

            mapNameLabel.SetLabel(info.mapVO.name.ToUpper());

            // Cleared before the load so the previous match's map is not left showing if the load
            // callback comes later.
            mapTexture.mainTexture = null;
            bundledTextureLibrary.LoadMapTexture(info.mapVO.id, (tex) => { mapTexture.mainTexture = tex; });

            mapTexture.color = new Color(0.4f, 0.4f, 0.4f);

            var boxCollider = contentSprite.GetComponent<BoxCollider>();
            boxCollider.enabled = true;

            opponentName.SetLabel(opponent != null ? opponent.name : string.Empty);
            matchTypeLabel.SetLabel(info.matchVO.match_type);
            // Writing localizedText bypasses key lookup, so the text is built here, e.g. day 4
            // gives the TURN translation followed by ": 4".
            turnNumberLabel.localizedText = string.Format("{0}: {1}", Localization.Get("TURN"), info.day);

            // Each trigger id in the match settings is looked up among the provider's objective
            // collections. Every hit overwrites the texture and label, so with several objective
            // ids the last one wins, and with none the previous objective stays shown.
            var settings = JsonConvert.DeserializeObject<MatchSettingsVO>(info.matchVO.match_settings);
            foreach (var id in settings.trigger_ids)
            {
                foreach (var collection in triggerDataProvider.GetData())
                {
                    if (collection.type != TriggerType.OBJECTIVE.typeId || collection.id != id) continue;

                    objectiveTexture.mainTexture = Resources.Load<Texture2D>("UI/objectives/" + collection.id);
                    objectiveLabel.GetComponent<LocalizedLabel>().SetLabel(collection.name);
                    break;
                }
            }

            // Title and button
            statusLabel.SetLabel("PLAY");

            // Archived matches show the outcome, and a declined match with no turns played reads
            // as cancelled. Any other state keeps PLAY. The status sprite is hidden and the button
            // becomes Delete.
            if (info.isArchived)
            {
                if (info.matchVO.state == "completed-declined")
                {
                    if (info.matchVO.turns == 0)
                    {
                        statusLabel.SetLabel("CANCELLED");
                    }
                    else
                    {
                        statusLabel.SetLabel("DECLINED");
                    }
                }
                else if (info.matchVO.state == "completed-surrender")
                {
                    statusLabel.SetLabel("SURRENDERED");
                }
                else if (info.matchVO.state == "completed-victory")
                {
                    if (info.matchVO.winner_id == info.userID)
                    {
                        statusLabel.SetLabel("VICTORY");
                    }
                    else
                    {
                        statusLabel.SetLabel("DEFEAT");
                    }
                }

                statusSprite.enabled = false;
                SetDeleteButton();
            }
            else
            {
                // Active matches start with Surrender; finished or initiating states below replace
                // it with Archive, Cancel or Decline.
                SetSurrenderButton();

                // Treated as the user's turn when it is their move or when they are the recorded
                // winner.
                if ((info.matchVO.current_turn_id == info.userID) ||
                    (info.matchVO.winner_id == info.userID))
                {
                    // Your turn
                    var spriteName = YourTurnSpriteName;

                    // For PvP the label shows the wait since the last update instead of PLAY; the
                    // state checks that follow overwrite it when the match has ended.
                    if (info.matchVO.match_type == "pvp")
                    {
                        SetTimeSinceLastMove();
                    }
                    else //npc
                    {
                        statusLabel.SetLabel("PLAY");
                    }

                    if (info.matchVO.state == "completed-surrender")
                    {
                        statusLabel.SetLabel("SURRENDERED");
                        statusSprite.enabled = false;
                        SetArchiveButton();
                    }
                    else if (info.matchVO.state == "completed-victory")
                    {
                        if (info.matchVO.winner_id == info.userID)
                        {
                            statusLabel.SetLabel("VICTORY");
                            statusSprite.enabled = false;
                            SetArchiveButton();
                        }
                        else
                        {
                            statusLabel.SetLabel("DEFEAT");
                            statusSprite.enabled = false;
                            SetArchiveButton();
                        }
                    }
                    else if (info.matchVO.state == "initiating")
                    {
                        if (info.matchVO.match_type == "pvp")
                        {
                            if (iAmCreator)
                            {
                                SetCancelButton();
                            }
                            else
                            {
                                SetDeclineButton();
                            }
                        }
                    }


                    // Name and alpha are applied only when no finished state hid the sprite; its
                    // final visibility is set again further down.
                    if (statusSprite.enabled)
                    {
                        statusSprite.spriteName = spriteName;
                        statusSprite.alpha = YOUR_TURN_SPRITE_ALPHA;
                    }
                }
                else
                {
                    // Waiting for turn
                    statusLabel.SetLabel("WAIT_BUTTON");

                    long millis = (long) (System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalMilliseconds;
                    long diff = millis - info.matchVO.date_updated;
                    if (diff > nudgeWaitInSeconds*1000)
                    {
                    }

                    // A match won by someone else replaces the WAIT_BUTTON text with DEFEAT and
                    // offers Archive.
                    if (info.matchVO.state == "completed-victory")
                    {
                        statusLabel.SetLabel("DEFEAT");
                        SetArchiveButton();
                    }
                    else if (info.matchVO.state == "initiating")
                    {
                        if (info.matchVO.match_type == "pvp")
                        {
                            mapTexture.color = new Color(0.4f, 0.4f, 0.4f);
                        }
                    }

                    // Unlike the your-turn branch, the waiting sprite is set whether or not the
                    // sprite is currently enabled.
                    statusSprite.spriteName = WaitingSpriteName;
                    statusSprite.alpha = WAITING_SPRITE_ALPHA;
                }

                // Update Profile pic
                bool isPvp = info.matchVO.match_type == "pvp";
                // Overrides every earlier statusSprite.enabled assignment in the active branch:
                // the sprite shows for PvP and hides for NPC matches, finished ones included.
                statusSprite.enabled = isPvp;

                // With no opponent there is no picture to load, so the texture is cleared. An
                // inactive row skips the request, and OnEnable fetches the picture once the row is
                // enabled.
                if (isPvp && opponent == null)
                {
                    opponentTexture.mainTexture = null;
                }
                else if (isPvp && gameObject.activeSelf)
                {
                    friendService.UpdateProfilePicture(OnPicUpdated, opponent.photo_url, opponent.id, false);
                }
            }
        }

        /// <summary>
        /// Each Set*Button helper points the action button at the stored match, then sets its label
        /// key and action type, so matchCellInfo must already be assigned.
        /// </summary>
        private void SetSurrenderButton()
        {
            cellActionButton.InitWithMatchVO(matchCellInfo.matchVO);
            cellActionButton.actionLabel.SetLabel("SURRENDER");
            cellActionButton.actionType = MatchCellActionType.SURRENDER;
        }

        private void SetArchiveButton()
        {
            cellActionButton.InitWithMatchVO(matchCellInfo.matchVO);
            cellActionButton.actionLabel.SetLabel("ARCHIVE");
            cellActionButton.actionType = MatchCellActionType.ARCHIVE;
        }

        private void SetDeleteButton()
        {
            cellActionButton.InitWithMatchVO(matchCellInfo.matchVO);
            cellActionButton.actionLabel.SetLabel("DELETE");
            cellActionButton.actionType = MatchCellActionType.DELETE;
        }

        private void SetDeclineButton()
        {
            cellActionButton.InitWithMatchVO(matchCellInfo.matchVO);
            cellActionButton.actionLabel.SetLabel("DECLINE");
            cellActionButton.actionType = MatchCellActionType.DECLINE;
        }

        private void SetCancelButton()
        {
            cellActionButton.InitWithMatchVO(matchCellInfo.matchVO);
            cellActionButton.actionLabel.SetLabel("CANCEL");
            cellActionButton.actionType = MatchCellActionType.CANCEL;
        }

        /// <summary>
        /// Callback passed to UpdateProfilePicture from InitWithMatch and OnEnable.
        /// </summary>
        public void OnPicUpdated(Texture2D texture)
        {
            opponentTexture.mainTexture = texture;
        }
    }
}
