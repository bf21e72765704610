/*
 * Declares an action bound to a component of a selected entity, with setup, init and cleanup
 * hooks.
 */
namespace RalveZa.EntitySelectionSystem
{
    public interface IComponentAction
    {
        bool IsAssociatedComponent(ComponentModel comp);
        void Setup(SelectedStateManagersBlackboard mngrs);
        void Init();
        void CleanUp();
    }
}
