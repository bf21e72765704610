/*
 * Creates a "Chartboost" object under the context view and adds the Chartboost SDK component to
 * it. DontDestroyOnLoad keeps that object through scene loads.
 */
using System;
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using ChartboostSDK;

namespace RalveZa
{
	public class StartChartboostCommand : Command
	{
		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }

		public override void Execute()
		{
			Logger.Log("StartChartboostCommand");

			GameObject Chartboost = new GameObject("Chartboost");
			Chartboost.transform.parent = contextView.transform;
			UnityEngine.Object.DontDestroyOnLoad(Chartboost);
			Chartboost.AddComponent<Chartboost>();
		}
		
	}
}
