/*
 * Tells whether a slot holds a single value (0) or a list of values (1).
 */
namespace RalveZa.Spark.Data
{
    public enum SlotMultiplicityType
    {
        SingleValue,
        ListOfValues
    }
}
