namespace RalveZa
{
	/// <summary>
	/// Marks the game's models, the keys of the game object services.
	/// </summary>
	public interface IModel
	{
	}
}
