/*
 * Declares the callback for a successful match operation, which receives the resulting match.
 */
namespace RalveZa
{
    public delegate void MatchOperationSuccessHandler(MatchVO createdMatch);
}
