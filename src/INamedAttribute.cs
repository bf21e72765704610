/*
 * Declares a single read-only string id for implementing types.
 */
using RalveZa;

namespace RalveZa
{
    public interface INamedAttribute
    {
        string id { get; }
    }
}
