/*
 * Reports its parent node's value, or a value taken from action params under the slot's own name.
 */
using System;
using RalveZa.Spark.Impl;

namespace RalveZa.Spark.Data
{
	public class SparkNodeOutputSlot<T> : BaseSparkNodeOutputSlot
	{
		private T value;
		private bool overrideSet;

		public SparkNodeOutputSlot():base()
		{
		}

		public override Type GetSlotType()
		{
			return typeof(T);
		}

		public override void SetOverrideValue(SparkActionParams actionParams)
		{
			value = actionParams.GetParam<T>(name);
			// Once set, every later GetValue returns the stored parameter instead of evaluating
			// the parent; this class cannot clear the flag.
			overrideSet = true;
		}

		public T GetValue()
		{
			T result;

			if (overrideSet)
			{
				result = value;
			}
			else
			{
				result = ((SparkNode<T>)parent).GetValue();
			}

			generatedValue = result;

			return result;
		}

	}
}
