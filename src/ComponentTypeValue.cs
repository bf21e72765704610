/*
 * Component categories such as armor, attack, movement and aura, numbered from 0.
 */
namespace RalveZa
{
	public enum ComponentTypeValue
	{
		ARMOR,
		ATTACK,
		ATTACK_POWER,
		AURA,
		BUILDING,
		CHASSIS,
		DEPLOY,
		HEALTH,
		LOAD,
		UNLOAD,
		LOOT,
		MOVEMENT,
		UNIT,
		AFFECT,
		FUNDS_GENERATOR
	}
}
