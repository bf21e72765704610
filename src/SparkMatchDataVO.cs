/*
 * An empty data type with no fields, held by PlayerStateVO as sparkData.
 */
namespace RalveZa
{
    public class SparkMatchDataVO
    {
        public SparkMatchDataVO()
        {
        }
    }
}
