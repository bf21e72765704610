namespace RalveZa
{
	/// <summary>
	/// Marks something that a PauseAction can be told about.
	/// </summary>
	public interface IPauseable
	{
	}
}
