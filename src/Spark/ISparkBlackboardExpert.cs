/*
 * Declares an expert that is given its blackboard, updated, asked to execute requests with a
 * boolean result, and cleared per scope.
 */
namespace RalveZa.Spark
{
    public interface ISparkBlackboardExpert
    {
        void InitSparkBlackboardExpert(ISparkBlackboard blackboard);

        void Update();

        bool ExecuteSparkBlackboardRequest(ISparkBlackboardRequest request);

        void Clear(SparkBlackboardStorageScope scope);
    }
}
