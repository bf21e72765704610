using System;

namespace RalveZa
{
	/**
	 * <summary>A service to provide and manage access to all game data tables.</summary>
	 */
	public interface IGameDataProvider
	{
		/// <summary>
		/// The callback receives a success flag and a string.
		/// </summary>
		void Init(GameDataType gameDataType, Action<Boolean, String> completeCallback = null);
		String GetRawData();
	}

	public interface IGameDataProvider<TData> : IGameDataProvider
	{
		/// <summary>
		/// Returns the parsed data in its typed form.
		/// </summary>
		TData GetData();
	}
}
