/*
 * Runs the name-entry screen. One frame after enabling, it hooks the input field, hides the shop
 * plus button, disables Done and announces that the view is shown. Editing the text clears the
 * status and disables Done. Submitting a non-blank name sends it to the server as an update of the
 * user's name item, and only a success response turns Done back on. Pressing Done turns it off,
 * re-enables the shop plus button and dispatches the entered name.
 */
using System.Collections;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;
using System;

namespace RalveZa
{
	public class CreateUserNameMediator : ListenerMediator
	{
		public CreateUserNameMediator() : base() {}
			
		[Inject]
		public CreateUserNameView view { get; set; }
		
		[Inject]
		public CreateUserNameNameEnteredSignal createUserNameNameEnteredSignal { get; set; }
		
		[Inject]
		public IUserModel userModel { get; set; }
		
		[Inject]
		public IMessageService messageService { get; set; }
		
		[Inject]
		public INetworkService networkService { get; set; }
		
		[Inject]
		public ShopPlusButtonEnabledSignal shopPlusButtonEnabledSignal { get; set; }

		[Inject]
		public UserNameViewPresetnedSignal presentedSignal { get; set; }

		[Inject]
		public GarageToggleSceneVisibilitySignal toggleGarageSceneVisibilitySignal { get; set; }
			
		protected override void OnEnable ()
		{
			base.OnEnable();
			StartCoroutine(Init());
		}

		/// <summary>
		/// Setup runs one frame after enabling. onSubmit gets OnValidateName added to its
		/// delegates, while EventDelegate.Set replaces onChange's list with OnNameChanged alone.
		/// </summary>
		private IEnumerator Init()
		{
			yield return null;
			shopPlusButtonEnabledSignal.Dispatch(false);
			view.nameInput.onValidate = Validate;
			view.nameInput.isSelected = true;
			EventDelegate.Add(view.nameInput.onSubmit, OnValidateName);
			EventDelegate.Set(view.nameInput.onChange, OnNameChanged);
			view.SetDoneButtonActive(false);
			presentedSignal.Dispatch();
		}

		protected override void RegisterListeners ()
		{
			RegisterListener<InputDetectable>(view.doneInputDetectable.inputClickSignal, OnDone);
		}

		private void OnNameChanged ()
		{
			view.ClearStatusMessage();
			view.SetDoneButtonActive(false);
		}

		private void OnValidateName()
		{
			// Blank or whitespace-only input sends no request and leaves the status as it is. The
			// name sent is trimmed, so "  abc " goes out as "abc".
			if(string.IsNullOrEmpty(view.nameInput.value.Trim())) {
				return;
			}

			Logger.Debug ("Validating name: " + view.nameInput.value);
			view.SetStatusMessage("Checking name...");

			UpdateItemRequestVO request = new UpdateItemRequestVO(userModel.turboUserNameItem.item_id, view.nameInput.value.Trim(), null, null);

			request.onSuccess = delegate(ItemResponseVO response) {
				OnNameOK();
			};

			request.onFailure = delegate(ItemResponseVO response)
			{
				view.SetStatusMessage("This name is not valid.");
			};

			networkService.ExecuteRequest<ItemResponseVO>(request);
		}

		private void OnNameOK()
		{
			view.statusLabel.gameObject.SetActive (false);
			view.SetDoneButtonActive(true);
		}

		private void OnDone(InputDetectable input)
		{
			view.SetDoneButtonActive(false);
			shopPlusButtonEnabledSignal.Dispatch(true);
			// Dispatches the field's text as it stands, without the trim used during the check.
			createUserNameNameEnteredSignal.Dispatch(view.nameInput.value);
		}

		/// <summary>
		/// Input filter that accepts every character unchanged.
		/// </summary>
		char Validate(string text, int pos, char ch)
		{
			return ch;
		}
	}
}
