// Plain stand-in for CodeStage Advanced FPS Counter's AFPSCounter component (CodeStage.AdvancedFPSCounter): the on-screen FPS, memory and device counter; it keeps the settings the game gives it and counts and draws nothing.
using CodeStage.AdvancedFPSCounter.Labels;
using UnityEngine;

namespace CodeStage.AdvancedFPSCounter
{
	public class AFPSCounter : MonoBehaviour
	{
		public OperationMode OperationMode { get; set; } = OperationMode.Normal;

		public readonly FPSCounterData fpsCounter = new FPSCounterData();

		public readonly MemoryCounterData memoryCounter = new MemoryCounterData();

		public readonly DeviceInfoCounterData deviceInfoCounter = new DeviceInfoCounterData();
	}

	/// <summary>Settings shared by the three counters: shown or not, and the screen corner of its label.</summary>
	public abstract class BaseCounterData
	{
		public bool Enabled { get; set; } = true;

		public LabelAnchor Anchor { get; set; } = LabelAnchor.UpperLeft;
	}

	public class FPSCounterData : BaseCounterData
	{
		public bool Average { get; set; }

		public bool Milliseconds { get; set; }

		public bool MinMax { get; set; }
	}

	public class MemoryCounterData : BaseCounterData
	{
		public bool Precise { get; set; }

		public bool Allocated { get; set; }

		public bool MonoUsage { get; set; }

		public bool Total { get; set; }
	}

	public class DeviceInfoCounterData : BaseCounterData
	{
		public bool CpuModel { get; set; }

		public bool GpuModel { get; set; }

		public bool RamSize { get; set; }

		public bool ScreenData { get; set; }
	}
}
