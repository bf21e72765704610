/*
 * Waits, as a coroutine, until the match HUD's presentable view reports Presented. It returns at
 * once when the HUD metadata or presentable is absent or already presented. Otherwise it listens
 * for presentable state changes, polls a flag each frame, and removes the listener once a
 * Presented change for a MatchHudPresentableView arrives.
 */
using System.Collections;
using strange.extensions.command.impl;

namespace RalveZa {
	public class WaitForMatchPresentableViewCommand : MonoBehaviourCommand {
		protected override IEnumerator ExecuteCoroutine() {
			UIViewControllerMetaData matchMeta = UINavigationController.ViewByViewId(ViewId.MATCHHUD);
			if(matchMeta == null) {
				yield break;
			}
			
			MatchHudPresentableView matchPresentableView = matchMeta.presentable as MatchHudPresentableView;
			if(matchPresentableView == null) {
				yield break;
			}

			if(matchPresentableView.state == PresentState.Presented) {
				yield break;
			}

			_waitingForPresentableViewSignal = true;
			presentableStateChangeSignal.AddListener(OnPresentableViewChanged);
			while(_waitingForPresentableViewSignal) {
				yield return null;
			}
			presentableStateChangeSignal.RemoveListener(OnPresentableViewChanged);

			Release();
		}

		/// <summary>
		/// Any MatchHudPresentableView reaching Presented ends the wait; other views and states are
		/// ignored.
		/// </summary>
		private void OnPresentableViewChanged(PresentState presentState, BasePresentableView presentableView) {
			if(presentState == PresentState.Presented && presentableView is MatchHudPresentableView) {
				_waitingForPresentableViewSignal = false;
			}
		}

		[Inject]
		public UINavigationPresentableStateChangeSignal presentableStateChangeSignal { get; set; }

		private bool _waitingForPresentableViewSignal = false;
	}
}
