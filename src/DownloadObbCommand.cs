using strange.extensions.command.impl;
using RalveZa;

namespace RalveZa
{
	public class DownloadObbCommand : Command
	{
		public override void Execute()
		{
			Logger.Log ("DownloadObbCommand");

			// Only runs on Android with a known expansion file path; everywhere else the command
			// does nothing.
			if(GooglePlayDownloader.RunningOnAndroid())
			{
				string expPath = GooglePlayDownloader.GetExpansionFilePath();

				if(expPath != null)
				{
					string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
					string patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);

					// Starts a download when no main OBB is found at the expansion path. The patch
					// path is read but does not affect this choice.
					if(mainPath == null)
					{
						GooglePlayDownloader.FetchOBB();
					}
				}
			}
		}
	}
}
