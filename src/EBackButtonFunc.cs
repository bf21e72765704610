/*
 * The actions a back button can be set to perform, including None.
 */
namespace RalveZa
{
	public enum EBackButtonFunc
	{
		CodeHQ,
		Back,
		HQ,
		TogglePauseMenu,
		Quit,
		None
	}
}
