/*
 * Creates an empty object with a PlayerView for each player under the players container, then
 * links it to the on-screen profile panel. Player index 0 uses the object tagged
 * "PlayerProfile_Left" and any other index uses "PlayerProfile_Right". The profile mediator is
 * initialised with the match state, that player's state and the player's level, and the player's
 * mediator receives both the model and the profile mediator. request.createdGameObject is set only
 * at the end, so if the tagged object is missing the request gets none, although the new object
 * stays registered.
 */
namespace RalveZa
{
    using System.Collections;
    using UnityEngine;

    public class PlayerGameObjectService : GameObjectService<PlayerStateModel>
    {
        [Inject] public ICurrentMatchService currentMatchService { get; set; }
        [Inject] public IPlayerProfileService playerProfileService {get;set;}
        [Inject] public IUserModel userModel { get; set; }

        [SerializeField]
        private Transform m_playersContainer;

        public override IEnumerator CreateNewGameObject(CreateGameObjectRequest<PlayerStateModel> request)
        {
            // The object is registered at once under a temporary name and renamed to the model's
            // id below.
            var newGo = this.AddGameObject(request.modelInstance, new GameObject("New" + request.modelInstance));
            newGo.AddComponent<PlayerView>();
            
            newGo.name = request.modelInstance.id;
            newGo.transform.parent = m_playersContainer;
            newGo.transform.localPosition = Vector3.zero;
            if (newGo.renderer != null)
            {
                newGo.renderer.enabled = request.initialVisibility;
            }

            // One frame passes before PlayerMediator is looked up on the new object.
            yield return null;

            MatchModel currentMatch = this.currentMatchService.currentMatch;
            int playerIndex = currentMatch.players.GetPlayerIndex(request.modelInstance.id);

            string profileTag = playerIndex == 0 ? "PlayerProfile_Left" : "PlayerProfile_Right";
            GameObject playerGo = GameObject.FindWithTag(profileTag);
            if (playerGo == null)
            {
                Logger.Error("Could not find player GO");
                yield break;
            }

            PlayerProfileView profileView = playerGo.GetComponent<PlayerProfileView>();
            PlayerProfileMediator profileMediator = profileView.GetComponent<PlayerProfileMediator>();

            // The level comes from the match's player entry with the id of the state at the same
            // index.
            int level = this.currentMatchService.currentMatch.players
                .GetPlayer(currentMatch.state.playerStates[playerIndex].id).level;
            profileMediator.Init(currentMatch.state, currentMatch.state.playerStates[playerIndex], level);


            // Get wrapping mediator
            PlayerMediator playerMediator = newGo.GetComponent<PlayerMediator>();
            playerMediator.Init(request.modelInstance, profileMediator);
            request.createdGameObject = newGo;
        }
    }
}
