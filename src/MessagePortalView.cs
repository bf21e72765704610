using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	/// <summary>
	/// The news item screen: a title, a body, an image, and either an action button or (for
	/// buy-now items) a buy button container with its price. The background and the cancel button
	/// both dismiss it.
	/// </summary>
	public class MessagePortalView : View
	{
		public const string BUY_NOW_ACTION = "buynow";

		public LocalizedLabel titleLabel;
		public LocalizedLabel bodyLabel;
		public LocalizedLabel buttonLabel;
		public LocalizedLabel priceLabel;
		public UITexture image;

		public InputDetectable buttonInputDetectable;
		public InputDetectable cancelInputDetectable;
		public InputDetectable bgInputDetectable;
		public UIWidget buyButtonContainer;

		/// <summary>
		/// titleId and the button key are localization keys; bodyText arrives already localized.
		/// The action button label is the action's key in upper case ("connect_facebook" reads
		/// CONNECT_FACEBOOK). A buy-now item waits for its price with the container shown and the
		/// price empty; the mediator then swaps the action button for the buy button.
		/// </summary>
		public void Init(string titleId, string bodyText, string action)
		{
			titleLabel.SetLabel(titleId);
			bodyLabel.localizedText = bodyText;

			bool isBuyNow = action == BUY_NOW_ACTION;

			buttonInputDetectable.gameObject.SetActive(true);
			if (!string.IsNullOrEmpty(action))
			{
				buttonLabel.SetLabel(action.ToUpperInvariant());
			}

			buyButtonContainer.gameObject.SetActive(isBuyNow);
			priceLabel.localizedText = string.Empty;
			priceLabel.gameObject.SetActive(isBuyNow);
		}
	}
}
