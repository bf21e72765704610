using UnityEngine;

namespace RalveZa
{
	/** <summary>Provides global settings for controlling performance and graphics quality.</summary> */
	public interface IGraphicsOptionsService
	{
		/** <summary>Applies the currently saved graphics options to PlayerPrefs.</summary> */
		void ApplyCurrentlySavedSettings();
		
		/** <summary>Sets all graphics settings to their defaults.</summary> */
		void ResetAllSettings();
		
		/** <summary>Sets whether or not the animator should play at 2x speed or not.</summary> */
		void SetFastAnim(bool active, bool saveSetting = false, GameObject root = null);

		/** <summary>Sets whether simple graphics (sprites) should be used instead of 3D models when available.</summary> */
		void SetSimpleGraphics(bool active, bool saveSetting = false, GameObject root = null);
		
		/** <summary>Sets whether animations should be skipped to save battery.</summary> */
		void SetBatterySave(bool active, bool saveSetting = false);
		
		/** <summary>Sets whether low resolution should be enabled.</summary> */
		void SetLowRes(bool active, bool saveSetting = false);

		/** <summary>Sets the options for the particular unit.</summary> */
		void SetOptionsForUnit(GameObject unit);
	}
}
