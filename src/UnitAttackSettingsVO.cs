/*
 * Serializable attack presentation settings edited in the Unity inspector: animation clips, an
 * effect prefab path, optional emit and impact sound paths, and spawn transforms. The path
 * attributes give a folder under Assets/Resources and a file extension.
 */
using UnityEngine;

namespace RalveZa
{
	[System.Serializable]
	public class UnitAttackSettingsVO
	{
		public AnimationClip[] attackAnimClips;
		[AssetResourcePathProperty("Assets/Resources/Prefabs/Effects/UnitAttacks", ".prefab")]
		public string prefabPath;
		/// <summary>
		/// HideInInspector hides the field in the inspector, but Unity still serializes it because
		/// it is public.
		/// </summary>
		[HideInInspector]
		public float continuousEffectDuration;
		[HideInInspector]
		public int meleeNumHits;
		[AssetResourcePathProperty("Assets/Resources/Sounds", ".wav")]
		public string emitSoundOverridePath;
		[AssetResourcePathProperty("Assets/Resources/Sounds", ".wav")]
		public string impactSoundOverridePath;
		public Transform[] spawnLocators;
    }
}
