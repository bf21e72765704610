
/*
 * Marks a status effect as Positive (default 0) or Negative.
 */
namespace RalveZa
{
    public enum StatusEffectPolarity { Positive, Negative }
}
