/*
 * Holds render queue indices equal to Unity's built-in queue values, where 2450 is Unity's
 * alpha-test queue, lying between Geometry and Transparent.
 */
namespace RalveZa
{
    public static class RenderQueue
    {
        public const int Background = 1000;
        public const int Geometry = 2000;
        public const int AlphaBlend = 2450;
        public const int Transparent = 3000;
        public const int Overlay = 4000;
    }
}
