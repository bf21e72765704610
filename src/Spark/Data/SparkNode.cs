/*
 * Base node of an editable formula graph. A node's children are the nodes that own the output
 * slots connected to its input slots. Enumerating a node yields those children, and the
 * visibility, lookup and removal methods build on that. A SparkNode<T> computes GetValue, and
 * GetInputSlotValue reads an input by slot name through a lazily built map.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	public abstract class SparkNode : ScriptableObject, IEnumerable<SparkNode>
	{
		public Vector2 editorPosition;
		public bool hideInEditor;
		public bool hideChildren;

		public BaseSparkNodeOutputSlot outputSlot;
		public List<BaseSparkNodeInputSlot> inputSlots;

		/// <summary>
		/// Set by the owning action node's SetSensorData walk; only subclasses can read it.
		/// </summary>
		public ISparkBlackboard sensorData { protected get; set; }

		private Dictionary<string, BaseSparkNodeInputSlot> slotMap;

		public abstract SparkNodeOutputSlotSetup GenerateOutputSlot();

		public void Init(string formulaName)
		{
			name = formulaName;
			hideFlags = HideFlags.HideInHierarchy;
			inputSlots = new List<BaseSparkNodeInputSlot>();
		}

		/// <summary>
		/// Hides or shows all descendants, not just direct children. This node's hideChildren
		/// becomes true only when hiding and it has at least one child, so hiding a leaf leaves it
		/// false.
		/// </summary>
		public void SetDisplayChildren(bool newState)
		{
			int numChildren = 0;
			foreach (SparkNode childNode in this)
			{
				numChildren++;
				SetDisplayChildren(newState, childNode);
			}
			hideChildren = newState && numChildren > 0;
		}

		private void SetDisplayChildren(bool newState, SparkNode node)
		{
			node.hideInEditor = newState;
			// Descendants never keep their own collapsed flag; only the node the call started from
			// shows as collapsed.
			node.hideChildren = false;
			foreach (SparkNode childNode in node)
			{
				SetDisplayChildren(newState, childNode);
			}
		}

		public virtual List<SparkNodeInputSlotSetup> GenerateInputSlots()
		{
			return new List<SparkNodeInputSlotSetup>();
		}

		public bool HasChild(SparkNode nodeToCheck)
		{
			foreach (SparkNode childNode in this)
			{
				if (childNode == nodeToCheck)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Removes only the first connection to the node's output slot, from the first input slot
		/// that holds it. Returns false and logs when no slot holds it.
		/// </summary>
		public bool RemoveChild(SparkNode nodeToRemove)
		{
			BaseSparkNodeInputSlot parentSlot = null;
			foreach (BaseSparkNodeInputSlot inputSlot in inputSlots)
			{
				if (inputSlot.outputSlotConnections.Contains(nodeToRemove.outputSlot))
				{
					parentSlot = inputSlot;
					break;
				}
			}

			if (parentSlot != null)
			{
				parentSlot.outputSlotConnections.Remove(nodeToRemove.outputSlot);
				return true;
			}
			Logger.Error("'"+nodeToRemove.name+"' is not a child in this formula!");
			return false;
		}

		public void RemoveChild(BaseSparkNodeOutputSlot nodeToRemove)
		{
			foreach (BaseSparkNodeInputSlot inputSlot in inputSlots)
			{
				if (inputSlot.outputSlotConnections.Contains(nodeToRemove))
				{
					inputSlot.outputSlotConnections.Remove(nodeToRemove);
					return;
				}
			}
			Logger.Error("Could not find child "+nodeToRemove.parent.name+"("+name+")");
		}

		protected List<T> GetInputSlotValues<T>(string slotName)
		{
			// The map is built from inputSlots on first use and shared by the lookup methods;
			// slots added later are not found.
			if (slotMap == null)
			{
				slotMap = GenerateSlotMap();
			}
			// slotName must exist or the dictionary throws. The slot must also be a
			// SparkNodeInputSlot<T>, since the as cast yields null otherwise.
			return (slotMap[slotName] as SparkNodeInputSlot<T>).GetValues();
		}

		protected T GetInputSlotValue<T>(string slotName)
		{
			if (slotMap == null)
			{
				slotMap = GenerateSlotMap();
			}
			return (slotMap[slotName] as SparkNodeInputSlot<T>).GetValue();
		}

		private Dictionary<string, BaseSparkNodeInputSlot> GenerateSlotMap()
		{
			Dictionary<string, BaseSparkNodeInputSlot> slotDictionary = new Dictionary<string, BaseSparkNodeInputSlot>();
			for (int i = 0; i < inputSlots.Count; i++)
			{
				BaseSparkNodeInputSlot slot = inputSlots[i];
				// A later slot with a duplicate name overwrites an earlier one.
				slotDictionary[slot.name] = slot;
			}
			return slotDictionary;
		}

		public IEnumerator<SparkNode> GetEnumerator()
		{
			foreach (BaseSparkNodeInputSlot inputslot in inputSlots)
			{
				foreach (BaseSparkNodeOutputSlot connectedOutputSlot in inputslot.outputSlotConnections)
				{
					// Connections whose output slot has no parent node are skipped.
					if (connectedOutputSlot.parent != null)
					{
						yield return connectedOutputSlot.parent;
					}
				}
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public BaseSparkNodeInputSlot GetInputSlot(string inputName)
		{
			if (slotMap == null)
			{
				slotMap = GenerateSlotMap();
			}

			if (slotMap.ContainsKey(inputName))
			{
				return slotMap[inputName];
			}

			return null;
		}

		public SparkNodeInputSlotSetup GetInputSlotSetup(string inputName)
		{
			List<SparkNodeInputSlotSetup> inputSlots = GenerateInputSlots();
			for (int i = 0; i < inputSlots.Count; i++)
			{
				SparkNodeInputSlotSetup inputSlotSetup = inputSlots[i];

				if (inputSlotSetup.name.Equals(inputName))
				{
					return inputSlotSetup;
				}
			}
			return null;
		}

		public virtual void AddSensorRequests(ISparkBlackboardDataCollectionRetriever sensorDataCollector)
		{
		}

		public override string ToString()
		{
			// The instance id tells apart nodes that share a name.
			return string.Format("{0}({1})", name, GetInstanceID());
		}

	}

	public abstract class SparkNode<T> : SparkNode
	{
		public const float BIG_FLOAT = 5000f;

		public override SparkNodeOutputSlotSetup GenerateOutputSlot()
		{
			// Each typed node has a single output named Result, which matches the default in
			// SparkNodeOutputSlotSetup.
			return new SparkNodeOutputSlotSetup<T>("Result");
		}

		public abstract T GetValue();
	}
}
