/*
 * Input slots for Spark nodes, each a hidden ScriptableObject that belongs to a parent node and
 * records the output slots connected to it. Init must run before isMaxed, because Init creates the
 * connection list that isMaxed counts. A ListOfValues slot never reports full; any other
 * multiplicity is full after one connection. The small subclasses fix the value type through
 * SparkNodeInputSlot<T>.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa.Spark.Data
{
	public abstract class BaseSparkNodeInputSlot : ScriptableObject
	{
		public List<BaseSparkNodeOutputSlot> outputSlotConnections;
		public SlotMultiplicityType multiplicity;
		public SparkNode parent;

		public object generatedValue { get; protected set; }

		public bool isMaxed()
		{
			if (multiplicity == SlotMultiplicityType.ListOfValues)
			{
				return false;
			}

			if (outputSlotConnections.Count >= 1)
			{
				return true;
			}

			return false;
		}

		public virtual BaseSparkNodeInputSlot Init(SparkNode parentNode, SparkNodeInputSlotSetup setup)
		{
			parent = parentNode;
			name = setup.name;
			multiplicity = setup.multiplicty;
			outputSlotConnections = new List<BaseSparkNodeOutputSlot>();
			// Keeps the slot asset out of the hierarchy view.
			hideFlags = HideFlags.HideInHierarchy;
			return this;
		}

		public override string ToString()
		{
			// Gives text such as the slot name followed by the parent node in brackets.
			return name + "(" + parent + ")";
		}

		public abstract Type GetSlotType();
	}

	public class FloatInputSlot : SparkNodeInputSlot<float>
	{
	}

	public class ListUnitModelInputSlot : SparkNodeInputSlot<List<UnitModel>>
	{
	}

	public class PlayerStateModelInputSlot : SparkNodeInputSlot<PlayerStateModel>
	{
	}

	public class StringInputSlot : SparkNodeInputSlot<string>
	{
	}

	public class TileModelInputSlot : SparkNodeInputSlot<TileModel>
	{
	}

	public class UnitModelInputSlot : SparkNodeInputSlot<UnitModel>
	{
	}

	public class BuildingModelInputSlot : SparkNodeInputSlot<BuildingModel>
	{
	}

	public class AttackComponentInputSlot : SparkNodeInputSlot<AttackComponentModel>
	{
	}
}
