/*
 * Declares the callback for a failed match operation, which receives only an error message string.
 */
namespace RalveZa {
    public delegate void MatchOperationFailureHandler(string errorMessage);
}
