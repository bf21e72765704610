/*
 * Describes an input slot before it exists: its name, its multiplicty, and the value type T that
 * GetInputSlotType reports. SparkNode.GenerateInputSlots returns these, and GetInputSlotSetup
 * searches them by name.
 */
using System;

namespace RalveZa.Spark.Data
{
	public abstract class SparkNodeInputSlotSetup
	{
		public abstract Type GetInputSlotType();
		public SparkNodeInputSlotSetup(string name, SlotMultiplicityType multiplicty)
		{
			this.name = name;
			this.multiplicty = multiplicty;
		}

		public string name { get; protected set; }
		public SlotMultiplicityType multiplicty { get; protected set; }
	}

	public class SparkNodeInputSlotSetup<T> : SparkNodeInputSlotSetup
	{
		public SparkNodeInputSlotSetup(string name, SlotMultiplicityType multiplicty) : base(name, multiplicty)
		{

		}

		public override Type GetInputSlotType()
		{
			return typeof(T);
		}
	}
}
