/*
 * Debug button that logs a line and asks the bundle service to reload its manifest on each click;
 * the listener is added in Start and removed on destroy.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{
	public class DebugReloadBundleManifestView : View
	{
		private InputDetectable input;
		
		[Inject]
		public IBundleService bundleService { get; set; }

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

		private void OnButtonClicked(InputDetectable inputDetectable)
		{
			Debug.Log("Reloading bundle manifest");
			bundleService.ReloadManifest();
		}
	}
}
