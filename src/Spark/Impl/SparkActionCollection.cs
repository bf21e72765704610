/*
 * Wraps a list of action nodes so it can be enumerated and passed around as
 * ISparkActionCollection. The list is held by reference, so changes to it show through.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using RalveZa.Spark.Data;
using System.Runtime.CompilerServices;

namespace RalveZa.Spark.Impl {
	public class SparkActionCollection : IEnumerable<SparkActionNode>, ISparkActionCollection {

		public List<SparkActionNode> actions { get; private set; }

		public SparkActionCollection(List<SparkActionNode> actions) {
			this.actions = actions;
		}

		public IEnumerator<SparkActionNode> GetEnumerator() {
			return actions.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return this.GetEnumerator();
		}
	}
}
