/*
 * Base view for game pieces; its damage and destruction coroutines finish at once unless a
 * subclass overrides them, and the two Play methods start them without waiting for them to end.
 */
using System.Collections;
using strange.extensions.mediation.impl;

namespace RalveZa
{
    public class GamePieceView : View
    {
        public void PlayDamagedAnim(int newHealth, bool isEffectiveDamage)
        {
            StartCoroutine(PlayDamagedAnimCoroutine(newHealth, isEffectiveDamage));
        }

        public virtual IEnumerator PlayDamagedAnimCoroutine(int newHealth, bool isEffectiveDamage)
        {
            yield break;
        }

        public void PlayDestroyedAnim()
        {
            StartCoroutine(PlayDestroyedAnimCoroutine());
        }

        public virtual IEnumerator PlayDestroyedAnimCoroutine()
        {
            yield break;
        }
    }
}
