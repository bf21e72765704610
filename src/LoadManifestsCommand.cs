/*
 * Asks the server for the app manifests, which carry base URLs, manifest URLs and variation maps
 * for data and bundles, and stores them in GameProperties. The request sends the data branch, the
 * bundle branch read from a Resources text asset and the runtime build target. It needs no session
 * token and runs at immediate priority. The command is retained until either callback releases it;
 * on failure or an empty reply the existing GameProperties values stay in place.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
	////////////////////////////////////////////////////////////////////////
    public class LoadManifestsCommand : strange.extensions.command.impl.Command
    {
        public LoadManifestsCommand() : base() { }

        #region Properties
		[Inject]
		public INetworkService networkService { get; set; }

		[Inject]
		public SendAppLoadAnalyticsSignal sendAppLoadAnalyticsSignal { get; set; }
		#endregion

		#region Public
		public override void Execute()
		{
			Logger.Log("LoadManifestsCommand");

			var itemRequestVO = new GetItemRequestVO(null, null, null, null, new List<string> { "get-app-manifests" } );
			itemRequestVO.session_data.Add("app_manifest_data_branch", GameProperties.dataBranch);
			itemRequestVO.session_data.Add("app_manifest_bundle_branch", (Resources.Load("Data/git_branch") as TextAsset).text);
			itemRequestVO.session_data.Add("app_manifest_bundle_platform", BundleUtil.GetRuntimePlaformToBuildTarget(Application.platform));

			itemRequestVO.SetRequiresSessionToken(false);
			itemRequestVO.priority = NetworkRequestPriority.IMMEDIATE;

			itemRequestVO.onSuccess = response =>
			{
				sendAppLoadAnalyticsSignal.Dispatch(AppLoadAnalyticsState.SERVER_MANIFESTS_COMPLETE);

				if(response.items == null || response.items.Count == 0)
				{
					// just continue with default url and directory information...
					Logger.Error("Manifest items empty.");
				}
				else
				{
					// Tags are tested in a fixed order, so an item carrying several tags sets only
					// the first field it matches; a later item with the same tag overwrites an
					// earlier one.
					foreach (var manifestItem in response.items)
					{
						if (manifestItem.tag_ids.Contains("app_data_base_url"))
						{
							GameProperties.dataBaseUrl = manifestItem.data;
						}
						else if (manifestItem.tag_ids.Contains("app_data_manifest_url"))
						{
							GameProperties.dataManifestUrl = manifestItem.data;
						}
						else if (manifestItem.tag_ids.Contains("app_data_variations"))
						{
							// The item's data is a JSON object whose values are all strings; it
							// replaces the whole variations map.
							GameProperties.dataVariations = JsonConvert.DeserializeObject<Dictionary<string, string>>(manifestItem.data);
						}
						else if (manifestItem.tag_ids.Contains("app_data_config_url"))
						{
							GameProperties.dataConfigUrl = manifestItem.data;
						}
						else if (manifestItem.tag_ids.Contains("app_bundle_base_url"))
						{
							GameProperties.bundleBaseUrl = manifestItem.data;
						}
						else if (manifestItem.tag_ids.Contains("app_bundle_manifest_url"))
						{
							GameProperties.bundleManifestUrl = manifestItem.data;
						}
						else if (manifestItem.tag_ids.Contains("app_bundle_variations"))
						{
							GameProperties.bundleVariations = JsonConvert.DeserializeObject<Dictionary<string, string>>(manifestItem.data);
						}
					}
				}

				// Sent after the completion state, once all fields are applied; the failure path
				// sends neither.
				sendAppLoadAnalyticsSignal.Dispatch(AppLoadAnalyticsState.SERVER_MANIFESTS_INIT);

				Release();
			};

			itemRequestVO.onFailure = response =>
			{
				// just continue with default url and directory information, as with empty manifest items...
				Logger.Error("Manifest request failed.");
				Release();
			};

			networkService.ExecuteRequest(itemRequestVO);

			Retain();
		}
		#endregion
    }
}
