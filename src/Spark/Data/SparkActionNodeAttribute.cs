/*
 * Marks an action node class with a string id, exposed through INamedAttribute.
 */
using System;

namespace RalveZa.Spark.Data
{
	public class SparkActionNodeAttribute : Attribute, INamedAttribute
	{
		public string id { get; private set; }

		public SparkActionNodeAttribute(string name)
		{
			id = name;
		}
	}
}
