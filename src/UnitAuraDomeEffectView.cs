/*
 * Draws an aura as a tinted dome sized to the aura range and toggled through an animator
 * "isVisible" flag. Awake gives this object its own materials, so the colours set on
 * sharedMaterial in Init tint only this dome.
 */
using strange.extensions.implicitBind;
using UnityEngine;

namespace RalveZa
{
	public class UnitAuraDomeEffectView : UnitAuraEffectView
	{
		[Inject]
		public IPlayerColorService playerColorService { get; set; }
		[Inject]
		public IMatchGridService gridService { get; set; }

		public Animator animator;
		public MeshRenderer domeMeshRenderer;
		public MeshRenderer borderMeshRenderer;

		private void Awake()
		{
			MaterialUtil.MakeMaterialsUniqueInObject(gameObject);
		}

		public override void Init(UnitView unitView, bool isBuff, int range, Color playerColor)
		{
			animator.SetBool("isVisible", false);
			// The diameter is twice the range less 0.2; for example, range 3 gives a scale of 5.8.
			transform.localScale = Vector3.one * (range * 2 - 0.2f);
			
			// Takes the player colour's RGB but keeps each material's existing alpha, so the dome
			// and border stay as translucent as authored.
			playerColor.a = domeMeshRenderer.sharedMaterial.GetColor("_Color").a;
			domeMeshRenderer.sharedMaterial.SetColor("_Color", playerColor);

			playerColor.a = borderMeshRenderer.sharedMaterial.GetColor("_TintColor").a;
			borderMeshRenderer.sharedMaterial.SetColor("_TintColor", playerColor);
		}
		
		public override void ActivateVisuals()
		{
			animator.SetBool("isVisible", true);
		}

		public override void DeactiveVisuals()
		{
			animator.SetBool("isVisible", false);
		}

	}
}
