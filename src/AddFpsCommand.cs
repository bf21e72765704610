using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using CodeStage.AdvancedFPSCounter;

namespace RalveZa
{
	/// <summary>
	/// Adds the FPS, memory and device counter under the context view when the settings enable
	/// it, set up from CoreProperties. A second dispatch reconfigures the same counter.
	/// </summary>
	public class AddFpsCommand : Command
	{
		/// <summary>
		/// This name is how a later dispatch finds the counter it made earlier, so it must stay
		/// unique among the context view's children.
		/// </summary>
		public const string COUNTER_OBJECT_NAME = "core.fpsCounter";

		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }

		public override void Execute()
		{
			// When the counter is disabled, nothing is created or changed, and a counter made by
			// an earlier dispatch is left as it is.
			if (!CoreProperties.counterEnabled)
			{
				return;
			}

			// Looking up the child first keeps a second dispatch from adding a second counter
			// object.
			Transform counterTransform = contextView.transform.FindChild(COUNTER_OBJECT_NAME);
			GameObject counterObject;
			if (counterTransform != null)
			{
				counterObject = counterTransform.gameObject;
			}
			else
			{
				counterObject = new GameObject(COUNTER_OBJECT_NAME);
				counterObject.transform.parent = contextView.transform;
			}

			// The component is looked up before it is added, so a reused object never gets a
			// second AFPSCounter.
			AFPSCounter counter = counterObject.GetComponent<AFPSCounter>();
			if (counter == null)
			{
				counter = counterObject.AddComponent<AFPSCounter>();
			}

			// Every setting is written on each run, so changes made to CoreProperties take effect
			// on the next dispatch.
			counter.OperationMode = CoreProperties.counterOperationMode;

			counter.fpsCounter.Anchor = CoreProperties.counterFpsAnchor;
			counter.fpsCounter.Average = CoreProperties.counterFpsShowAverage;
			counter.fpsCounter.Milliseconds = CoreProperties.counterFpsShowMilliseconds;
			counter.fpsCounter.MinMax = CoreProperties.counterFpsShowMinMax;

			counter.memoryCounter.Enabled = CoreProperties.counterMemoryEnabled;
			counter.memoryCounter.Anchor = CoreProperties.counterMemoryAnchor;
			counter.memoryCounter.Precise = CoreProperties.counterMemoryPrecise;
			counter.memoryCounter.Allocated = CoreProperties.counterMemoryAllocated;
			counter.memoryCounter.MonoUsage = CoreProperties.counterMemoryMono;
			counter.memoryCounter.Total = CoreProperties.counterMemoryTotal;

			counter.deviceInfoCounter.Enabled = CoreProperties.counterDeviceEnabled;
			counter.deviceInfoCounter.Anchor = CoreProperties.counterDeviceAnchor;
			counter.deviceInfoCounter.CpuModel = CoreProperties.counterDeviceCpu;
			counter.deviceInfoCounter.GpuModel = CoreProperties.counterDeviceGpu;
			counter.deviceInfoCounter.RamSize = CoreProperties.counterDeviceRam;
			counter.deviceInfoCounter.ScreenData = CoreProperties.counterDeviceScreen;
		}
	}
}
