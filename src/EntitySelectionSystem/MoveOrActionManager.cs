/*
 * Base for the selection-state managers: Setup stores the shared blackboard, Init registers
 * listeners and CleanUp removes them, and subclasses override both hooks.
 */
using UnityEngine;

namespace RalveZa.EntitySelectionSystem
{
	public abstract class MoveOrActionManager : MonoBehaviour
	{
		protected SelectedStateManagersBlackboard blackboard;

		public virtual void Setup(SelectedStateManagersBlackboard bb)
		{
            blackboard = bb;
        }
        public virtual void Init()
		{
			AddListeners();
		}

        protected virtual void AddListeners()
        {            
        }

        public virtual void CleanUp()
        {
            RemoveListeners();
        }

	    protected virtual void RemoveListeners()
	    {
	        
	    }
	}
}
