/*
 * Output slots for Spark nodes, hidden ScriptableObjects tied to a parent node and named from a
 * setup object. Unlike input slots they keep no connection list; connections are held on the input
 * side. Subclasses fix the value type through SparkNodeOutputSlot<T> and supply SetOverrideValue,
 * which takes a value from SparkActionParams. SparkActionNodeOutputSlotSetup turns a typed action
 * parameter key into an output slot setup with the same type and name.
 */
using System;
using UnityEngine;
using RalveZa.Spark.Impl;
using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	public abstract class BaseSparkNodeOutputSlot : ScriptableObject
	{
		public SparkNode parent;
		
		public object generatedValue { get; protected set; }

		public BaseSparkNodeOutputSlot Init(SparkNode parentNode, SparkNodeOutputSlotSetup setup)
		{
			parent = parentNode;
			name = setup.name;
			hideFlags = HideFlags.HideInHierarchy;
			return this;
		}

		public override string ToString()
		{
			return name + "(" + parent + ")";
		}

		public abstract Type GetSlotType();

        public abstract void SetOverrideValue(SparkActionParams actionParams);
    }

	public class FloatOutputSlot : SparkNodeOutputSlot<float>
	{
	}

	public class ListUnitModelOutputSlot : SparkNodeOutputSlot<List<UnitModel>>
	{
	}

	public class PlayerStateModelOutputSlot : SparkNodeOutputSlot<PlayerStateModel>
	{
	}

	public class StringOutputSlot : SparkNodeOutputSlot<string>
	{
	}

	public class TileModelOutputSlot : SparkNodeOutputSlot<TileModel>
	{
	}

	public class UnitModelOutputSlot : SparkNodeOutputSlot<UnitModel>
	{
	}

	public class BuildingModelOutputSlot : SparkNodeOutputSlot<BuildingModel>
	{
	}

	public class AttackComponentOutputSlot : SparkNodeOutputSlot<AttackComponentModel>
	{
	}

	public class SparkActionNodeOutputSlotSetup<T> : ISparkActionNodeOutputSlotSetup
	{
		private SparkActionParamKey<T> key;

		public SparkActionNodeOutputSlotSetup(SparkActionParamKey<T> key)
		{
			this.key = key;
		}

		/// <summary>
		/// Builds a new setup on each call, carrying the key's name and its type T.
		/// </summary>
		public SparkNodeOutputSlotSetup GetOutputSlot()
		{
			return new SparkNodeOutputSlotSetup<T>(key.name);
		}
	}
}
