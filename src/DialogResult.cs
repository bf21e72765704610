/*
 * The button outcomes a dialog can report: Ok, Yes or No.
 */
namespace RalveZa
{
	public enum DialogResult
	{
		Ok,
		Yes,
		No
	}
}
