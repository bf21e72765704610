using System;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// Its id is the name the editor lists the strategy type under.
	/// </summary>
	public class SparkStrategyAttribute : Attribute, INamedAttribute
	{
		public string id { get; private set; }

		public SparkStrategyAttribute(string name)
		{
			id = name;
		}
	}
}
