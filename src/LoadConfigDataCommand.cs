/*
 * Loads the config game data over WWW and applies it to GameProperties. Execute starts Init with a
 * callback and retains. The callback parses the raw data into properties, loads them, logs success
 * or the error status, and releases. The properties are parsed and loaded even when ok is false.
 */
using strange.extensions.command.impl;
using RalveZa;
using System.Collections.Generic;

namespace RalveZa
{
	public class LoadConfigDataCommand : Command
	{
		[Inject]
		public IGameDataProvider configData { get; set; }
		
		public override void Execute()
		{
			Logger.Log ("LoadConfigDataCommand");
			configData.Init(GameDataType.WWW, delegate (bool ok, string status) {
				ConfigDataComplete(ok, status);
			});
			Retain ();
		}
		
		private void ConfigDataComplete(bool ok, string status)
		{
			// The raw data is parsed and loaded before ok is checked.
			Dictionary<string, string> configProperties = GameProperties.ParseProperties (configData.GetRawData ());
			GameProperties.Load (configProperties);
			
			CheckCompleteStatus ("configData", ok, status);
		}
		
		private void CheckCompleteStatus(string dataName, bool ok, string status)
		{
			if (ok) {
				Logger.Log("'" + dataName + "' Data Complete.", GameLoggerLevel.DATA_PROVIDER);
			}
			else {
				Logger.Error("Error loading '" + dataName + "': " + status);
			}
			
			// Release is reached on both the success and error branches, so a load error still
			// ends the command normally rather than through Fail.
			Release();
		}
	}
}
