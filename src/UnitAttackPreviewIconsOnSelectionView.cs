/*
 * Shows kill-shot or effective-shot preview icons above a unit and turns them toward the match
 * camera while they are visible. OnEnable puts both animators at the end of their hidden state and
 * deactivates them. Show and Hide drive the is_visible flag and object activation, and Update
 * rotates the icons only while isVisible is set.
 */
using System.Linq;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{
	public class UnitAttackPreviewIconsOnSelectionView : View
	{
		public Animator killShotAnimator;
		public Animator effectiveShotAnimator;
		
		[Inject]
		public IMatchCameraService matchCameraService { get; set; }

		private bool isVisible;
		
		private void OnEnable()
		{
			// Plays the hidden state at normalized time 1, which jumps straight to its end.
			killShotAnimator.Play("hidden", 0, 1);
			effectiveShotAnimator.Play("hidden", 0, 1);
			
			killShotAnimator.gameObject.SetActive(false);
			effectiveShotAnimator.gameObject.SetActive(false);
		}

		public void ShowPreviewIcons(bool isKillShot, bool isEffectiveShot)
		{
			//When the preview animation is activated we use the enter event of the animation. Since the animation is disabled, that event is not called.
			if (!gameObject.activeInHierarchy)
			{
				return;
			}

			if (isKillShot)
			{
				// Kill shot takes priority: its icon is shown and the effective-shot icon is told
				// to hide.
				killShotAnimator.gameObject.SetActive(true);
				killShotAnimator.SetBool("is_visible", true);
				effectiveShotAnimator.SetBool("is_visible", false);
			}
			else
			{
				killShotAnimator.SetBool("is_visible", false);
				
				if (isEffectiveShot)
					effectiveShotAnimator.gameObject.SetActive(true);

				effectiveShotAnimator.SetBool("is_visible", isEffectiveShot);
			}

			// Update aims the icons only while at least one of them was requested.
			isVisible = isKillShot || isEffectiveShot;
		}

		public void HidePreviewIcons()
		{
			if (!gameObject.activeInHierarchy)
			{
				return;
			}

			killShotAnimator.SetBool("is_visible", false);
			effectiveShotAnimator.SetBool("is_visible", false);
			
			killShotAnimator.gameObject.SetActive(false);
			effectiveShotAnimator.gameObject.SetActive(false);

			isVisible = false;
		}

		void Update()
		{
			if (isVisible)
			{
				var targetPos = matchCameraService.matchCamera.transform.position;
				// The target keeps this object's x, so the icons turn only about the x axis.
				targetPos.x = transform.position.x;
				// Caps the target z at 4 below this object's z. With this object at z 10 and the
				// camera at z 12, the target z is 6.
				targetPos.z = Mathf.Min(transform.position.z - 4, targetPos.z);

				transform.LookAt(targetPos);
			}
		}
	}
}
