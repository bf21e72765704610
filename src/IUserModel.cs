using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;
using RalveZa;

namespace RalveZa
{
    /// <summary>
    /// State of the signed-in user: identity, progress, balances and login tokens.
    /// </summary>
    public interface IUserModel
    {
        bool loggedIn { get; set; }
        string id { get; set; }
        string username { get; set; }
        ItemVO turboUserNameItem { get; set; }
        string photo_url { get; set; }
        /// <summary>
        /// xp, level and both balances are long values.
        /// </summary>
        long xp { get; set; }
        long level { get; set; }
        long softBalance { get; set; }
        long hardBalance { get; set; }

        /// <summary>
        /// End time of the currency boost, as a long timestamp.
        /// </summary>
        long currencyAcceleratorEndTime { get; set; }

        MatchVO currentCampaignMatch { get; set; }

        string deviceToken { get; set; }

        string facebookAccessToken { get; set; }
        /// <summary>
        /// The Exists flags let callers check for a token without reading it.
        /// </summary>
        bool facebookAccessTokenExists { get; }

        /// <summary>
        /// Removes the stored token, for example on logout.
        /// </summary>
        void DeleteFacebookAccessToken();

        string turboSessionToken { get; set; }
        bool turboSessionTokenExists { get; }

        void DeleteTurboSessionToken();

        string platformUserId { get; }

        /// <summary>
        /// Marks the mission with the given mission ID as completed for the user.
        /// </summary>
        /// <param name="missionId">Mission to mark as complete</param>
        void AddCompletedMission(string missionId);
        
        /// <summary>
        /// Indicates if the user has already completed the mission with the given mission ID.
        /// </summary>
        /// <param name="missionId">Mission to test</param>
        /// <returns>True if the mission was completed by the user at least once</returns>
        bool HasCompletedMission(string missionId);
        
        /// <summary>
        /// Marks the objective with the given objective ID as completed for the user.
        /// </summary>
        /// <param name="objectiveId">Objective to mark as complete</param>
        void AddCompletedObjective(string objectiveId);
        
        /// <summary>
        /// Indicates if the user has already completed the objective with the given objective ID.
        /// </summary>
        /// <param name="objectiveId">Objective to test</param>
        /// <returns>True if the solo objective was completed by the user at least once</returns>
        bool HasCompletedObjective(string objectiveId);
    }
}
