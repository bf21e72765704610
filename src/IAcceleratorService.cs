/*
 * Declares an accelerator service that keeps accelerators grouped by type, exposes them as
 * products, and reports for each type whether one is active, its modifier and its timing.
 */
using System.Collections.Generic;

namespace RalveZa
{
	/** <summary>Service for managing accelerators that boost currency and XP gains.</summary> */
	public interface IAcceleratorService
	{
		void Init();
		void RebuildAcceleratorData();
		List<ProductEntryVO> GetAcceleratorProducts();
		ProductEntryVO GetInstantBuyAccelerator(EAcceleratorType type);
		void AddAccelerators(List<ItemVO> items);
		Dictionary<string, Accelerator> GetAccelerators(EAcceleratorType type);
		bool IsActive(EAcceleratorType type);
		float GetModifier(EAcceleratorType type);
		/// <summary>
		/// Time left is a remaining duration, while the end time returned by the next method is a
		/// point in time.
		/// </summary>
		long GetLongestTimeLeft(EAcceleratorType type);
		long GetLongestEndTime(EAcceleratorType type);
	}
}
