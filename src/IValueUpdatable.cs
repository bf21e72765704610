/*
 * Declares one parameterless method that refreshes an implementer's values.
 */
namespace RalveZa
{
    public interface IValueUpdatable
    {
        void UpdateValues();
    }
}
