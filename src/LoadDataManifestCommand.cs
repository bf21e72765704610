/*
 * Loads the data manifest from local persistent storage or from a URL, chosen by
 * GameProperties.dataUseLocal. The command stays open until the provider reports back.
 * OnManifestFileDataComplete logs the outcome, sends the completion analytics state only on
 * success, and releases the command either way.
 */
using UnityEngine;

namespace RalveZa
{
	////////////////////////////////////////////////////////////////////////
    public class LoadDataManifestCommand : strange.extensions.command.impl.Command
    {
        public LoadDataManifestCommand() : base()
		{
		}

        #region Properties	
		[Inject]
		public IManifestFileDataProvider manifestFileData {get; set;}

		[Inject]
		public SendAppLoadAnalyticsSignal sendAppLoadAnalyticsSignal {get; set;}
		#endregion

		#region Public		
		public override void Execute()
		{
			Logger.Log("LoadDataManifestCommand");

			var dataType = GameProperties.dataUseLocal ? GameDataType.FILE : GameDataType.URL;
			if (GameProperties.dataUseLocal) Logger.Warn("Loading manifest and data from local persistent folder: " + Application.persistentDataPath);

			manifestFileData.Init(dataType, OnManifestFileDataComplete);

			sendAppLoadAnalyticsSignal.Dispatch(AppLoadAnalyticsState.DATA_MANIFEST_INIT);

			// Keeps the command alive after Execute returns, so the next command waits for
			// OnManifestFileDataComplete.
			Retain();
		}
		#endregion

		#region Private
		private void OnManifestFileDataComplete(bool ok, string status)
		{
			if (ok) {
				Logger.Log("'manifestFileData' Complete.");
				sendAppLoadAnalyticsSignal.Dispatch(AppLoadAnalyticsState.DATA_MANIFEST_COMPLETE);
			} else {
				Logger.Error("Error loading 'manifestFileData': " + status);
			}
			// Released on both outcomes, so a failed load still lets the command sequence
			// continue.
			Release();
		}
		#endregion
    }
}
