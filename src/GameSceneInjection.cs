/*
 * Keys pairing an injection binder with a context view for the general, main, UI, HUD and match
 * areas.
 */
namespace RalveZa
{
	public enum GameSceneInjection
	{
		INJECTION_BINDER,
		CONTEXT_VIEW,
		MAIN_INJECTION_BINDER,
		MAIN_CONTEXT_VIEW,
		UI_INJECTION_BINDER,
		UI_CONTEXT_VIEW,
		HUD_INJECTION_BINDER,
		HUD_CONTEXT_VIEW,
		MATCH_INJECTION_BINDER,
		MATCH_CONTEXT_VIEW
	}
}
