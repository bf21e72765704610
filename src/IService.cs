namespace RalveZa
{
	/// <summary>
	/// Marks a service that lives as a component on its own game object.
	/// </summary>
	public interface IService
	{
	}
}
