using System;

namespace RalveZa
{
	/// <summary>
	/// Per-unit movement presentation set on the unit prefab: speeds in tiles per second and the
	/// Resources paths of its sounds and effects. An empty sound path plays nothing.
	/// </summary>
	[Serializable]
	public class UnitMovementSettingsVO
	{
		public float maxSpeed;
		public float acceleration;
		public float deceleration;
		public string moveSoundPath;
		public string stopSoundPath;
		public string deployFallSoundPath;
		public string deployLandedSoundPath;
		public string idleEffectPath;
		public string moveEffectPath;
	}
}
