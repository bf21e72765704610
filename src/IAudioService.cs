using UnityEngine;

namespace RalveZa
{
	/**
	 * <summary>A service for playing and mixing audio tracks and sounds.</summary>
	 */
	public interface IAudioService
	{
		/**
		 * <summary>Plays a sound effect by name or asset path from the provided audio bundle (or resource set as backup).</summary>
		 */
		AudioSource PlayFX(string clipPath, Transform emitter = null, float volume = 1, bool loop = false, bool forceMusic = false);
		/// <summary>
		/// Plays the clip at a fixed world point rather than following a transform.
		/// </summary>
		AudioSource PlayFX(string clipPath, Vector3 point, float volume = 1, bool loop = false, bool forceMusic = false);
		AudioSource PlayFX(AudioClip clip, Transform emitter, float volume = 1, bool loop = false, bool forceMusic = false);
		AudioSource PlayFX(AudioClip clip, Vector3 point, float volume = 1, bool loop = false, bool forceMusic = false);
		/// <summary>
		/// When additively is true, the music plays alongside the current track instead of
		/// replacing it.
		/// </summary>
		AudioSource PlayMusic(AudioClip music, float volume = 1, bool additively = false);
		AudioSource PlayMusic(string clipPath, float volume = 1, bool additively = false);
		/// <summary>
		/// Voice-over is paused and resumed separately from the FX and music channels.
		/// </summary>
		AudioSource PlayVO(AudioClip vo, float volume = 1);
				
		/// <summary>
		/// Turns a whole channel on or off, as opposed to pausing or unpausing it.
		/// </summary>
		void SetFXActive(bool active);
		void SetMusicActive(bool active);

		void PauseFX();
		void UnpauseFX();
		void PauseMusic();
		void UnpauseMusic();
		void PauseVO();
		void UnpauseVO();
		void Stop(AudioSource source);
		void StopMusic();

		// Note: time to fade not meant to be accurate
		void FadeMusic(AudioSource source, float volume = 0, float time = 1);
		/// <summary>
		/// Fading to the default volume of 0 silences the primary track over about 1 second.
		/// </summary>
		void FadePrimaryMusic(float volume = 0, float time = 1);
		void FadeSecondaryMusic(float volume = 0, float time = 1);

		void PlayDefaultButtonClickSound();
	}
}
