/*
 * Declares playback of attack sounds, either attached to a transform or at a world point.
 */
using UnityEngine;

namespace RalveZa
{
	/**
	 * <summary>A service for creating audio for attacks.</summary>
	 */
	public interface IAttackEffectsAudioService
	{
		/// <summary>
		/// Volume defaults to 1, and loop and forceMusic default to false.
		/// </summary>
		void PlayFX(string clipPath, Transform transform, float volume = 1f, bool loop = false, bool forceMusic=false);
		void PlayFX(string clipPath, Vector3 point, float volume = 1f, bool loop = false, bool forceMusic=false);
		
	}
}
