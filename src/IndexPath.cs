namespace RalveZa
{
	/// <summary>
	/// Position of a row in a table section. The constructor takes the row first, then the section.
	/// </summary>
	public class IndexPath
	{
		public int row;
		public int section;

		public IndexPath(int row, int section)
		{
			this.row = row;
			this.section = section;
		}
	}
}
