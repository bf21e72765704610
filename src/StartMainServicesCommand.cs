/*
 * Initialises the input service first, then the cloud player-prefs service. The cloud service gets
 * a collection holding only the session-token key.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using System.Collections.Generic;

namespace RalveZa
{
	public class StartMainServicesCommand : Command
	{
		[Inject]
		public IInputService inputService { get; set;}

		[Inject]
		public ICloudPlayerPrefsService cloudService { get; set;}

		public override void Execute()
		{
			Logger.Log("StartMainServicesCommand");

			// Input should go first
			inputService.Init();

			// Adding a PlayerPrefsString to this list adds it to the collection handed to the
			// cloud service.
			var cloudKeys = new List<PlayerPrefsString>() { PlayerPrefsString.TURBO_SESSION_TOKEN };
			PlayerPrefsCollection cloudServiceData = new PlayerPrefsCollection(cloudKeys);
			cloudService.Init(cloudServiceData);
		}
	}
}
