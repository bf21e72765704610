/*
 * Holds the HUD's GameObjects. It toggles the whole container, swaps the replay and non-replay
 * object sets, creates the unit info, damage exchange and death celebration panels from prefabs on
 * the first property read and caches them, and places the tap arrow over a world position.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class MatchHudView : View
	{
		[Inject]
		public IMatchCameraService matchCameraService { get; set; }
		
		[SerializeField]
		private GameObject m_hudContainer;
		
		[SerializeField]
		private GameObject[] m_visibleDuringReplay;
		
		[SerializeField]
		private GameObject[] m_hiddenDuringReplay;

		[SerializeField]
		private GameObject tapUnitPrefab;
		
		[SerializeField]
		private Vector2 m_indicatorOffset = new Vector2(-0.2f, 0);
		
		[SerializeField]
		private GameObject infoPanelAnchor;

		[SerializeField]
		private GameObject infoPanelPrefab;

		[SerializeField]
		private GameObject damageExchangePanelAnchor;
		
		[SerializeField]
		private GameObject damageExchangeInfoPanelPrefab;

		[SerializeField]
		private GameObject unitDeathCelebrationPrefab;
		
		private UnitInfoPanelView _infoPanelView;
		private DamageExchangeInfoPanelView _damageExchangeInfoPanelView;
		private UnitDeathCelebrationView _unitDeathCelebrationView;

		/// <summary>
		/// The first read instantiates the panel under infoPanelAnchor and sets its health bar to
		/// left-aligned unit-info style. Later reads return the cached instance.
		/// </summary>
		public UnitInfoPanelView infoPanelView
		{
			get
			{
				if(_infoPanelView == null)
				{
					GameObject infoPanel = NGUITools.AddChild(infoPanelAnchor, infoPanelPrefab);
					_infoPanelView = infoPanel.GetComponent<UnitInfoPanelView>();
					_infoPanelView.basicView.healthBar.SetUnitInfoHealthbar();
					_infoPanelView.basicView.healthBar.healthBarAlignment = UnitHealthBarView.HealthBarAlignment.Left;
				}
				return _infoPanelView;
			}
		}

		public DamageExchangeInfoPanelView damageExchangeInfoPanelView
		{
			get
			{
				if(_damageExchangeInfoPanelView == null)
				{
					GameObject damageExchangeInfoPanel = NGUITools.AddChild(damageExchangePanelAnchor, damageExchangeInfoPanelPrefab);
					_damageExchangeInfoPanelView = damageExchangeInfoPanel.GetComponent<DamageExchangeInfoPanelView>();
				}
				return _damageExchangeInfoPanelView;
			}
		}
		
		/// <summary>
		/// Shares infoPanelAnchor with the info panel. The dismiss click listener is added only
		/// when the panel is created, so it is not registered twice.
		/// </summary>
		public UnitDeathCelebrationView unitDeathCelebrationView
		{
			get
			{
				if(_unitDeathCelebrationView == null)
				{
					GameObject unitDeathCelebrationLabel = NGUITools.AddChild(infoPanelAnchor, unitDeathCelebrationPrefab);
					_unitDeathCelebrationView = unitDeathCelebrationLabel.GetComponent<UnitDeathCelebrationView>();
							
					_unitDeathCelebrationView.GetComponent<UIWidget>().SetAnchor(gameObject, 0, 0, 0, 0);
					_unitDeathCelebrationView.GetComponent<UIWidget>().SetAnchor(null);

					_unitDeathCelebrationView.dismissInputDetectable.inputClickSignal.AddListener(_unitDeathCelebrationView.OnDismissClicked);
				}
				return _unitDeathCelebrationView;
			}
		}

		Camera matchHudCamera;
		GameObject tapUnitGameObject;

		public UIWidget dialogContainer;
		public LocalizedLabel dayLabel;

		public void SetHudVisibilityState(bool newState)
		{
			m_hudContainer.SetActive(newState);
		}

		/// <summary>
		/// true shows the replay set and hides the other set. false does the reverse.
		/// </summary>
		public void SetHudToReplayState(bool visible)
		{
			for(int i = 0; i < m_visibleDuringReplay.Length; ++i)
			{
				GameObject go = m_visibleDuringReplay[i];
				go.SetActive(visible);
			}

			for(int i = 0; i < m_hiddenDuringReplay.Length; ++i)
			{
				GameObject go = m_hiddenDuringReplay[i];
				go.SetActive(!visible);
			}
		}

		/// <summary>
		/// null destroys the arrow and forgets it. Otherwise the arrow is created once under the
		/// HUD container and reused. The HUD camera is fetched once and set so its events go to
		/// colliders.
		/// </summary>
		public void PointToTile(Vector3? worldPos, string labelText)
		{
			if(worldPos == null)
			{
				if(tapUnitGameObject != null)
				{
					NGUITools.Destroy(tapUnitGameObject);
					tapUnitGameObject = null;
				}
			}
			else
			{
				if(tapUnitGameObject == null)
				{
					tapUnitGameObject = NGUITools.AddChild(m_hudContainer, tapUnitPrefab);
				}

				if(matchHudCamera == null)
				{
					matchHudCamera = matchCameraService.hudCamera;
					matchHudCamera.GetComponent<UICamera>().eventsGoToColliders = true;
				}

				tapUnitGameObject.SetActive(true);
				// The world position goes to screen space through the match camera, gets
				// m_indicatorOffset added in screen space, and is then turned into HUD world
				// space. The arrow keeps its own z.
				Vector2 cameraPos = (Vector2)matchCameraService.matchCamera.WorldToScreenPoint(worldPos.Value);
				cameraPos = (Vector2)matchHudCamera.ScreenToWorldPoint(cameraPos + m_indicatorOffset);
				tapUnitGameObject.transform.position = new Vector3(cameraPos.x, cameraPos.y, tapUnitGameObject.transform.position.z);

				LocalizedLabel loc = tapUnitGameObject.GetComponentInChildren<LocalizedLabel>();
				loc.SetLabel(labelText);
			}
		}
	}
}
