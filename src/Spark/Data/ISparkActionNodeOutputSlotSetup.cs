/*
 * Declares a single accessor that returns an output slot setup.
 */
namespace RalveZa.Spark.Data
{
    public interface ISparkActionNodeOutputSlotSetup
    {
        SparkNodeOutputSlotSetup GetOutputSlot();
    }
}
