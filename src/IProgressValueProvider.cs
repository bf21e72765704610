namespace RalveZa
{
    /// <summary>
    /// Provide a float between zero and 1 to show progress in various view widgets.
    /// </summary>
    public interface IProgressValueProvider
    {
        /// <summary>
        /// Returns a value from 0 to 1.
        /// </summary>
        float GetProgress();
    }
}
