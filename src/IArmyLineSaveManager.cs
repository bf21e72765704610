using System;
using System.Collections.Generic;


namespace RalveZa
{
	/** <summary>Loads and saves the player's army line.</summary> */
	public interface IArmyLineSaveManager
	{
		/** <summary>Load the army line from storage.</summary> */
		ArmyLine LoadArmyLine();
		/** <summary>Save the army line to storage.</summary> */
		void SaveArmyLine(ArmyLine config);
		/** <summary>Initialize the army line save manager.</summary> */
		void Init();
		/** <summary>Get an army line as an array of string ids.</summary> */
		List<String> GetOwnershipFilteredArmyLineStrings();
	}
}
