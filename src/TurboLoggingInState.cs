/*
 * Sends a Turbo login request built from the blackboard. It takes the provider id, an access token
 * chosen by provider, an optional name and one command string picked from the autocreate and
 * associate flags. Normal logins also carry item tag ids and session data made from SKU info plus
 * the locale. On a normal login, success moves to the logged-in state and failure to the
 * logged-out state. On an association, success and failure only dispatch
 * associateLoginCompleteSignal with the outcome and the response.
 */
using System;
using System.Collections.Generic;
using Facebook.MiniJSON;
using UnityEngine;
using strange.extensions.signal.impl;

namespace RalveZa
{
	public class TurboLoggingInState : State<TurboAuthBlackboard>
	{
		[Inject]
		public IUserModel userModel { get; set; }
		
		[Inject]
		public INetworkService networkService { get; set; }

		[Inject]
		public AssociateLoginCompleteSignal associateLoginCompleteSignal { get; set; }

		public override void OnEnter(StateTransitionData transitionData)
		{
			base.OnEnter(transitionData);
			Login();
		}
		
		private void Login()
		{
			Dictionary<string, string> skuInfo = SkuInfoUtil.GetSkuInfoBlob();
			// Dictionary.Add throws if the SKU info already has a "locale" key.
			skuInfo.Add("locale", GetLocalePlugin.GetLocaleIdentifier(true));

			// For example, with autocreate true and associate false the command is
			// "allow-account-autocreate". When associateProvider is true it overrides either value
			// with "associate-provider".
			string enforceExplicitAccountCreation = data.autocreateAccount ? "allow-account-autocreate" : "disallow-account-autocreate";
			if (data.associateProvider)
			{
				enforceExplicitAccountCreation = "associate-provider";
			}

			string authProviderId = data.provider.id;
			string authProviderAccessToken = GetProviderAccessToken(data.provider);
			string authProviderName = GetProviderName(data.provider);
			LoginRequestVO loginRequestVO = new LoginRequestVO(authProviderId, authProviderAccessToken);

			if (authProviderName != null)
			{
				loginRequestVO.name = authProviderName;
			}

			// Association requests leave out the item tag ids and the session data.
			if(!data.associateProvider)
			{
				loginRequestVO.return_items_tag_ids = InventoryCategory.GetAllTagsExceptCurrency();
				loginRequestVO.session_data = skuInfo;
			}
			
			loginRequestVO.cmds = new List<string> { enforceExplicitAccountCreation };
			// A session token is required only when associating a provider.
			loginRequestVO.SetRequiresSessionToken(data.associateProvider);

			loginRequestVO.onSuccess = 
				delegate(LoginResponseVO responseVO) 
				{
					// The response is stored on both paths, because TurboLoggedInState reads it
					// from the blackboard.
					data.responseVO = responseVO;
					if (!data.associateProvider)
					{
						stateMachine.ChangeState<TurboLoggedInState>();
					}
					else
					{
						associateLoginCompleteSignal.Dispatch(true, responseVO);
					}
				};

			loginRequestVO.onFailure = 
				delegate(LoginResponseVO responseVO) 
				{
					data.responseVO = responseVO;
					if (!data.associateProvider)
					{
						// This makes TurboLoggedOutState delete the stored session token once.
						data.deleteSessionToken = true;
						stateMachine.ChangeState<TurboLoggedOutState>();
					}
					else
					{
						associateLoginCompleteSignal.Dispatch(false, responseVO);
					}
				};
					
			networkService.ExecuteRequest<LoginResponseVO>(loginRequestVO);
		}

		/// <summary>
		/// Matches the provider by id. SESSION gives the stored Turbo token, FACEBOOK the Facebook
		/// token, PLATFORM the platform user id, DEVICE the device id and DEV the operating-system
		/// user name. Any other provider gives null.
		/// </summary>
		private string GetProviderAccessToken(TurboAuthProvider provider)
		{
			string accessToken = null;
			if (provider.id == TurboAuthProvider.SESSION.id)
			{
				accessToken = userModel.turboSessionToken;
			}
			else if (provider.id == TurboAuthProvider.FACEBOOK.id)
			{
				accessToken = userModel.facebookAccessToken;
			}
			else if (provider.id == TurboAuthProvider.PLATFORM.id)
			{
				accessToken = userModel.platformUserId;
			}
			else if (provider.id == TurboAuthProvider.DEVICE.id)
			{
				accessToken = SkuInfoUtil.GetDeviceId();
			}
			else if (provider.id == TurboAuthProvider.DEV.id)
			{
				accessToken = System.Environment.UserName; 
			}

			return accessToken;
		}


		/// <summary>
		/// Only the DEV provider gets a name, the operating-system user name. For every other
		/// provider it returns null, so the request's name is left unset.
		/// </summary>
		private string GetProviderName(TurboAuthProvider provider)
		{
			string providerName = null;
			if (provider.id == TurboAuthProvider.DEV.id)
			{
				providerName = System.Environment.UserName;
			}

			return providerName;
		}
	}
}
