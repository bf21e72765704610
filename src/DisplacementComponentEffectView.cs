/*
 * Animates a unit sliding from where its view currently stands to the world position of the tile
 * its model already occupies, as the visual side of a displacement effect. Init must run first so
 * the effect is cast and stored; InternalPlayNewEffect then uses its distance to time the slide,
 * shapes progress with movementCurve, and keeps particles going until they die out.
 * InternalStopEffect hides the particles and destroys this view.
 */
using System.Collections;
using UnityEngine;

namespace RalveZa {

public class DisplacementComponentEffectView : UnitStatusEffectView {
	[Inject]
	public IMatchGridService gridService { get; set; }
	public DisplacementComponentEffectModel displacementComponentModel { get; private set; }

	public AnimationCurve movementCurve;
	public ParticleSystem movementParticles;

	[Range(0.01f,1)]
	public float movementSpeed = 0.2f;

	public override void Init(IComponentEffectModel effect, UnitStatusEffectModel status, UnitModel unit) {
		base.Init(effect, status, unit);
		// The cast throws if the effect handed in is not a displacement model.
		displacementComponentModel = (DisplacementComponentEffectModel)effect;
	}

	protected override IEnumerator InternalPlayNewEffect(string visualId) {
		movementParticles.gameObject.SetActive(true);
		movementParticles.Play();
		Vector3 startPosition = unitView.transform.position;
		Vector3 targetPosition = gridService.TileToWorld(unit.currentTile.position);

		// Duration grows linearly with distance: a distance of 3 at the default speed 0.2 gives a
		// 0.6-second slide.
		float duration = movementSpeed * displacementComponentModel.distance;
		float elapsed = 0;
		while (elapsed <= duration) {
			float u = elapsed / duration;
			float curveU = movementCurve.Evaluate(u);
			unitView.transform.position = Vector3.Lerp(startPosition, targetPosition, curveU);
			yield return null;
			elapsed += Time.deltaTime;
		}
		// The loop can exit with the last applied u below 1, so the unit is snapped onto the exact
		// target.
		unitView.transform.position = targetPosition;
		
		movementParticles.Stop();
		// Stop only ends emission; the object stays active until every emitted particle has
		// expired, so none are cut off.
		while (movementParticles.IsAlive()) {
			yield return null;
		}
		movementParticles.gameObject.SetActive(false);
	}
	
	protected override void InternalStartEffectLoop(string visualId) { }
	
	protected override void InternalStopEffect(string visualId) {
		movementParticles.gameObject.SetActive(false);
		Destroy(gameObject);
	}
}

} // namespace RalveZa
