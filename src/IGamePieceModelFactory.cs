namespace RalveZa
{
	/** <summary>Implemented by a factory it produces a single model.</summary> */
	public interface IGamePieceModelFactory<T> where T : GamePieceModel
	{
		/// <summary>
		/// Init binds the factory to a match, and CleanUp releases it.
		/// </summary>
		void Init(MatchStateModel match);
		void CleanUp();

		/** <summary>DANGER DANGER, decriements the game piece factory counter, this will cause conflicts unless you read
		 * the comments about how this has to be used in conjunction with ClearEntry. This was created to be used on load
		 * so that we can properly handle having the server send unserializable pieces.</summary> */
		void DecrementUID();
		
		/** <summary>This function is used during the load of terrain state as there are some pieces sent by the server that
		 * are of a given uid value but may not be upgradable. So we clear them out to prepare for the way we need to handle
		 * loading the terrain as all loaded units through the populate methods get deleted at the end of the load cycle.
		 * 
		 * BE very careful with using this or DecrementUID, you should know exactly what you are doing!
		 * </summary> */
		void ClearEntry(int uid);

		/** <summary>Gets a model for a specific UID.</summary> */
		T GetModel(int uid);

		/** <summary>Gets a model for a specific UID.</summary> */
		T this[int uid] { get; }
	}
}
