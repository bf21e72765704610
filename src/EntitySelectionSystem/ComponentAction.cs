/*
 * Base for per-component actions. Setup stores the shared blackboard, and IsAssociatedComponent
 * checks a component's type; on a match it also stores that component. Subclasses therefore need
 * both calls before their Init runs.
 */
namespace RalveZa.EntitySelectionSystem
{
    public class ComponentAction<TAssociatedComponent> : IComponentAction
        where TAssociatedComponent : ComponentModel
    {
        protected SelectedStateManagersBlackboard blackboard;
        protected TAssociatedComponent associatedComponent;

        public virtual void Setup(SelectedStateManagersBlackboard mngrs)
        {
            blackboard = mngrs;
        }

        public virtual void Init()
        {

        }

        public virtual void CleanUp()
        {

        }

        public bool IsAssociatedComponent(ComponentModel comp)
        {
            // A failed check leaves any earlier stored component in place.
            bool isComponentOfThisType = comp is TAssociatedComponent;
            if (isComponentOfThisType)
            {
                associatedComponent = (TAssociatedComponent)comp;
            }

            return isComponentOfThisType;
        }
    }
}
