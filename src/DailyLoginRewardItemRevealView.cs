/*
 * One reward slot of the login reward screen. Init resets it to a clickable closed question mark
 * in the Idle animation. SetAsChosen plays the open animation and the particle burst. RevealItem
 * swaps to the reward content and stops further taps.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class DailyLoginRewardItemRevealView : View 
	{

		public InputDetectable inputDetectable;
		public GameObject questionmarkParent;
		public GameObject revealedItemParent;
		public Animator animator;
		public ParticleSystem particleburst;


		public void Init(){
			questionmarkParent.SetActive (true);
			revealedItemParent.SetActive (false);
			inputDetectable.GetComponent<BoxCollider> ().enabled = true;

			transform.localScale = Vector3.one;
			revealedItemParent.GetComponent<UIWidget> ().alpha = 1;
			questionmarkParent.transform.localPosition = Vector3.zero;
			revealedItemParent.transform.localPosition = Vector3.zero;

			particleburst.gameObject.SetActive (false);

			animator.CrossFade ("Idle", 0f);
		}


		public void SetAsChosen(){
			revealedItemParent.GetComponent<UIWidget> ().alpha = 1;

			animator.CrossFade ("Open", 0.2f);
			particleburst.gameObject.SetActive (true);
			particleburst.Play ();
		}

		/// <summary>
		/// Unchosen rewards show at half alpha, and Init and SetAsChosen set alpha back to 1. The
		/// revealed content starts at zero scale and scaleTo grows it toward one with an argument
		/// of 0.2.
		/// </summary>
		public void RevealItem(bool isChosen = false){
			questionmarkParent.SetActive (false);
			revealedItemParent.SetActive (true);

			inputDetectable.GetComponent<BoxCollider> ().enabled = false;

			if (!isChosen) {
				revealedItemParent.GetComponent<UIWidget> ().alpha = 0.5f;
			}

			revealedItemParent.transform.localScale = Vector3.zero;
			revealedItemParent.transform.scaleTo (0.2f, Vector3.one);
		}

	}

}
