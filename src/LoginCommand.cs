/*
 * Drives login across three auth state machines (turbo, platform and Facebook). It ends by
 * dispatching loginSuccessSignal or loginFailSignal, removing its listeners and releasing. Execute
 * registers for each machine's state transitions, starts the login chosen by the injected provider
 * and retains. From then on, progress arrives only through transition callbacks. These start
 * further logins, run stored one-shot actions, show native dialogs, or replay this device's login
 * history one record at a time. Shared fields carry the session-flow flag, the pending one-shot
 * actions and the history queue between these callbacks.
 */
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using System;
using System.Collections.Generic;
using RalveZa;

namespace RalveZa
{
	public class LoginCommand : Command
	{
		[Inject]
		public TurboAuthProvider provider { get; set; }

		[Inject]
		public IUserModel userModel { get; set; }

		[Inject]
		public IStateMachine<TurboAuthBlackboard> turboAuthStateMachine { get; set; }

		[Inject]
		public IStateMachine<PlatformAuthBlackboard> platformAuthStateMachine { get; set; }

		[Inject]
		public IStateMachine<FacebookAuthBlackboard> facebookAuthStateMachine { get; set; }

		[Inject]
		public LoginSuccessSignal loginSuccessSignal { get; set; }

		[Inject]
		public LoginFailSignal loginFailSignal { get; set; }

		[Inject]
		public LoginProcessSignal loginProcessSignal { get; set; }

		[Inject]
		public AssociateLoginCompleteSignal associateLoginCompleteSignal { get; set; }
		
		[Inject]
		public SendAppLoadAnalyticsSignal sendAppLoadAnalyticsSignal { get; set; }

		private const string USERS_DONT_MATCH_TITLE_KEY = "USERS_DONT_MATCH_TITLE";
		private const string USERS_DONT_MATCH_MESSAGE_KEY = "USERS_DONT_MATCH_MESSAGE";
		private const string USERS_DONT_MATCH_YES_KEY = "USERS_DONT_MATCH_YES";
		private const string USERS_DONT_MATCH_NO_KEY = "USERS_DONT_MATCH_NO";

		private const string ACCOUNT_EXISTS_TITLE_KEY = "ACCOUNT_EXISTS_TITLE";
		private const string ACCOUNT_EXISTS_MESSAGE_KEY = "ACCOUNT_EXISTS_MESSAGE";
		private const string ACCOUNT_EXISTS_YES_KEY = "ACCOUNT_EXISTS_YES";
		private const string ACCOUNT_EXISTS_NO_KEY = "ACCOUNT_EXISTS_NO";

		public const string ASSOCIATE_LOGIN_FAIL_TITLE_KEY = "ASSOCIATE_LOGIN_FAIL_TITLE";
		public const string ASSOCIATE_LOGIN_FAIL_MESSAGE_KEY = "ASSOCIATE_LOGIN_FAIL_MESSAGE";
		public const string ASSOCIATE_LOGIN_FAIL_OK_KEY = "ASSOCIATE_LOGIN_FAIL_OK";

		/// <summary>
		/// One-shot action run at the next platform login completion and then cleared. History
		/// replay sets it when a platform login is still in progress.
		/// </summary>
		private Action platformLoginCompleteAction;

		/// <summary>
		/// One-shot action run when the Facebook machine leaves its initializing state.
		/// FacebookLogin stores itself here to retry once initialization finishes.
		/// </summary>
		private Action facebookInitCompleteAction;

		/// <summary>
		/// One-shot action run at the next Facebook login completion, before the normal handling.
		/// History replay sets it to compare the Facebook user with the record.
		/// </summary>
		private Action facebookLoginCompleteAction;

		/// <summary>
		/// True only when Execute took the SESSION path with a stored token, or while such a flow
		/// continues. It makes the platform and Facebook completion handlers return early and
		/// changes how turbo failures are handled. An invalid session sets it back to false.
		/// </summary>
		private bool sessionedFlow;

		/// <summary>
		/// The history record being tried. The queue below holds this device's remaining past
		/// logins and is filled when a session has expired.
		/// </summary>
		private LoginRecordVO currentLoginRecord;
		private Queue<LoginRecordVO> loginRecords;

		public override void Execute()
		{
			Logger.Log("LoginCommand: " + provider.id, GameLoggerLevel.AUTHENTICATION);

			AddListeners();

			// SESSION path: with a stored token, a turbo session login and a platform login run
			// side by side. Without a token, only the platform login runs, and its completion
			// leads to a PLATFORM turbo login or to failure.
			if(provider.id == TurboAuthProvider.SESSION.id)
			{
				sessionedFlow = userModel.turboSessionTokenExists;

				if (sessionedFlow)
				{
					TurboLogin(TurboAuthProvider.SESSION, false);
					Retain();
				}

				// PlatformLogin starts a platform login only from the logged-out state and only if
				// none was attempted before; otherwise it does nothing.
				PlatformLogin();
				sendAppLoadAnalyticsSignal.Dispatch(AppLoadAnalyticsState.AUTH_INIT);
				Retain ();
			}
			else
			{
				sessionedFlow = false;

				if (provider.id == TurboAuthProvider.PLATFORM.id)
				{
					// For PLATFORM, platform credentials are used when the platform is already
					// logged in; otherwise the command falls back to a device login. Both may
					// create an account.
					if (platformAuthStateMachine.currentState is PlatformLoggedInState)
					{
						TurboLogin (TurboAuthProvider.PLATFORM, true);
						Retain ();
					} 
					else 
					{
						TurboLogin (TurboAuthProvider.DEVICE, true);
						Retain ();
					}
				}
				else if (provider.id == TurboAuthProvider.FACEBOOK.id)
				{
					FacebookLogin();
					Retain();
				}
				else if (provider.id == TurboAuthProvider.DEVICE.id)
				{
					TurboLogin(TurboAuthProvider.DEVICE, true);
					Retain();
				}
				else if (provider.id == TurboAuthProvider.DEV.id)
				{
					TurboLogin(TurboAuthProvider.DEV, true);
					Retain();
				}
			}

			// Every SESSION call retains, so only a provider id that matches none of SESSION,
			// PLATFORM, FACEBOOK, DEVICE or DEV reaches here unretained. Such a login fails at
			// once.
			if(!retain)
			{
				LoginFail();
			}
		}

		/// <summary>
		/// LoginSuccess and LoginFail both call RemoveListeners before Release, so these
		/// subscriptions last only as long as the command.
		/// </summary>
		private void AddListeners()
		{
			turboAuthStateMachine.stateTransitionCompleteSignal.AddListener(OnTurboAuthStateTransition);
			facebookAuthStateMachine.stateTransitionCompleteSignal.AddListener(OnFacebookAuthStateTransition);
			platformAuthStateMachine.stateTransitionCompleteSignal.AddListener(OnPlatformAuthStateTransition);
			associateLoginCompleteSignal.AddListener(OnAssociateLoginComplete);
		}

		private void RemoveListeners()
		{
			turboAuthStateMachine.stateTransitionCompleteSignal.RemoveListener(OnTurboAuthStateTransition);
			facebookAuthStateMachine.stateTransitionCompleteSignal.RemoveListener(OnFacebookAuthStateTransition);
			platformAuthStateMachine.stateTransitionCompleteSignal.RemoveListener(OnPlatformAuthStateTransition);
			associateLoginCompleteSignal.RemoveListener(OnAssociateLoginComplete);
		}

		private void TurboLogin(TurboAuthProvider provider, bool autocreateAccount)
		{
			// This is ignored while a turbo login is in progress. The provider and the autocreate
			// flag written below are read back in OnTurboLoginComplete to choose the outcome.
			if (turboAuthStateMachine.currentState is TurboLoggingInState)
			{
				return;
			}

			Logger.Log("Turbo Login: " + provider.id, GameLoggerLevel.AUTHENTICATION);

			this.turboAuthStateMachine.data.provider = provider;
			this.turboAuthStateMachine.data.autocreateAccount = autocreateAccount;
			this.turboAuthStateMachine.ChangeState<TurboLoggingInState>();
		}

		private void TurboAssociateLogin(TurboAuthProvider provider)
		{
			// Association only runs once turbo is logged in, and links the new provider to the
			// current account through the associateProvider flag.
			if (!(turboAuthStateMachine.currentState is TurboLoggedInState))
			{
				return;
			}

			Logger.Log("Turbo Associate Login: " + provider.id, GameLoggerLevel.AUTHENTICATION);

			this.turboAuthStateMachine.data.provider = provider;
			this.turboAuthStateMachine.data.associateProvider = true;
			this.turboAuthStateMachine.ChangeState<TurboLoggingInState>();
		}

		private void PlatformLogin()
		{
			if (!(platformAuthStateMachine.currentState is PlatformLoggedOutState) ||
				platformAuthStateMachine.data.loginAttempted)
			{
				return;
			}

			Logger.Log("Platform Login", GameLoggerLevel.AUTHENTICATION);

			this.platformAuthStateMachine.ChangeState<PlatformLoggingInState>();
		}

		private void FacebookLogin()
		{
			// While Facebook is still initializing, the login is deferred by storing this method
			// as the init action, so the transition out of initializing runs it again.
			if (facebookAuthStateMachine.currentState is FacebookInitializingState)
			{
				this.facebookInitCompleteAction = FacebookLogin;
				return;
			}

			if (!(facebookAuthStateMachine.currentState is FacebookLoggedOutState))
			{
				return;
			}

			Logger.Log("Facebook Login", GameLoggerLevel.AUTHENTICATION);

			this.facebookAuthStateMachine.ChangeState<FacebookLoggingInState>();
		}

		/// <summary>
		/// Replays the device's login history one queued record at a time. Facebook and platform
		/// records wait for that provider's login and compare user ids. Device records start a
		/// turbo login without autocreate. Unusable records move on to the next one, and an empty
		/// or null queue fails the login. For example, with a queue of [PLATFORM, DEVICE] and the
		/// platform logged out and idle, platformLoginSuccess runs now, finds no platform login and
		/// recurses. The recursion dequeues DEVICE and starts a device turbo login.
		/// </summary>
		private void AttemptLastSuccessfulLogin()
		{
			Logger.Log("Attempt Last Successful Login", GameLoggerLevel.AUTHENTICATION);

			if(this.loginRecords != null && loginRecords.Count > 0)
			{
				currentLoginRecord = loginRecords.Dequeue();
				TurboAuthProvider type = TurboAuthProvider.GetById(currentLoginRecord.type);

				if (type.id == TurboAuthProvider.FACEBOOK.id)
				{
					this.FacebookLogin();

					// Runs after the Facebook login completes. A matching user id logs in to that
					// account; a different user gets a choice dialog; a failed Facebook login
					// offers a retry.
					Action facebookLoginCompleteAction = delegate ()
					{
						if (this.facebookAuthStateMachine.currentState is FacebookLoggedInState)
						{
							if (FB.UserId == currentLoginRecord.id)
							{
								TurboLogin(TurboAuthProvider.FACEBOOK, false);
							}
							else
							{
								ShowFacebookUsersDontMatch();
							}
						}
						else
						{
							ShowErrorDialog(NativePopupType.FB_CONNECT, OnFacebookConnectErrorClose);
						}
					};

					this.facebookLoginCompleteAction = facebookLoginCompleteAction;
				}
				else if (type.id == TurboAuthProvider.PLATFORM.id)
				{
					Action platformLoginSuccess = delegate ()
					{
						if (this.platformAuthStateMachine.currentState is PlatformLoggedInState)
						{
							if (this.userModel.platformUserId == currentLoginRecord.id)
							{
								TurboLogin(TurboAuthProvider.PLATFORM, false);
							}
							else
							{
								ShowPlatformUsersDontMatch();
							}
						}
						else
						{
							this.AttemptLastSuccessfulLogin();
						}
					};

					// If a platform login is still running, the check waits for its completion;
					// otherwise it runs now against the current platform state.
					if (this.platformAuthStateMachine.currentState is PlatformLoggingInState)
					{
						this.platformLoginCompleteAction = platformLoginSuccess;
					}
					else
					{
						platformLoginSuccess();
					}
				}
				else if(type.id == TurboAuthProvider.DEVICE.id)
				{
					TurboLogin(TurboAuthProvider.DEVICE, false);
				}
				else
				{
					// Record types other than Facebook, platform and device are skipped.
					AttemptLastSuccessfulLogin();
				}
			}
			else
			{
				this.currentLoginRecord = null;
				LoginFail();
			}
		}

		private void OnTurboAuthStateTransition(StateTransitionData data)
		{
			string fromStateName = data.fromState != null ? data.fromState.id : "null";
			// fromState can be null on the first transition, hence the "null" label. Only
			// logged-in and logged-out target states end a turbo attempt.
			Logger.Log("Turbo State: To: " + data.toState.id + " From: " + fromStateName, GameLoggerLevel.AUTHENTICATION);
			
			if (data.toState is TurboLoggedInState)
			{
				OnTurboLoginComplete(true);
			}
			else if (data.toState is TurboLoggedOutState)
			{
				OnTurboLoginComplete(false);
			}
		}

		private void OnTurboLoginComplete(bool loggedIn)
		{
	        Logger.Log("Turbo Login Complete: Logged In: " + loggedIn, GameLoggerLevel.AUTHENTICATION);

			if (loggedIn)
			{
				// A non-session DEVICE login made without autocreate asks whether to continue as
				// the existing account; every other turbo success goes straight to LoginSuccess.
				if(!sessionedFlow && 
				   turboAuthStateMachine.data.provider == TurboAuthProvider.DEVICE &&
					!turboAuthStateMachine.data.autocreateAccount)
				{
					ShowAccountExists();
				}
				else
				{
					LoginSuccess();
				}
			}
			else
			{
				// Passed as the callback of the error popups below, so LoginFail runs after the
				// message.
				Action fail = delegate ()
				{
					LoginFail();
				};

				// A response saying the app needs an update fails the login at once, before any
				// provider-specific handling.
				if (turboAuthStateMachine.data.responseVO.IsAppRequiresUpdate())
				{
					LoginFail();
				}
				else if(turboAuthStateMachine.data.provider == TurboAuthProvider.SESSION)
				{
					LoginResponseVO responseVO = turboAuthStateMachine.data.responseVO;

					// An expired session drops the stored token and falls back to replaying the
					// login history for this device id.
					if (turboAuthStateMachine.data.responseVO.IsExpiredSession())
					{
						userModel.DeleteTurboSessionToken ();
						String deviceId = SkuInfoUtil.GetDeviceId ();
						// With no history for this device id the queue is null, so the attempt ends in LoginFail.
						loginRecords = turboAuthStateMachine.data.responseVO.device_login_history.ContainsKey (deviceId)
							? new Queue<LoginRecordVO> (turboAuthStateMachine.data.responseVO.device_login_history [deviceId])
							: null;
						AttemptLastSuccessfulLogin ();
					}
					else if (responseVO.IsInvalidSession ())
					{
						// An invalid session leaves the session flow and retries with platform
						// credentials if the platform is logged in, or fails if it is logged out.
						// In other platform states nothing happens here. Because sessionedFlow is
						// now false, a later platform completion takes its normal path.
						sessionedFlow = false;
						userModel.DeleteTurboSessionToken ();

						if (platformAuthStateMachine.currentState is PlatformLoggedInState) {
							TurboLogin (TurboAuthProvider.PLATFORM, false);
						} else if(platformAuthStateMachine.currentState is PlatformLoggedOutState) {
							LoginFail ();
						}
					}
					else
					{
						LoginFail ();
					}
				}
				else if (sessionedFlow)
				{
					// In the session flow, a failed login made without autocreate moves on to the
					// next history record; one made with autocreate shows an internal error and
					// then fails.
					if(!turboAuthStateMachine.data.autocreateAccount)
					{
						AttemptLastSuccessfulLogin();
					}
					else
					{
						ShowErrorMessage(NativePopupType.INTERNAL, fail);
					}
				}
				else if(this.turboAuthStateMachine.data.provider == TurboAuthProvider.PLATFORM)
				{
					// A PLATFORM login without autocreate fails silently; one with autocreate
					// shows an internal error first.
					if (!this.turboAuthStateMachine.data.autocreateAccount)
					{
						LoginFail();
					}
					else
					{
						ShowErrorMessage(NativePopupType.INTERNAL, fail);
					}
				}
				else if (this.turboAuthStateMachine.data.provider == TurboAuthProvider.FACEBOOK)
				{
					ShowErrorMessage(NativePopupType.INTERNAL, fail);
				}
				else if(this.turboAuthStateMachine.data.provider == TurboAuthProvider.DEVICE)
				{
					ShowErrorMessage(NativePopupType.INTERNAL, fail);
				}
			}
		}

		private void OnAssociateLoginComplete(bool success, LoginResponseVO response)
		{
			// A failed association only shows a native message; the command is neither failed nor
			// released here.
			if (!success)
			{
				NativeUtil.CreateNativeMessage(Localization.Get (ASSOCIATE_LOGIN_FAIL_TITLE_KEY),
					Localization.Get (ASSOCIATE_LOGIN_FAIL_MESSAGE_KEY), 
					Localization.Get (ASSOCIATE_LOGIN_FAIL_OK_KEY),
					null);
			}
		}

		private void OnPlatformAuthStateTransition(StateTransitionData data)
		{
			// Only logged-in and logged-out target states count as a completed platform login.
			Logger.Log("Platform State: To: " + data.toState.id + " From: " + data.fromState.id, GameLoggerLevel.AUTHENTICATION);

			if (data.toState is PlatformLoggedInState)
			{
				OnPlatformLoginComplete(true);
			}
			else if (data.toState is PlatformLoggedOutState)
			{
				OnPlatformLoginComplete(false);
			}
		}

		private void OnPlatformLoginComplete(bool loggedIn)
		{
			Logger.Log("Platform Login Complete: Logged In: " + loggedIn, GameLoggerLevel.AUTHENTICATION);

			// The pending action runs first and is then cleared. In the session flow the turbo
			// session result decides the outcome, so the handler stops there. Otherwise a platform
			// login leads to a PLATFORM turbo login without autocreate, and a logout fails the
			// login.
			if (this.platformLoginCompleteAction != null)
			{
				this.platformLoginCompleteAction();
			}

			this.platformLoginCompleteAction = null;
			
			if(this.sessionedFlow)
	        {
	            return;
	        }
	        else if (loggedIn)
			{
	            TurboLogin(TurboAuthProvider.PLATFORM, false);
			}
			else
			{
				LoginFail();
			}
		}

		private void OnFacebookAuthStateTransition(StateTransitionData data)
		{
			Logger.Log("Facebook State: To: " + data.toState.id + " From: " + data.fromState.id, GameLoggerLevel.AUTHENTICATION);

			// A transition out of initializing only runs the pending init action; it is not
			// treated as a login completion, even if it lands in a logged-in or logged-out state.
			if (data.fromState is FacebookInitializingState)
			{
				if (this.facebookInitCompleteAction != null)
				{
					this.facebookInitCompleteAction();
				}

				this.facebookInitCompleteAction = null;
			}
			else if (data.toState is FacebookLoggedInState)
			{
				OnFacebookLoginComplete(true);
			}
			else if (data.toState is FacebookLoggedOutState)
			{
				OnFacebookLoginComplete(false);
			}
		}

		private void OnFacebookLoginComplete(bool loggedIn)
		{
			Logger.Log("Facebook Login Complete: Logged In: " + loggedIn, GameLoggerLevel.AUTHENTICATION);

			// The pending history-replay check runs first. Outside the session flow, an already
			// logged-in user gets Facebook associated to the account, and anyone else gets a
			// Facebook turbo login that may create an account. A failed Facebook login offers a
			// retry dialog.
			if (this.facebookLoginCompleteAction != null)
			{
				this.facebookLoginCompleteAction();
			}

			this.facebookLoginCompleteAction = null;

	        if (this.sessionedFlow)
	        {
	            return;
	        }
	        else if (loggedIn)
			{
				if (this.userModel.loggedIn)
				{
					TurboAssociateLogin(TurboAuthProvider.FACEBOOK);
				}
				else
				{
					TurboLogin(TurboAuthProvider.FACEBOOK, true);
				}
			}
			else
			{
				ShowErrorDialog(NativePopupType.FB_CONNECT, OnFacebookConnectErrorClose);
			}
		}

		private void OnFacebookConnectErrorClose(NativeDialogResult result)
		{
			// OK signals that login is in progress again and retries Facebook; any other result
			// fails the login.
			bool retry = result == NativeDialogResult.OK;

			if (retry)
			{
				loginProcessSignal.Dispatch(true);
				FacebookLogin();
			}
			else
			{
				LoginFail();
			}
		}

		private void LoginSuccess()
		{
			Logger.Log("Login Success", GameLoggerLevel.AUTHENTICATION);
			
			LoginResponseVO responseVO = turboAuthStateMachine.data.responseVO;
			// A missing response is replaced with an empty one, so success listeners always
			// receive an object.
			if(responseVO == null)
			{  
				responseVO = new LoginResponseVO();
			}

			loginSuccessSignal.Dispatch(responseVO);

			RemoveListeners();
			
			sendAppLoadAnalyticsSignal.Dispatch(AppLoadAnalyticsState.AUTH_COMPLETE);
			// Release ends the retention taken in Execute.
			Release();
		}

		private void LoginFail()
		{
			Logger.Log("Login Fail", GameLoggerLevel.AUTHENTICATION);

			LoginResponseVO responseVO = turboAuthStateMachine.data.responseVO;
			// As in LoginSuccess, fail listeners always receive a response object, even an empty
			// one.
			if(responseVO == null)
			{
				responseVO = new LoginResponseVO();
			}

			loginFailSignal.Dispatch(responseVO);

			RemoveListeners();

			Release();
		}

		private void ShowFacebookUsersDontMatch()
		{
			Logger.Log("Facebook Users Don't Match", GameLoggerLevel.AUTHENTICATION);

			NativeUtil.CreateNativeDialog(
				Localization.Get (USERS_DONT_MATCH_TITLE_KEY),
				Localization.Get (USERS_DONT_MATCH_MESSAGE_KEY),
				Localization.Get (USERS_DONT_MATCH_YES_KEY),
				Localization.Get (USERS_DONT_MATCH_NO_KEY),
				OnFacebookUsersDontMatchClose);
		}

		private void OnFacebookUsersDontMatchClose(NativeDialogResult result)
		{
			// Keeping the Facebook account logs in with it and allows account creation; declining
			// shows the collision message and then fails.
			bool keepFacebook = result == NativeDialogResult.OK;

			if (keepFacebook)
			{
				TurboLogin(TurboAuthProvider.FACEBOOK, true);
			}
			else
			{
				ShowErrorMessage(NativePopupType.FB_COLLISION, LoginFail);
			}
		}

		private void ShowPlatformUsersDontMatch()
		{
			Logger.Log("Platform Users Don't Match", GameLoggerLevel.AUTHENTICATION);

			NativeUtil.CreateNativeDialog(
				Localization.Get (USERS_DONT_MATCH_TITLE_KEY),
				Localization.Get (USERS_DONT_MATCH_MESSAGE_KEY),
				Localization.Get (USERS_DONT_MATCH_YES_KEY),
				Localization.Get (USERS_DONT_MATCH_NO_KEY),
				OnPlatformUsersDontMatchClose);
		}

		private void OnPlatformUsersDontMatchClose(NativeDialogResult result)
		{
			bool keepPlatform = result == NativeDialogResult.OK;

			if (keepPlatform)
			{
				TurboLogin(TurboAuthProvider.PLATFORM, true);
			}
			else
			{
				// Declining the platform account shows the collision message and then fails the
				// login.
				ShowErrorMessage(NativePopupType.PLATFORM_COLLISION, LoginFail);
			}
		}

		private void ShowAccountExists()
		{
			Logger.Log("Account Exists", GameLoggerLevel.AUTHENTICATION);

			// Yes keeps the existing account and reports success; any other answer starts a device
			// login that may create an account.
			AndroidDialog dialog = AndroidDialog.Create (Localization.Get (ACCOUNT_EXISTS_TITLE_KEY),
					Localization.Get (ACCOUNT_EXISTS_MESSAGE_KEY), 
					Localization.Get (ACCOUNT_EXISTS_YES_KEY), 
					Localization.Get (ACCOUNT_EXISTS_NO_KEY));
			
			dialog.OnComplete += onAndroidAccountExistsClose;
		}

		private void onIOSAccountExistsClose(IOSDialogResult result)
		{
			bool continueAsExistingAccount = result == IOSDialogResult.YES;
			onAccountExistsClose(continueAsExistingAccount);
		}

		private void onAndroidAccountExistsClose(AndroidDialogResult result)
		{
			bool continueAsExistingAccount = result == AndroidDialogResult.YES;
			onAccountExistsClose(continueAsExistingAccount);
		}

		private void onAccountExistsClose(bool continueClicked)
		{
			if (continueClicked)
			{
				LoginSuccess();
			}
			else
			{
				TurboLogin(TurboAuthProvider.DEVICE, true);
			}
		}

		/// <summary>
		/// A single-button message whose optional callback takes no result; ShowErrorDialog below
		/// has OK and cancel buttons and passes the chosen result to its callback.
		/// </summary>
		private void ShowErrorMessage(NativePopupType error, Action callback = null)
		{
			Logger.Log(error.message, GameLoggerLevel.AUTHENTICATION);

			NativeUtil.CreateNativeMessage(error.title, error.message, error.ok, callback);
		}

		private void ShowErrorDialog(NativePopupType error, Action<NativeDialogResult> callback)
		{
			Logger.Log(error.message, GameLoggerLevel.AUTHENTICATION);
			
			NativeUtil.CreateNativeDialog(
				error.title,
				error.message,
				error.ok,
				error.cancel,
				callback
			);
		}
	}
}
