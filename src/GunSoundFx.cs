/*
 * Three preset gun sound settings, each holding a name, a sound resource path, a loop flag and a
 * playback volume.
 */
namespace RalveZa
{
	public struct GunSoundFx
	{
		public static readonly GunSoundFx Single = new GunSoundFx("Single", "Sounds/Battle/gun-single", false, 0.6f);
		public static readonly GunSoundFx Auto = new GunSoundFx("Auto", "Sounds/Battle/gun-auto", false, 0.4f);
		public static readonly GunSoundFx Cannon = new GunSoundFx("Cannon", "Sounds/Battle/tank-shot", false, 1.0f);

		public string name { get; private set; }
		public string sfx { get; private set; }
		public bool sfxLoops { get; private set; }
		public float volume { get; private set; }

		/// <summary>
		/// Private, so presets come only from the fields above. default(GunSoundFx) still exists,
		/// with a null name and path and zero volume.
		/// </summary>
		private GunSoundFx(string name, string sfx, bool sfxLoops, float volume)
		{
			this.name = name;
			this.sfx = sfx;
			this.sfxLoops = sfxLoops;
			this.volume = volume;
		}
	}
}
