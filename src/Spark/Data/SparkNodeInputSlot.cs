/*
 * An input slot typed to T that yields either its stored value or the values of connected output
 * slots.
 */
using System;
using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	public class SparkNodeInputSlot<T> : BaseSparkNodeInputSlot
	{
		/// <summary>
		/// Used only when nothing is connected; Init resets it to default(T).
		/// </summary>
		public T value;

		public SparkNodeInputSlot()
			: base()
		{

		}

		public override BaseSparkNodeInputSlot Init(SparkNode parentNode, SparkNodeInputSlotSetup setup)
		{
			this.value = default(T);

			return base.Init(parentNode, setup);
		}

		public void AddNode(BaseSparkNodeOutputSlot nodeToAdd)
		{
			// When isMaxed reports the slot full, the connection is refused with an error.
			if (!isMaxed())
			{
				outputSlotConnections.Add(nodeToAdd);
			}
			else
			{
				Logger.Error("Cannot add another node. Max is " + multiplicity);
			}
		}

		public List<T> GetValues()
		{
			List<T> values = new List<T>();
			for (int i = 0; i < outputSlotConnections.Count; i++)
			{
				values.Add(GetValue(i));
			}
			return values;
		}

		/// <summary>
		/// With several connections only the first is read; GetValues reads all of them in order.
		/// The result is also recorded in generatedValue.
		/// </summary>
		public T GetValue()
		{
			T result;
			if (outputSlotConnections.Count == 0)
			{
				result = value;
			}
			else
			{
				result = GetValue(0);
			}
			generatedValue = result;
			return result;
		}

		protected T GetValue(int index)
		{
			return ((SparkNodeOutputSlot<T>)outputSlotConnections[index]).GetValue();
		}

		public override Type GetSlotType()
		{
			return typeof(T);
		}
	}
}
