/*
 * Which units an effect can target, ranging from only itself to all.
 */
namespace RalveZa
{
	public enum EffectTargetTypeValue
	{
		Self,
		Ally,
		Enemy,
		Allied,
		All
	}
}
