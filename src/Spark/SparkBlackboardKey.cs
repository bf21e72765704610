namespace RalveZa.Spark
{
    /// <summary>
    /// Typed blackboard key: T fixes the type stored and read under it. Keys are compared by
    /// reference, so the static key objects in SparkBlackboardKeys and SparkSensorDataKeys stay
    /// apart even where two of them share an id.
    /// </summary>
    public class SparkBlackboardKey<T> : ISparkBlackboardKey
    {
        public string id { get; private set; }

        public SparkBlackboardKey(string id)
        {
            this.id = id;
        }

        public override string ToString()
        {
            return id;
        }
    }
}
