/*
 * Represents one camera shot: its camera, an optional Animator, and a blend weight that a manager
 * sets. On the callbacks chosen in managedUpdateRule, it walks its own transform hierarchy depth
 * first. It calls ManagedOrderedUpdate on each enabled component that opts into managed updates,
 * so child constraints run in hierarchy order from this one driver.
 */
using UnityEngine;

namespace RalveZa {
	[ExecuteInEditMode]
	public class CameraShot : MonoBehaviour {
		[System.Flags]
		public enum ManagedUpdateRule : int {
			None = 0x1,
			OnEnable = 0x2,
			OnStart = 0x4,
			OnFixedUpdate = 0x8,
			OnUpdate = 0x10,
			OnLateUpdate = 0x20
		}

		public Camera camera
		{
			get {
				return _shotCamera;
			}
		}

		public Animator animator { get; private set; }

		[SerializeField]
		private Camera _shotCamera;

		[Range(0f, 1f)] [HideInInspector]
		public float weight;

		[Tooltip("If any child components need to be updated manually, they will be updated with this rule (IManagedOrderUpdatable)")]
		[EnumFlags]
		public ManagedUpdateRule managedUpdateRule = ManagedUpdateRule.OnLateUpdate;
		
		private void Awake() {
			// When no camera is assigned in the inspector, the first Camera on this object or its
			// children is used.
			if(_shotCamera == null) {
				_shotCamera = GetComponentInChildren<Camera>();
			}
			
			animator = GetComponent<Animator>();
		}

		private void OnEnable() {
			if((managedUpdateRule & ManagedUpdateRule.OnEnable) == ManagedUpdateRule.OnEnable) {
				UpdateManaged();
			}
		}
		
		private void Start() {
			if((managedUpdateRule & ManagedUpdateRule.OnStart) == ManagedUpdateRule.OnStart) {
				UpdateManaged();
			}
		}
		
		private void FixedUpdate() {
			if((managedUpdateRule & ManagedUpdateRule.OnFixedUpdate) == ManagedUpdateRule.OnFixedUpdate) {
				UpdateManaged();
			}
		}
		
		private void Update() {
			if((managedUpdateRule & ManagedUpdateRule.OnUpdate) == ManagedUpdateRule.OnUpdate) {
				UpdateManaged();
			}
		}
		
		private void LateUpdate() {
			if((managedUpdateRule & ManagedUpdateRule.OnLateUpdate) == ManagedUpdateRule.OnLateUpdate) {
				UpdateManaged();
			}
		}

		private void UpdateManaged() {
			UpdateManagedUpdatablesInChildrenRecursive(transform);
		}

		private void UpdateManagedUpdatablesInChildrenRecursive(Transform t) {
			// An inactive object ends the walk for its whole subtree, since its children are not
			// active in the hierarchy either.
			if(!t.gameObject.activeInHierarchy) {
				return;
			}

			MonoBehaviour[] mbs = t.gameObject.GetComponents<MonoBehaviour>();
			for(int i = 0; i < mbs.Length; i++) {
				MonoBehaviour mb = mbs[i];
				IManagedOrderUpdatable mou = mb as IManagedOrderUpdatable;
				if(mou != null && mb.enabled && mou.managedUpdateEnabled) {
					mou.ManagedOrderedUpdate();
				}
			}
			foreach(Transform tt in t) {
				UpdateManagedUpdatablesInChildrenRecursive(tt);
			}
		}
	}
}
