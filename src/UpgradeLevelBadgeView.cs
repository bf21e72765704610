/*
 * Shows an upgrade level as a label plus up to four stacked background sprites, and runs in edit
 * mode as well. UpdateValues stores the level, sets the label and reveals one more stack sprite
 * per level up to four. It also pushes the main background down by stacksDistance for each of
 * those levels. Upgrade preview mode sets animator parameters and labels the next level as the
 * target. ExitUpgradeMode shows one level higher only when the upgrade is confirmed.
 */
using UnityEngine;

namespace RalveZa
{
	[RequireComponent( typeof( AnimatedPresentableView ) )]
	[RequireComponent( typeof(Animator) )]
	[ExecuteInEditMode]
	[RequireComponent(typeof(UIWidget))]
	public class UpgradeLevelBadgeView : MonoBehaviour
	{
		public UISprite bgSprite;
		public UISprite bgLvl2Sprite;
		public UISprite bgLvl3Sprite;
		public UISprite bgLvl4Sprite;
		public UISprite bgLvl5Sprite;

		public LocalizedLabel levelLabel;
		public LocalizedLabel targetLevelLabel;

		public bool showStacks = true;
		public int stacksDistance = 6;
		public int bgSpriteOffset = 30;


		[Range(0,5)]
		public int previewLevel = 4;

		public bool isCorpLevel; // corp DRAVAVIK level starts at 1

		private AnimatedPresentableView _presentableView;
		public AnimatedPresentableView presentableView {
			get {
				if (_presentableView == null) {
					_presentableView = GetComponent<AnimatedPresentableView>();
				}
				return _presentableView;
			}
		}				

		private UIWidget _widget;
		public UIWidget widget {
			get {
				if (_widget == null) {
					_widget = GetComponent<UIWidget>();
				}
				return _widget;
			}
		}				

		private Animator _animator;
		public Animator animator {
			get {
				if (_animator == null) {
					_animator = GetComponent<Animator>();
				}
				return _animator;
			}
		}
			

		public int currentLevel { get; private set; }

		public void UpdateValues(int currentLevel) {
			this.currentLevel = currentLevel;

			levelLabel.SetLabel( GetLevelLabel( this.currentLevel ));

			if (showStacks) {
				// Stack sprites appear cumulatively: level 1 shows only the level 2 sprite, and
				// level 4 or higher shows all four.
				bgLvl2Sprite.gameObject.SetActive( currentLevel > 0 ); 

				bgLvl3Sprite.gameObject.SetActive( currentLevel > 1 ); 
				bgLvl3Sprite.bottomAnchor.absolute = -stacksDistance;
				bgLvl3Sprite.UpdateAnchors();

				bgLvl4Sprite.gameObject.SetActive( currentLevel > 2 ); 
				bgLvl4Sprite.bottomAnchor.absolute = -stacksDistance;
				bgLvl4Sprite.UpdateAnchors();

				bgLvl5Sprite.gameObject.SetActive( currentLevel > 3 ); 
				bgLvl5Sprite.bottomAnchor.absolute = -stacksDistance;
				bgLvl5Sprite.UpdateAnchors();

				// With the defaults (offset 30, distance 6), level 3 gives -30 - 18 = -48, and
				// level 5 is capped at 4, giving -54.
				bgSprite.bottomAnchor.absolute = -bgSpriteOffset - Mathf.Min( currentLevel, 4 ) * stacksDistance;
			} else {
				bgLvl2Sprite.gameObject.SetActive( false ); 
				bgLvl3Sprite.gameObject.SetActive( false );
				bgLvl4Sprite.gameObject.SetActive( false ); 
				bgLvl5Sprite.gameObject.SetActive( false );				
				bgSprite.bottomAnchor.absolute = -bgSpriteOffset;
			}
			bgSprite.UpdateAnchors();


		}

		public void EnterUpgradePreviewMode() {
			presentableView.animator.SetBool( "in_upgrade_mode", true );
			// The current level is redrawn first, then currentLevel + 1 is shown as the target
			// label.
			UpdateValues(currentLevel);
			targetLevelLabel.SetLabel( GetLevelLabel(currentLevel+1));
		}

		public void ExitUpgradeMode(bool confirmed) {			
			presentableView.animator.SetTrigger( "do_upgrade" );
			presentableView.animator.SetBool( "in_upgrade_mode", false );

			// Cancelling keeps the level, while confirming shows it one higher; either value
			// becomes currentLevel through UpdateValues.
			int newLevelPreview = confirmed ? currentLevel+1 : currentLevel;

			UpdateValues( newLevelPreview );
		}

		/// <summary>
		/// Corp levels display one higher, so 0 shows "1"; other levels show "-" for 0 and the
		/// plain number otherwise.
		/// </summary>
		private string GetLevelLabel(int level) {
			if (isCorpLevel) {
				return (level+1).ToString();
			} else if (level == 0) {
				return "-";
			} else {				
				return level.ToString();
			}
		}

		/// <summary>
		/// Called from animation events: while active, the anchors update every frame; otherwise
		/// they update only on enable.
		/// </summary>
		void AnimEvent_ToggleUpdateAnchors(bool active) {
			UIRect.AnchorUpdate updateMode = active ? UIRect.AnchorUpdate.OnUpdate : UIRect.AnchorUpdate.OnEnable;
			GUIUtils.SetAnchorsUpdateMode( gameObject, updateMode );			
		}

	}
}
