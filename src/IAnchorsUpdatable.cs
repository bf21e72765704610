/*
 * Contract for objects that update their anchors using a button's indent sizing logic.
 */
namespace RalveZa
{
	public interface IAnchorsUpdatable
	{
		void UpdateAnchors(DefaultButtonView.IndentSizingLogic sizingLogic);
	}
}
