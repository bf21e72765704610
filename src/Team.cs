/*
 * Enumerates team affiliations, with None as the default value 0.
 */
namespace RalveZa
{
    public enum Team
    {
        None,
        Ally,
        Enemy,
        Neutral
    }
}
