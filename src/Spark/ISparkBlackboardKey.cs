/*
 * Declares a blackboard key identified only by its string id.
 */
namespace RalveZa.Spark
{
    public interface ISparkBlackboardKey
    {
        string id { get; }
    }
}
