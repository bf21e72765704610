using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace RalveZa.Tests
{
	public class BoostTimerTests
	{
		/// <summary>One soft currency booster ending at endTime, read against a server clock the test moves.</summary>
		class OneBooster : IAcceleratorService
		{
			public long now;
			public long endTime;
			public long GetLongestTimeLeft(EAcceleratorType type) { return type == EAcceleratorType.SoftCurrency ? Math.Max(0, endTime - now) : 0; }
			public long GetLongestEndTime(EAcceleratorType type) { return endTime; }
			public void Init() { }
			public void RebuildAcceleratorData() { }
			public List<ProductEntryVO> GetAcceleratorProducts() { return new List<ProductEntryVO>(); }
			public ProductEntryVO GetInstantBuyAccelerator(EAcceleratorType type) { return null; }
			public void AddAccelerators(List<ItemVO> items) { }
			public Dictionary<string, Accelerator> GetAccelerators(EAcceleratorType type) { return new Dictionary<string, Accelerator>(); }
			public bool IsActive(EAcceleratorType type) { return GetLongestTimeLeft(type) > 0; }
			public float GetModifier(EAcceleratorType type) { return 0f; }
		}

		[Fact]
		public void TimerCountsDownTheBoostAndHidesWhenItEnds()
		{
			EngineLoop.Reset();
			// Labels pick their font by language, so one (with no strings) is loaded.
			Localization.loadFunction = language => new byte[0];
			Localization.language = "English";
			var booster = new OneBooster { now = 1000000, endTime = 1000000 + 3723000 };

			GameObject go = new GameObject("boost timer");
			BoostTimerView view = go.AddComponent<BoostTimerView>();
			view.timerContainer = new GameObject("container");
			view.timerLabel = new GameObject("label").AddComponent<LocalizedLabel>();
			BoostTimerMediator mediator = go.AddComponent<BoostTimerMediator>();
			mediator.view = view;
			mediator.acceleratorService = booster;
			mediator.updateBoostTimerSignal = new UpdateBoostTimerSignal();
			mediator.OnRegister();

			Assert.Equal(3723000, view.timeLeft);
			Assert.Equal("01:02:03", view.timerLabel.localizedText);
			Assert.True(view.timerContainer.activeSelf);

			// A second of server time passes: the next refresh, a second of frames later, shows it.
			booster.now += 1000;
			EngineLoop.RunFrames(31);
			Assert.Equal("01:02:02", view.timerLabel.localizedText);

			// The last half second still reads as a whole one.
			booster.now = booster.endTime - 500;
			mediator.updateBoostTimerSignal.Dispatch();
			Assert.Equal("00:00:01", view.timerLabel.localizedText);

			booster.now = booster.endTime;
			mediator.updateBoostTimerSignal.Dispatch();
			Assert.Equal(0, view.timeLeft);
			Assert.False(view.timerContainer.activeSelf);
		}
	}
}
