using System.Collections.Generic;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// A path of tiles stored in the trigger's data bank under the given name.
	/// </summary>
	[TriggerValue("PathDataBank", "Path from data bank", TriggerCateogy.Tile, "path stored as ({0})")]
	public class PathDataBankValueProvider : TriggerValue<List<TileModel>>
	{
		[TriggerParam(0, "Data bank name")]
		private string valueName
		{
			get { return GetParamValue<string>(0); }
		}

		public override List<TileModel> GetValue()
		{
			return dataBank.GetValue<List<TileModel>>(valueName);
		}
	}
}
