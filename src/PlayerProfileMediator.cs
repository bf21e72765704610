/*
 * Fills a PlayerProfileView for one player in the current match. OnRegister caches the funds view
 * from the view, and Init uses it, so registration must come first. Init looks up the player's
 * data by id, requests the profile picture, sets the name, HUD color, level and funds, and
 * subscribes to clicks on a child InputDetectable. The funds calls are passed on to
 * PlayerFundsView.
 */
namespace RalveZa
{
    using strange.extensions.mediation.impl;
	using strange.extensions.injector;
	using UnityEngine;
	using System.Collections;

	public class PlayerProfileMediator : Mediator
    {

        [Inject]
        public PlayerProfileView view { get; set; }
        [Inject]
        public ICurrentMatchService currentMatchService { get; set; }
        [Inject]
        public IFriendsService friendsService { get; set; }
        [Inject]
        public IPlayerColorService playerColorService { get; set; }


        private PlayerStateModel playerState;
        private PlayerVO playerVO;
        public PlayerFundsView fundsView { get; private set; }

        public InputDetectable inputDetectable;

        public override void OnRegister()
        {
            base.OnRegister();
            // Cached here because Init, TallyCredits and SetFunds all go through this reference.
            this.fundsView = this.view.playerFunds;

        }

        public override void OnRemove()
        {
            base.OnRemove();
            // Removes the listener that Init adds; the field stays null if Init found no
            // InputDetectable.
            if(inputDetectable != null)
            {
                inputDetectable.inputClickSignal.RemoveListener(OnPlayerProfileClicked);
            }
        }

        public void Init(MatchStateModel matchStateModel, PlayerStateModel playerStateModel, int level)
        {
            // The player's data comes from the current match, found by the id in the state model;
            // the state model also supplies the funds.
            playerVO = currentMatchService.currentMatch.players.GetPlayer(playerStateModel.id).vo;
            playerState = playerStateModel;
            
            // Runs asynchronously through the friends service; when the picture arrives it only
            // replaces the texture, so the order relative to view.Init does not matter.
            RequestPicture();

            view.Init(playerVO.name, playerColorService.GetPlayerHUDColor(playerState.id), level);
            fundsView.Init(playerStateModel.funds);
            view.HideBottomSection();

            // Subscribes to the first InputDetectable found on this object or its children, if
            // there is one.
            this.inputDetectable = GetComponentInChildren<InputDetectable>();
            if(this.inputDetectable != null)
            {
                this.inputDetectable.inputClickSignal.AddListener(OnPlayerProfileClicked);
            }
        }

        public IEnumerator TallyCredits(int newAmount)
        {

            // Started on this mediator's object so that the funds view's coroutine runs there.
            yield return StartCoroutine(this.fundsView.TallyCredits(newAmount));

        }

        public IEnumerator TallyCredits(int initialAmount, int newAmount)
        {

            yield return StartCoroutine(this.fundsView.TallyCredits(initialAmount, newAmount));

        }

        private void OnPlayerProfileClicked(InputDetectable input)
        {

        }

        public void SetFunds(int funds)
        {
            fundsView.SetFunds(funds);
        }

        void RequestPicture()
        {
            // Without a photo URL no request is made, and the picture stays as set in the scene.
            if (playerVO.photo_url != null)
            {
                friendsService.UpdateProfilePicture(new ProfilePicRetrievedHandler(OnProfilePictureUpdated), playerVO.photo_url, playerVO.id);
            }
        }

        void OnProfilePictureUpdated(Texture2D texture)
        {
            // A null texture is ignored and the current picture is kept.
            if (texture != null)
            {
                view.UpdateProfilePicture(texture);
            }
        }
        
    }
}
