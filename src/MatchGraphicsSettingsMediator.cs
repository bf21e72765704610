/*
 * Connects the match graphics settings panel to saved preferences and the graphics options
 * service. On registration it reads four integer preferences from PlayerPrefs and ticks each
 * checkbox whose stored value is positive. After that, clicking a toggle reads that toggle's
 * current value and passes it to the matching service setter. Either dismiss control hides the
 * GameObject this mediator sits on.
 */
using UnityEngine;
namespace RalveZa
{
	public class MatchGraphicsSettingsMediator : ListenerMediator
	{
		[Inject]
		public MatchGraphicsSettingsView view{ get; set; }

		[Inject]
		public IGraphicsOptionsService graphicsOptionsService{ get; set; }
	
		protected override void RegisterListeners ()
		{	
			base.RegisterListeners ();

			// Each handler reads the UIToggle from the clicked detectable's own GameObject, so
			// each detectable needs a UIToggle on that same object.
			RegisterListener<InputDetectable> (view.fastAnimationsInputDetectable.inputClickSignal, OnFastAnimation);
			RegisterListener<InputDetectable> (view.simpleGraphicsInputDetectable.inputClickSignal, OnSimpleGraphics);
			RegisterListener<InputDetectable> (view.batterySaveInputDetectable.inputClickSignal, OnBatterySave);
			RegisterListener<InputDetectable> (view.lowResInputDetectable.inputClickSignal, OnLowRes);
			// The dismiss button and the second dismiss detectable both go to the same handler.
			RegisterListener<InputDetectable>(view.dismissButtonInputDetectable.inputClickSignal, OnDismiss);
			RegisterListener<InputDetectable>(view.dismissInputDetectable.inputClickSignal, OnDismiss);
		}

		void OnFastAnimation(InputDetectable input)
		{
			bool fastAnimOn = input.gameObject.GetComponent<UIToggle>().value;
			graphicsOptionsService.SetFastAnim( fastAnimOn, true, null);
		}
		
		void OnSimpleGraphics(InputDetectable input)
		{
			bool simpleGraphicsOn = input.gameObject.GetComponent<UIToggle>().value;
			graphicsOptionsService.SetSimpleGraphics( simpleGraphicsOn, true, null );
		}
		
		void OnBatterySave(InputDetectable input)
		{
			bool batterySaveOn = input.gameObject.GetComponent<UIToggle>().value;
			graphicsOptionsService.SetBatterySave( batterySaveOn, true );
		}
		
		void OnLowRes(InputDetectable input)
		{
			bool lowResOn = input.gameObject.GetComponent<UIToggle>().value;
			graphicsOptionsService.SetLowRes( lowResOn, true );
		}

		void OnDismiss(InputDetectable input)
		{
			// This deactivates the mediator's own GameObject, which closes the panel.
			gameObject.SetActive(false);
		}

		public override void OnRegister()
		{
			base.OnRegister ();
			// A key that was never saved counts as 0, so that option starts unchecked. Any
			// positive stored value counts as on: a stored 1 ticks the box and a stored 0 leaves
			// it clear.
			int fastAnim = 0;
			if( PlayerPrefs.HasKey(PlayerPrefsInt.ANIM_FASTANIM.key) ) {
				fastAnim = PlayerPrefs.GetInt(PlayerPrefsInt.ANIM_FASTANIM.key);
			}
			
			int simpleGraphics = 0;
			if( PlayerPrefs.HasKey(PlayerPrefsInt.GFX_SIMPLE.key) ) {
				simpleGraphics = PlayerPrefs.GetInt(PlayerPrefsInt.GFX_SIMPLE.key);
			}
			
			int batterySave = 0;
			if( PlayerPrefs.HasKey(PlayerPrefsInt.GFX_BATTERY_SAVE.key) ) {
				batterySave = PlayerPrefs.GetInt(PlayerPrefsInt.GFX_BATTERY_SAVE.key);
			}
			
			int lowRes = 0;
			if( PlayerPrefs.HasKey(PlayerPrefsInt.GFX_LOW_RES.key) ) {
				lowRes = PlayerPrefs.GetInt(PlayerPrefsInt.GFX_LOW_RES.key);
			}
			
			view.fastAnimCheckbox.value = fastAnim > 0;
			view.simpleGraphicsCheckbox.value = simpleGraphics > 0;
			view.batterySaveCheckbox.value = batterySave > 0;
			view.lowResCheckbox.value = lowRes > 0;			
		}
	}
}
