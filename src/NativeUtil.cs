/*
 * Wraps native dialogs, messages and store links behind one API that branches on
 * Application.platform. On Android and iOS it builds the platform dialog class and forwards its
 * completion to the caller. On any other platform it logs an error; dialogs and messages then
 * invoke the callback at once as if OK were chosen. Store URLs and app ids come from
 * GameProperties and BundleVersion, and the app id is an empty string on unsupported platforms.
 */
using UnityEngine;
using System;

namespace RalveZa
{
    public static class NativeUtil
    {
        public static void CreateNativeDialog(string title, string message, string ok, string cancel, Action<NativeDialogResult> callback)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidDialog d = AndroidDialog.Create(title, message, ok, cancel);
                // The cast maps results by underlying numeric value, so the platform result enums
                // must line up with NativeDialogResult.
                d.OnComplete += (AndroidDialogResult result) => { callback((NativeDialogResult)result); };
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                IOSDialog d = IOSDialog.Create(title, message, ok, cancel);
                d.OnComplete += (IOSDialogResult result) => { callback((NativeDialogResult)result); };

            }else{
                RalveZa.Logger.Error(String.Format("Platform '{0}' not supported. Pretend we just showed you a dialog '{1}' '{2}' '{3}/{4}'.", Application.platform, title, message, ok, cancel));

                // Reporting OK right away lets calling flows continue in the editor or on desktop.
                if (callback != null) callback(NativeDialogResult.OK);
            }
        }

        public static void CreateNativeMessage(string title, string message, string ok, Action callback=null)
        {
            // Android, show our message and get the result
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidMessage d = AndroidMessage.Create(title, message, ok);

                // Assigned with =, so it replaces any handler already set on the message.
                if (callback != null)
                    d.OnComplete = callback;

            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                IOSMessage d = IOSMessage.Create(title, message, ok);
                if (callback != null)
                    d.OnComplete = callback;

            }else{
                RalveZa.Logger.Error(String.Format("Platform '{0}' not supported. Pretend we just showed you a message '{1}' '{2}' '{3}'.", Application.platform, title, message, ok));

                // Called synchronously, before this method returns.
                if (callback != null) callback();
            }
        }

        public static void OpenAppStoreLink()
        {
			if (Application.platform == RuntimePlatform.Android)
            {
				Application.OpenURL(GameProperties.androidGooglePlayStoreUrl);
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
				Application.OpenURL(GameProperties.iosItunesStoreUrl);
            }else{
            	RalveZa.Logger.Error(String.Format("App store links for platform '{0}' are not supported.", Application.platform));
			}
        }

		public static string GetCurrentAppId()
		{

			if (Application.platform == RuntimePlatform.Android)
			{
				// Android reports the bundle identifier while iOS reports the store id, so the two
				// results differ in format.
				return BundleVersion.identifier;
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				return GameProperties.iosItunesId;
			}else{
            	RalveZa.Logger.Error(String.Format("App IDs for platform '{0}' are not supported.", Application.platform));
			}

			// Reached only on unsupported platforms.
			return string.Empty;
		}
    }
}
