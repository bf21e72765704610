using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Plays the emit and impact sounds of attack effects through the audio service. Multi-hit
	/// and cluster effects fire the same clip many times at once, so a clip plays at most once
	/// per frame; the copies would only stack into one louder sound.
	/// </summary>
	public class AttackEffectsAudioService : IAttackEffectsAudioService
	{
		[Inject]
		public IAudioService audioService { get; set; }

		private readonly Dictionary<string, int> lastFramePlayed = new Dictionary<string, int>();

		public void PlayFX(string clipPath, Transform transform, float volume = 1f, bool loop = false, bool forceMusic = false)
		{
			if (ShouldPlay(clipPath))
			{
				audioService.PlayFX(clipPath, transform, volume, loop, forceMusic);
			}
		}

		public void PlayFX(string clipPath, Vector3 point, float volume = 1f, bool loop = false, bool forceMusic = false)
		{
			if (ShouldPlay(clipPath))
			{
				audioService.PlayFX(clipPath, point, volume, loop, forceMusic);
			}
		}

		/// <summary>
		/// Effects without a sound pass an empty path; those play nothing.
		/// </summary>
		private bool ShouldPlay(string clipPath)
		{
			if (string.IsNullOrEmpty(clipPath))
			{
				return false;
			}

			int frame = Time.frameCount;
			int lastFrame;
			if (lastFramePlayed.TryGetValue(clipPath, out lastFrame) && lastFrame == frame)
			{
				return false;
			}
			lastFramePlayed[clipPath] = frame;
			return true;
		}
	}
}
