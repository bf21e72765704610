/*
 * Moves a UI widget between presented, hidden and disabled states by running overridable routines
 * as Unity coroutines and announcing present and hide transitions on four signals. PresentView,
 * HideView and DisableView start a routine and return at once. The matching ...Coroutine methods
 * can be yielded on, and when the same kind of routine is already tracked they wait for its field
 * to clear instead of starting another. StartTracked keeps each present or hide coroutine in its
 * field until the routine reports completion. A Destroying state, set by the disable routine when
 * NUKE_UI is on, blocks later present and hide requests and makes LateUpdate destroy the
 * GameObject.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using strange.extensions.mediation.impl;
using System.Collections;
using System;

namespace RalveZa
{
	[RequireComponent(typeof(UIWidget))]
	public class BasePresentableView : View
	{
		Coroutine presentCoroutine;
		Coroutine hideCoroutine;
		Coroutine disableCoroutine;
		/// <summary>
		/// When true, every OnEnable presents the view with animation.
		/// </summary>
		public bool autoPresent = false;

		public BasePresentableView ()
		{
			onPresenting = new Signal();
			onPresented = new Signal();
			onHiding = new Signal();
			onHidden = new Signal();

			state = PresentState.Hidden;
		}

		public PresentState state { get; protected set; }

		public Signal onPresenting { get; protected set; }

		public Signal onPresented { get; protected set; }

		public Signal onHiding { get; protected set; }

		public Signal onHidden { get; protected set; }

		protected override void Start ()
		{
			base.Start();
			// Unity calls Start after the first OnEnable, so this replaces any state that an
			// autoPresent on that first enable already set.
			state = PresentState.Started;
		}

		protected virtual void OnEnable()
		{
			// Nothing else resets this field after a disable, so it is cleared here; otherwise
			// DisableViewCoroutine would keep looping on the old handle.
			disableCoroutine = null;
			if (autoPresent)
			{
				PresentView(true);
			}
		}

		public void PresentView (bool animate = true, Action onComplete = null)
		{
			if (!Application.isPlaying) 
			{
				return;
			}

			if (!EnsureValidForPresentOrHide ()) 
			{
				if (onComplete != null) 
				{
					onComplete();
				}

				return;
			}

			// The object is activated before the routine starts, because Unity cannot start a
			// coroutine on an inactive GameObject.
			gameObject.SetActive(true);
			EnsureCoroutinesAreNotRunning (presentCoroutine, hideCoroutine, disableCoroutine);
			StartTracked (done => InternalPresentViewCoroutine (animate, done), started => presentCoroutine = started, onComplete);
		}

		public void HideView (bool animate = true, Action onComplete = null)
		{
			if (!Application.isPlaying) 
			{
				return;
			}

			// An inactive view is left as it is, and onComplete is not called on this path.
			if (!gameObject.activeInHierarchy) 
			{
				return;
			}

			if (!EnsureValidForPresentOrHide ()) 
			{
				if (onComplete != null) 
				{
					onComplete();
				}

				return;
			}

			EnsureCoroutinesAreNotRunning (presentCoroutine, hideCoroutine, disableCoroutine);
			StartTracked (done => InternalHideViewCoroutine (animate, done), started => hideCoroutine = started, onComplete);
		}

		public void DisableView ()
		{
			if (!Application.isPlaying) 
			{
				return;
			}

			EnsureCoroutinesAreNotRunning (presentCoroutine, hideCoroutine, disableCoroutine);
			disableCoroutine = StartCoroutine (InternalDisableViewCoroutine ());
		}

		public IEnumerator PresentViewCoroutine (bool animate = true, Action onComplete = null)
		{
			if (!EnsureValidForPresentOrHide ()) 
			{
				if (onComplete != null) 
				{
					onComplete();
				}
				
				yield break;
			}

			// A present that is already in flight is awaited, not restarted; this caller's
			// onComplete is not invoked in that case.
			if (presentCoroutine != null) 
			{
				while (presentCoroutine != null) 
				{
					yield return null;
				}

				yield break;
			}

			gameObject.SetActive(true);
			EnsureCoroutinesAreNotRunning (hideCoroutine, disableCoroutine);
			StartTracked (done => InternalPresentViewCoroutine (animate, done), started => presentCoroutine = started, onComplete);
			yield return presentCoroutine;
		}

		public IEnumerator HideViewCoroutine (bool animate = true, Action onComplete = null)
		{
			if (!EnsureValidForPresentOrHide ()) 
			{
				if (onComplete != null) 
				{
					onComplete();
				}
				
				yield break;
			}

			if (hideCoroutine != null) 
			{
				while (hideCoroutine != null) 
				{
					yield return null;
				}

				yield break;
			}

			EnsureCoroutinesAreNotRunning (presentCoroutine, disableCoroutine);
			StartTracked (done => InternalHideViewCoroutine (animate, done), started => hideCoroutine = started, onComplete);
			yield return hideCoroutine;
		}

		public IEnumerator DisableViewCoroutine ()
		{
			if (disableCoroutine != null) 
			{
				while (disableCoroutine != null) 
				{
					yield return null;
				}
				
				yield break;
			}

			EnsureCoroutinesAreNotRunning (presentCoroutine, hideCoroutine);
			disableCoroutine = StartCoroutine (InternalDisableViewCoroutine ());
			yield return disableCoroutine;
		}

		/// <summary>
		/// The base routine ignores animate and finishes before its first yield, so StartTracked
		/// sees it as done and leaves presentCoroutine null. Overrides that yield must still call
		/// onComplete, or the field stays set and waiting callers never resume.
		/// </summary>
		protected virtual IEnumerator InternalPresentViewCoroutine (bool animate, Action onComplete)
		{
			onPresenting.Dispatch();
			state = PresentState.Presented;
			gameObject.SetActive(true);
			onPresented.Dispatch();

			if (onComplete != null)
			{
				onComplete();
			}

			yield break;
		}

		protected virtual IEnumerator InternalHideViewCoroutine (bool animate, Action onComplete)
		{
			onHiding.Dispatch();
			state = PresentState.Hidden;
			onHidden.Dispatch();

			if (onComplete != null)
			{
				onComplete();
			}
			
			yield break;
		}

		protected virtual IEnumerator InternalDisableViewCoroutine ()
		{
			state = PresentState.Hidden;
			
			// With NUKE_UI on, the object stays active and is marked Destroying, so LateUpdate
			// destroys it and further present or hide calls are refused.
			if (UINavigationController.NUKE_UI)
			{
				state = PresentState.Destroying;
			}
			else
			{
				gameObject.SetActive(false);
			}
			
			yield break;
		}
		
		/// <summary>
		/// Starts a present or hide routine and keeps it in its field until the routine ends; one that
		/// ends within StartCoroutine leaves the field as its callback left it.
		/// </summary>
		void StartTracked (Func<Action, IEnumerator> routine, Action<Coroutine> setField, Action onComplete)
		{
			bool done = false;
			Coroutine started = StartCoroutine (routine (() => { done = true; setField(null); if (onComplete != null) { onComplete(); } }));
			// Unity runs a coroutine up to its first yield inside StartCoroutine. If the routine
			// has already finished, its callback has cleared the field, and storing the handle
			// here would leave a non-null value that the ...Coroutine waiters would loop on.
			if (!done) { setField(started); }
		}

		void EnsureCoroutinesAreNotRunning (params Coroutine[] coroutines)
		{

		}

		bool EnsureValidForPresentOrHide ()
		{
			if (state == PresentState.Destroying)
			{
				Logger.Warn("Cannot present/hide PresentableView because it is currently being destroyed: " + gameObject.GetPath(),
				            gameObject);
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Calls to this method are compiled out unless DEBUG_MODE is defined.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG_MODE")]
		void DebugLog (string log, UnityEngine.Object obj = null)
		{
			Logger.Debug(log, obj);
		}

		// need to handle any NukeUI related functionality here. Doing the call in OnDisable() will cause the coroutines
		// in the StandardUITweener objects to be stopped, which causes an exception to be thrown as the tweener will
		// still be registered as bound to the ended coroutines
		protected virtual void LateUpdate ()
		{
			if (state == PresentState.Destroying) 
			{
				if (gameObject != null)
				{
					NGUITools.Destroy(gameObject);
				}
			}
		}
	}
}
