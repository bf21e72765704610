/*
 * Declares one parameterless method that refreshes an implementer's visuals.
 */
namespace RalveZa
{
    public interface IVisualUpdatable
    {
        void UpdateVisuals();
    }
}
