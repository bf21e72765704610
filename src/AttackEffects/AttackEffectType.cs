/*
 * Enumerates three kinds of attack effect. The values are implicit, so Projectile is 0 and Melee
 * is 2.
 */
namespace RalveZa.AttackEffects
{
    public enum AttackEffectType
    {
        Projectile,
        Continuous,
        Melee
    }
}
