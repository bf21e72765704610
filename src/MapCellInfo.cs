/*
 * Id and display name of one map for a MapCellView row.
 */
namespace RalveZa
{
	public class MapCellInfo
	{
		public string id;
		public string name;
	}
}
