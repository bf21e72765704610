/*
 * Loads localization data from file and then the locale, through two chained callbacks, and holds
 * the command until the second one finishes. LocalizationDataComplete starts the locale load
 * whatever its own result was. LocaleDataComplete passes the locale result to CheckCompleteStatus,
 * which logs success or the error status and releases the command in both cases.
 */
namespace RalveZa
{
	////////////////////////////////////////////////////////////////////////
    public class LoadLocalizationDataCommand : strange.extensions.command.impl.Command
    {
        public LoadLocalizationDataCommand() : base()
		{
		}

        #region Properties		
		[Inject]
		public ILocalizationDataProvider localizationData {get; set;}
		#endregion
		
		#region Public		
		public override void Execute()
		{
			Logger.Log("LoadLocalizationDataCommand");

			localizationData.Init(GameDataType.FILE, LocalizationDataComplete);

			Retain();
		}
		#endregion

		#region Private
		private void LocalizationDataComplete(bool ok, string status)
		{
			localizationData.LoadLocale(LocaleDataComplete);
		}

		private void LocaleDataComplete(bool ok, string status)
		{
			CheckCompleteStatus("localeData", ok, status);
		}

		private void CheckCompleteStatus(string dataName, bool ok, string status)
		{
			if(ok) Logger.Log("'" + dataName + "' Data Complete.", GameLoggerLevel.DATA_PROVIDER);
			else Logger.Error("Error loading '" + dataName + "': " + status);

			Logger.Log("Localization Data Complete", GameLoggerLevel.DATA_PROVIDER);
			Release();
		}
		#endregion
    }
}
