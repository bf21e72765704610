namespace RalveZa.Spark.Data
{
	/// <summary>
	/// A constant, set in the editor.
	/// </summary>
	[FormulaNode("Float")]
	public class JustFloatSparkNode : SparkNode<float>
	{
		public float value;

		public override float GetValue()
		{
			return value;
		}
	}
}
