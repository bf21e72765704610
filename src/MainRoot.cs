/*
 * Bootstraps the app: on Awake it first posts an app-load-start analytics record, then keeps its
 * game object alive across scene loads and creates and starts MainContext. The analytics request
 * runs asynchronously, so context startup does not wait for it. When the request finishes,
 * OnRequestComplete parses the response against the request object stored in the field.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.command.api;
using BestHTTP;
using BestHTTP.Forms;

namespace RalveZa
{
public class MainRoot: ContextView 
{
	/// <summary>
	/// Kept as a field so the completion callback can parse the response against the same request.
	/// </summary>
	private SendAnalyticsRequestVO requestVO;

	public MainRoot()
		:base()
	{
	}

	private void Awake()
	{
		SendAnalytics();
		GameObject.DontDestroyOnLoad(this.transform.gameObject);
		context = new MainContext(this, true);
		context.Start();
	}

	private void Update()
	{
	}

	private void SendAnalytics()
	{
		requestVO = new SendAnalyticsRequestVO();
		AppLoadStartAnalyticsRecord record = new AppLoadStartAnalyticsRecord();
		requestVO.records = new List<AnalyticsRecord>{record};
		HTTPRequest request = new HTTPRequest(new System.Uri(GameProperties.serverUrl + requestVO.method), HTTPMethods.Post, OnRequestComplete);
		HTTPUrlEncodedForm form = new HTTPUrlEncodedForm();
		Dictionary<string, string> data = NetworkUtil.CreatePostData<SendAnalyticsResponseVO>(requestVO, null);
        // Each key/value pair of the post data becomes one url-encoded form field.
        foreach(KeyValuePair<string, string> entry in data)
        {
            form.AddField(entry.Key, entry.Value);
        }
		request.SetForm(form);
		request.Send();
	}
	private void OnRequestComplete(HTTPRequest request, HTTPResponse response)
	{
		// With a null response, nothing is parsed or logged.
		if (response!=null)
		{

			try 
			{
				NetworkUtil.ParseResponse<SendAnalyticsResponseVO>(response.DataAsText, requestVO);
			}
			catch(System.Exception e)
			{
				// Parse failures are logged along with the raw body and stack trace, not rethrown.
				Logger.Error(e.Message);
				Logger.Error(response.DataAsText);
				Logger.Error(e.StackTrace);
			}
		}       
        
	}
}
}
