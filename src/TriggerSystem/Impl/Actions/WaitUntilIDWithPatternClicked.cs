using System.Text.RegularExpressions;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	/// <summary>
	/// Holds the trigger until a UI element whose ID matches the regular expression is clicked, for
	/// example "^unit_cell_" for any unit cell. When exclusive, elements whose IDs do not match
	/// ignore input meanwhile.
	/// </summary>
	[TriggerAction("WaitUntilIDWithPatternClicked", "Wait until UI matching pattern clicked", "UI", "Waits until a UI element whose ID matches the pattern is clicked.", "Wait until a UI element with ID matching ({0}) is clicked. Block other input: ({1}).")]
	public class WaitUntilIDWithPatternClicked : BaseWaitUntilIDClicked
	{
		[TriggerParam(0, "UI ID pattern")]
		private string idPattern
		{
			get { return GetParamValue<string>(0); }
		}

		[TriggerParam(1, "Exclusive")]
		private bool isExclusive
		{
			get { return GetParamValue<bool>(1); }
		}

		protected override bool exclusive
		{
			get { return isExclusive; }
		}

		protected override bool IsCorrectID(string id)
		{
			return id != null && Regex.IsMatch(id, idPattern);
		}
	}
}
