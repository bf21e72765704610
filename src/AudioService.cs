using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Plays music, sound effects and voice-over through AudioSources on one object that survives
	/// scene loads. Clips are loaded by path from Resources and kept. Whether sound effects and
	/// music are on is read from the PlayerPrefs keys the settings screen writes (on when unset).
	/// </summary>
	public class AudioService : IAudioService
	{
		public const string DEFAULT_BUTTON_CLICK_SOUND = "Sounds/ui/buttonaffirm1";
		public const float DEFAULT_BUTTON_CLICK_VOLUME = 0.5f;

		private GameObject audioRoot;
		private AudioSource primaryMusicSource;
		private AudioSource secondaryMusicSource;
		private AudioSource voSource;

		private bool fxActive;
		private bool musicActive;
		private bool fxPaused;
		private bool musicPaused;
		private bool voPaused;

		/// <summary>
		/// Sound effects still playing, each on its own object. Effects played with forceMusic
		/// belong to the music channel and are kept apart.
		/// </summary>
		private readonly List<AudioSource> fxSources = new List<AudioSource>();
		private readonly List<AudioSource> musicFxSources = new List<AudioSource>();

		private readonly Dictionary<string, AudioClip> clipCache = new Dictionary<string, AudioClip>();

		/// <summary>
		/// The fade currently driving each source; a newer fade on the same source ends the older.
		/// </summary>
		private readonly Dictionary<AudioSource, int> fadeIds = new Dictionary<AudioSource, int>();
		private int nextFadeId;

		public AudioService()
		{
			fxActive = ReadChannelSetting(PlayerPrefsInt.AUDIO_SOUNDFX_ON.key);
			musicActive = ReadChannelSetting(PlayerPrefsInt.AUDIO_MUSIC_ON.key);
		}

		public AudioSource PlayFX(string clipPath, Transform emitter = null, float volume = 1, bool loop = false, bool forceMusic = false)
		{
			return PlayFX(LoadClip(clipPath), emitter, volume, loop, forceMusic);
		}

		public AudioSource PlayFX(string clipPath, Vector3 point, float volume = 1, bool loop = false, bool forceMusic = false)
		{
			return PlayFX(LoadClip(clipPath), point, volume, loop, forceMusic);
		}

		/// <summary>
		/// The sound follows the emitter; without one it plays on the service's own object.
		/// </summary>
		public AudioSource PlayFX(AudioClip clip, Transform emitter, float volume = 1, bool loop = false, bool forceMusic = false)
		{
			if (!CanPlayFX(clip, forceMusic))
			{
				return null;
			}

			GameObject fxObject = new GameObject("fx." + clip.name);
			fxObject.transform.parent = emitter != null ? emitter : GetAudioRoot().transform;
			fxObject.transform.localPosition = Vector3.zero;

			return StartFX(fxObject, clip, volume, loop, forceMusic);
		}

		public AudioSource PlayFX(AudioClip clip, Vector3 point, float volume = 1, bool loop = false, bool forceMusic = false)
		{
			if (!CanPlayFX(clip, forceMusic))
			{
				return null;
			}

			GameObject fxObject = new GameObject("fx." + clip.name);
			fxObject.transform.parent = GetAudioRoot().transform;
			fxObject.transform.position = point;

			return StartFX(fxObject, clip, volume, loop, forceMusic);
		}

		/// <summary>
		/// Music always loops. The same clip already on the channel is kept playing and only takes
		/// the new volume. While music is off the clip is set but not started, so turning music on
		/// plays it.
		/// </summary>
		public AudioSource PlayMusic(AudioClip music, float volume = 1, bool additively = false)
		{
			GetAudioRoot();
			AudioSource source = additively ? secondaryMusicSource : primaryMusicSource;

			// A new track takes over from any fade still running on the channel.
			fadeIds.Remove(source);

			if (music == null)
			{
				Logger.Warn("AudioService: no music clip to play.");
				return source;
			}

			source.volume = volume;
			source.loop = true;

			if (source.clip == music && source.isPlaying)
			{
				return source;
			}

			source.Stop();
			source.clip = music;

			if (musicActive && !musicPaused)
			{
				source.Play();
			}

			return source;
		}

		public AudioSource PlayMusic(string clipPath, float volume = 1, bool additively = false)
		{
			return PlayMusic(LoadClip(clipPath), volume, additively);
		}

		/// <summary>
		/// One voice-over plays at a time; a new one replaces the last.
		/// </summary>
		public AudioSource PlayVO(AudioClip vo, float volume = 1)
		{
			GetAudioRoot();
			voSource.Stop();

			if (vo == null)
			{
				return voSource;
			}

			voSource.clip = vo;
			voSource.volume = volume;
			voSource.loop = false;

			if (!voPaused)
			{
				voSource.Play();
			}

			return voSource;
		}

		/// <summary>
		/// Turning effects off stops those playing; later effects are not started until it is on
		/// again.
		/// </summary>
		public void SetFXActive(bool active)
		{
			fxActive = active;

			if (!active)
			{
				StopAll(fxSources);
			}
		}

		/// <summary>
		/// Turning music off stops both music channels but keeps their tracks, so turning it on
		/// again restarts them.
		/// </summary>
		public void SetMusicActive(bool active)
		{
			musicActive = active;

			if (!active)
			{
				StopMusicSources();
				StopAll(musicFxSources);
			}
			else if (!musicPaused)
			{
				ResumeMusicSources();
			}
		}

		public void PauseFX()
		{
			fxPaused = true;
			foreach (AudioSource source in LiveSources(fxSources))
			{
				source.Stop();
			}
		}

		public void UnpauseFX()
		{
			fxPaused = false;
			if (!fxActive)
			{
				return;
			}
			foreach (AudioSource source in LiveSources(fxSources))
			{
				source.Play();
			}
		}

		public void PauseMusic()
		{
			musicPaused = true;
			StopMusicSources();
			foreach (AudioSource source in LiveSources(musicFxSources))
			{
				source.Stop();
			}
		}

		public void UnpauseMusic()
		{
			musicPaused = false;
			if (!musicActive)
			{
				return;
			}
			ResumeMusicSources();
			foreach (AudioSource source in LiveSources(musicFxSources))
			{
				source.Play();
			}
		}

		public void PauseVO()
		{
			voPaused = true;
			if (voSource != null)
			{
				voSource.Stop();
			}
		}

		public void UnpauseVO()
		{
			voPaused = false;
			if (voSource != null && voSource.clip != null)
			{
				voSource.Play();
			}
		}

		/// <summary>
		/// A sound effect's own object is removed; a music or voice channel is only stopped.
		/// </summary>
		public void Stop(AudioSource source)
		{
			if (source == null)
			{
				return;
			}

			source.Stop();
			fadeIds.Remove(source);

			if (fxSources.Remove(source) | musicFxSources.Remove(source))
			{
				Object.Destroy(source.gameObject);
			}
		}

		/// <summary>
		/// Stops both music channels and drops their tracks.
		/// </summary>
		public void StopMusic()
		{
			if (audioRoot == null)
			{
				return;
			}

			fadeIds.Remove(primaryMusicSource);
			fadeIds.Remove(secondaryMusicSource);
			primaryMusicSource.Stop();
			primaryMusicSource.clip = null;
			secondaryMusicSource.Stop();
			secondaryMusicSource.clip = null;
		}

		public void FadeMusic(AudioSource source, float volume = 0, float time = 1)
		{
			if (source == null)
			{
				return;
			}

			int fadeId = ++nextFadeId;
			fadeIds[source] = fadeId;
			CoroutineUtil.StartCoroutine(FadeCoroutine(source, volume, time, fadeId));
		}

		public void FadePrimaryMusic(float volume = 0, float time = 1)
		{
			GetAudioRoot();
			FadeMusic(primaryMusicSource, volume, time);
		}

		public void FadeSecondaryMusic(float volume = 0, float time = 1)
		{
			GetAudioRoot();
			FadeMusic(secondaryMusicSource, volume, time);
		}

		public void PlayDefaultButtonClickSound()
		{
			PlayFX(DEFAULT_BUTTON_CLICK_SOUND, Vector3.zero, DEFAULT_BUTTON_CLICK_VOLUME);
		}

		private static bool ReadChannelSetting(string key)
		{
			// Settings write 1 for on and 0 for off; a missing key means on.
			return !PlayerPrefs.HasKey(key) || PlayerPrefs.GetInt(key) >= 1;
		}

		private bool CanPlayFX(AudioClip clip, bool forceMusic)
		{
			if (clip == null)
			{
				return false;
			}
			if (forceMusic)
			{
				return musicActive && !musicPaused;
			}
			return fxActive && !fxPaused;
		}

		private AudioSource StartFX(GameObject fxObject, AudioClip clip, float volume, bool loop, bool forceMusic)
		{
			AudioSource source = fxObject.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.loop = loop;
			source.Play();

			(forceMusic ? musicFxSources : fxSources).Add(source);

			if (!loop)
			{
				CoroutineUtil.StartCoroutine(RemoveWhenFinished(source, clip.length));
			}

			return source;
		}

		/// <summary>
		/// A one-shot effect's object is removed once its clip has run (at least one frame).
		/// </summary>
		private IEnumerator RemoveWhenFinished(AudioSource source, float length)
		{
			yield return null;

			if (length > 0f)
			{
				yield return new WaitForSeconds(length);
			}

			fxSources.Remove(source);
			musicFxSources.Remove(source);

			if (source != null)
			{
				Object.Destroy(source.gameObject);
			}
		}

		/// <summary>
		/// Moves the volume in even steps each frame until time has passed. Stops early if the
		/// source is gone or a newer fade or track took over.
		/// </summary>
		private IEnumerator FadeCoroutine(AudioSource source, float targetVolume, float time, int fadeId)
		{
			float startVolume = source.volume;
			float elapsed = 0f;

			while (elapsed < time)
			{
				yield return null;

				int currentId;
				if (source == null || !fadeIds.TryGetValue(source, out currentId) || currentId != fadeId)
				{
					yield break;
				}

				elapsed += Time.deltaTime;
				source.volume = Mathf.Lerp(startVolume, targetVolume, time > 0f ? elapsed / time : 1f);
			}

			if (source != null)
			{
				source.volume = targetVolume;
				fadeIds.Remove(source);
			}
		}

		private AudioClip LoadClip(string clipPath)
		{
			if (string.IsNullOrEmpty(clipPath))
			{
				return null;
			}

			AudioClip clip;
			if (clipCache.TryGetValue(clipPath, out clip) && clip != null)
			{
				return clip;
			}

			clip = Resources.Load<AudioClip>(clipPath);
			if (clip == null)
			{
				Logger.Warn("AudioService: could not load clip " + clipPath);
				return null;
			}

			clipCache[clipPath] = clip;
			return clip;
		}

		/// <summary>
		/// Made on first use, with the two music channels and the voice channel; made again if a
		/// scene change destroyed it.
		/// </summary>
		private GameObject GetAudioRoot()
		{
			if (audioRoot == null)
			{
				audioRoot = new GameObject("AudioService");
				Object.DontDestroyOnLoad(audioRoot);

				primaryMusicSource = audioRoot.AddComponent<AudioSource>();
				primaryMusicSource.loop = true;
				secondaryMusicSource = audioRoot.AddComponent<AudioSource>();
				secondaryMusicSource.loop = true;
				voSource = audioRoot.AddComponent<AudioSource>();

				fxSources.Clear();
				musicFxSources.Clear();
				fadeIds.Clear();
			}
			return audioRoot;
		}

		private void StopMusicSources()
		{
			if (audioRoot == null)
			{
				return;
			}
			primaryMusicSource.Stop();
			secondaryMusicSource.Stop();
		}

		private void ResumeMusicSources()
		{
			if (audioRoot == null)
			{
				return;
			}
			if (primaryMusicSource.clip != null)
			{
				primaryMusicSource.Play();
			}
			if (secondaryMusicSource.clip != null)
			{
				secondaryMusicSource.Play();
			}
		}

		private void StopAll(List<AudioSource> sources)
		{
			foreach (AudioSource source in LiveSources(sources))
			{
				source.Stop();
				Object.Destroy(source.gameObject);
			}
			sources.Clear();
		}

		/// <summary>
		/// The sources whose objects still exist; destroyed ones (an emitter went away) are dropped.
		/// </summary>
		private static List<AudioSource> LiveSources(List<AudioSource> sources)
		{
			sources.RemoveAll(s => s == null);
			return new List<AudioSource>(sources);
		}
	}
}
