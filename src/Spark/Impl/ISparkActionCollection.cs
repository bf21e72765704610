using System.Collections.Generic;
using RalveZa.Spark.Data;

namespace RalveZa.Spark.Impl {
	/// <summary>
	/// The action nodes of the asset, ready to score; enumerating it yields each node in the
	/// asset's order.
	/// </summary>
	public interface ISparkActionCollection : IEnumerable<SparkActionNode> {
		List<SparkActionNode> actions { get; }
	}
}
