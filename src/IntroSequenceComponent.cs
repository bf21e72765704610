using System;
using System.Collections;
using System.Collections.Generic;
using BestHTTP;
using BestHTTP.Forms;
using UnityEngine;

namespace RalveZa
{
    public class IntroSequenceComponent : MonoBehaviour
    {
        public UITexture turboLogo;
        public UITexture dravavikLogo;
        public Texture cyletixLogo;
        public Animator turboLogoAnimator;

        private bool showVideo;

        SendAnalyticsRequestVO requestVO;
        bool loadLevel = true;

        private void OnEnable()
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }

        private void OnDisable()
        {
            turboLogo.mainTexture = null;
            dravavikLogo.mainTexture = null;

            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }

        private void Update()
        {
            if (showVideo)
            {
#if     UNITY_ANDROID
                string videoPath = "Turbo_Logo_LD.mp4";
#else
                string videoPath = "Turbo_Logo_LD.mp4";
#endif
                showVideo = true;

#if     UNITY_ANDROID
                videoPath = "Turbo_Logo_LD.mp4";
#else
                videoPath = "Turbo_Logo_LD.mp4";
#endif
                Logger.Log("videoPath" + videoPath );
                if (showVideo)
                {                
                    StartCoroutine(PlayVideo(videoPath));
                }

                showVideo = false;
            }
            else if (loadLevel)
            {
                loadLevel = false;
            }
        }

        private IEnumerator PlayVideo(string videoPath)
        {
            Logger.Log("Video init");
            SendAnalytics(AppLoadAnalyticsState.INTRO_VIDEO_INIT);
            Handheld.PlayFullScreenMovie(videoPath, Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFill);
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            Logger.Log("Video complete");
            SendAnalytics(AppLoadAnalyticsState.INTRO_VIDEO_COMPLETE);
        }

        private void SendAnalytics(AppLoadAnalyticsState state)
        {
            requestVO = new SendAnalyticsRequestVO();
            
            var records = new List<AnalyticsRecord>
                          {
                              new AppLoadAnalyticsRecord(state)
                          };
            requestVO.records = records;

            HTTPRequest request = new HTTPRequest(new Uri(GameProperties.serverUrl + requestVO.method), HTTPMethods.Post, OnRequestComplete);

            var form = new HTTPUrlEncodedForm();
            Dictionary<string, string> postData = NetworkUtil.CreatePostData<SendAnalyticsResponseVO>(requestVO, null);
            foreach (var entry in postData)
            {
                form.AddField(entry.Key, entry.Value);
            }
            request.SetForm(form);
            request.Send();
        }

        private void OnRequestComplete(HTTPRequest request, HTTPResponse response)
        {
            if (response != null)
            {
                try
                {
                    NetworkUtil.ParseResponse<SendAnalyticsResponseVO>(response.DataAsText, requestVO);
                }
                catch (Exception e)
                {
                    Logger.Error(e.Message);
                    Logger.Error(response.DataAsText);
                    Logger.Error(e.StackTrace);
                }
            }
        }
    }
}
