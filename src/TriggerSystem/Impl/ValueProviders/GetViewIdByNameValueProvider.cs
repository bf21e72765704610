using System;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The view id for a name: the enum name (for example SHOP) or the view's navigation name (for
	/// example shop). INVALID with an error for an unknown name.
	/// </summary>
	[TriggerValue("GetViewIdByName", "View by name", TriggerCateogy.UI, "view ({0})")]
	public class GetViewIdByNameValueProvider : TriggerValue<ViewId>
	{
		[TriggerParam(0, "View name")]
		private string viewName
		{
			get { return GetParamValue<string>(0); }
		}

		public override ViewId GetValue()
		{
			ViewId viewId;
			if (Enum.TryParse<ViewId>(viewName, true, out viewId))
			{
				return viewId;
			}

			foreach (ViewId candidate in Enum.GetValues(typeof(ViewId)))
			{
				// ViewIdToViewName throws for ids that have no view; those cannot match.
				try
				{
					if (UINavigationController.ViewIdToViewName(candidate) == viewName)
					{
						return candidate;
					}
				}
				catch (Exception)
				{
				}
			}

			Logger.Error("No view named '" + viewName + "'.");
			return ViewId.INVALID;
		}
	}
}
