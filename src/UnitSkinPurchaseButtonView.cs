/*
 * Adds nothing to BasePurchaseButtonView; it gives UnitSkinPurchaseButtonMediator a separate view
 * type to bind to.
 */
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class UnitSkinPurchaseButtonView : BasePurchaseButtonView
	{
	}
}
