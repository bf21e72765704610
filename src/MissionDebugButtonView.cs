/*
 * A debug button that starts a pass-and-play match for the map named by mapId. Awake caches the
 * required InputDetectable, Start subscribes to its click signal, and OnDestroy unsubscribes. A
 * click looks up the map and then its default match settings, and asks the match service to create
 * the match. On success the match is loaded as the current match; otherwise the error response is
 * shown.
 */
namespace RalveZa
{
	using strange.extensions.mediation.impl;
    using UnityEngine;

    [RequireComponent(typeof(InputDetectable))]
    public class MissionDebugButtonView : View
    {
        public string mapId;
        InputDetectable input;

		[Inject]
		public IMessageService messageService { get; set; }

		[Inject]
        public IVersionedKeyedGameDataProvider<MatchSettingsVO> matchSettingsData { get; set; }

		[Inject]
        public IVersionedKeyedGameDataProvider<MapVO> mapData { get; set; }

		[Inject]
        public IMatchService matchService { get; set; }

        [Inject]
        public ICurrentMatchService currentMatchService { get; set; }

        protected override void Awake()
		{
			base.Awake();
		   
            input = GetComponent<InputDetectable>();
		}

        protected override void Start()
        {
            base.Start();

            input.inputClickSignal.AddListener(OnButtonClicked);
        }
        
        protected override void OnDestroy()
        {
        	input.inputClickSignal.RemoveListener(OnButtonClicked);

            base.OnDestroy();
        }

        void OnButtonClicked(InputDetectable inputDetectable)
        {
			// Both lookups go through the injected providers' indexers, so mapId and the map's
			// default_settings_id must name known entries.
			MapVO mapVO = mapData[mapId];
			MatchSettingsVO matchSettingsVO = matchSettingsData[mapVO.default_settings_id];

			matchService.CreatePassAndPlayMatch(mapId, matchSettingsVO, delegate(MatchVO match) {
                currentMatchService.LoadCurrentMatch(match);
			}, delegate(string response) {
				messageService.ShowError(response, true);
			});
        }
    }
}
