/*
 * Adds no behaviour beyond its base status view; OnDestroy only runs the base cleanup.
 */
namespace RalveZa {

public class DamageOverTimeStatusEffectView : UnitCommonStatusEffectView {

	protected override void OnDestroy() {
		base.OnDestroy();
	}
}

} // namespace RalveZa
