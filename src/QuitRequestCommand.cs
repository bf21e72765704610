/*
 * On Android, asks the player in a native Yes/No dialog whether to quit and keeps the command
 * retained until the dialog answers. A Yes quits the application. On other platforms the command
 * does nothing.
 */
using UnityEngine;
using System.IO;
using strange.extensions.command.impl;

namespace RalveZa
{
    public class QuitRequestCommand : Command
    {
		private const string ANDROID_TITLE = "Quit Dravavik ?";
		private const string ANDROID_MESSAGE = "";
		private const string ANDROID_YES = "Yes";
		private const string ANDROID_NO = "No";

		public QuitRequestCommand()
        {
        }
        
        public override void Execute()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                Android_Execute();
            }
        }

		private void Android_Execute()
		{
			AndroidDialog dialog = AndroidDialog.Create (ANDROID_TITLE, string.Empty, ANDROID_YES, ANDROID_NO);
			dialog.OnComplete += OnAndroidQuit;
			Retain ();
		}

		private void OnAndroidQuit(AndroidDialogResult result)
		{
			if (result == AndroidDialogResult.YES) 
			{
				Logger.Debug("Quit App!"); 
				Application.Quit();
			} 

			// Released for either answer, which ends the wait started in Android_Execute.
			Release ();
		}
    }
}
