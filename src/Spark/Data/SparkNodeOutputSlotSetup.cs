/*
 * Describes an output slot by name and value type. The name defaults to Result, the same name
 * SparkNode<T> gives its output.
 */
using System;

namespace RalveZa.Spark.Data
{
	public abstract class SparkNodeOutputSlotSetup
	{
		public string name;

		protected SparkNodeOutputSlotSetup(string name)
		{
			this.name = name;
		}

		public abstract Type GetOutputSlotType();
	}

	public class SparkNodeOutputSlotSetup<T> : SparkNodeOutputSlotSetup
	{
		public SparkNodeOutputSlotSetup(string name = "Result")
			: base(name)
		{

		}

		public override Type GetOutputSlotType()
		{
			return typeof(T);
		}
	}
}
