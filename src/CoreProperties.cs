using CodeStage.AdvancedFPSCounter;
using CodeStage.AdvancedFPSCounter.Labels;

namespace RalveZa
{
	/// <summary>
	/// Core settings shared by the game and its tools: the debug and pause flags, and the settings
	/// of the FPS, memory and device counter. GameProperties fills them from the settings files.
	/// </summary>
	public static class CoreProperties
	{
		public static bool debug { get; set; }
		public static bool gamePaused { get; set; }

		public static bool counterEnabled { get; set; }
		public static OperationMode counterOperationMode { get; set; }

		public static LabelAnchor counterFpsAnchor { get; set; }
		public static bool counterFpsShowAverage { get; set; }
		public static bool counterFpsShowMilliseconds { get; set; }
		public static bool counterFpsShowMinMax { get; set; }

		public static bool counterMemoryEnabled { get; set; }
		public static LabelAnchor counterMemoryAnchor { get; set; }
		public static bool counterMemoryPrecise { get; set; }
		public static bool counterMemoryAllocated { get; set; }
		public static bool counterMemoryMono { get; set; }
		public static bool counterMemoryTotal { get; set; }

		public static bool counterDeviceEnabled { get; set; }
		public static LabelAnchor counterDeviceAnchor { get; set; }
		public static bool counterDeviceCpu { get; set; }
		public static bool counterDeviceGpu { get; set; }
		public static bool counterDeviceRam { get; set; }
		public static bool counterDeviceScreen { get; set; }
	}
}
