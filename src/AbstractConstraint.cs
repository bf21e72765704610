/*
 * Base for components that apply one constraint in UpdateNow and call it from each Unity callback
 * whose flag is set in updateRule, so it may run more than once a frame. The ManagedUpdate flag
 * instead marks the component for an outside driver, which calls ManagedOrderedUpdate.
 */
using UnityEngine;

namespace RalveZa {
	public abstract class AbstractConstraint : MonoBehaviour, IManagedOrderUpdatable {
		public bool managedUpdateEnabled { get; protected set; }
		
		[EnumFlags]
		public ConstraintUpdateRule updateRule = ConstraintUpdateRule.OnUpdate;
		
		protected virtual void Awake() {
			// Read only here, so changing updateRule after Awake does not turn managed updates on
			// or off.
			managedUpdateEnabled = (updateRule & ConstraintUpdateRule.ManagedUpdate) == ConstraintUpdateRule.ManagedUpdate;
		}
		
		protected virtual void OnEnable() {
			if((updateRule & ConstraintUpdateRule.OnEnable) == ConstraintUpdateRule.OnEnable) {
				UpdateNow();
			}
		}
		
		protected virtual void Start() {
			if((updateRule & ConstraintUpdateRule.OnStart) == ConstraintUpdateRule.OnStart) {
				UpdateNow();
			}
		}
		
		protected virtual void FixedUpdate() {
			if((updateRule & ConstraintUpdateRule.OnFixedUpdate) == ConstraintUpdateRule.OnFixedUpdate) {
				UpdateNow();
			}
		}
		
		protected virtual void Update() {
			if((updateRule & ConstraintUpdateRule.OnUpdate) == ConstraintUpdateRule.OnUpdate) {
				UpdateNow();
			}
		}
		
		protected virtual void LateUpdate() {
			if((updateRule & ConstraintUpdateRule.OnLateUpdate) == ConstraintUpdateRule.OnLateUpdate) {
				UpdateNow();
			}
		}
		
		public void ManagedOrderedUpdate() {
			UpdateNow();
		}
		
		public abstract void UpdateNow();
	}
}
