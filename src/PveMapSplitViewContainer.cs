/*
 * Pushes the four inspector-set state colors into every serialized map node before the base Awake
 * runs. On Start it switches on the node parent and map details objects when they are assigned.
 */
using UnityEngine;

namespace RalveZa
{
	public class PveMapSplitViewContainer : SplitViewContainer
	{
		public GameObject nodeParentGO;
		public GameObject mapDetailsGO;

		[SerializeField]
		private PveMapNodeView[] m_nodes;

		[SerializeField]
		private Color m_completedColor = Color.yellow;

		[SerializeField]
		private Color m_selectedColor = Color.green;

		[SerializeField]
		private Color m_unlockedColor = Color.white;

		[SerializeField]
		private Color m_lockedColor = Color.gray;

		[Inject]
		public PveMapNodeSelectedSignal pveMapNodeSelectedSignal{ get; set; }

		[Inject]
		public IUserModel userModel{ get; set; }

		protected override void Awake()
		{
			// Runs before base.Awake, so every node already carries the container's colors when
			// the base class's Awake executes.
			for (int i = 0; i < m_nodes.Length; i++)
			{
				PveMapNodeView pveMapNodeView = m_nodes[i];
				pveMapNodeView.completedColor = m_completedColor;
				pveMapNodeView.selectedColor = m_selectedColor;
				pveMapNodeView.unlockedColor = m_unlockedColor;
				pveMapNodeView.lockedColor = m_lockedColor;
			}

			base.Awake();
		}

		protected override void Start()
		{
			// Either object may be left unassigned; a null one is simply skipped.
			if (nodeParentGO != null)
			{
				nodeParentGO.SetActive(true);
			}

			if (mapDetailsGO != null)
			{
				mapDetailsGO.SetActive(true);
			}
		}
	}
}
