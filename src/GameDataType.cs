namespace RalveZa
{
	public enum GameDataType
	{
		/// <summary>
		/// The source that game data is loaded from.
		/// </summary>
		WWW,
		FILE,
		BUNDLE,
		URL = WWW
	}
}
