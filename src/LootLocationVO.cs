/*
 * Location record for loot that includes its uid when formatted.
 */
namespace RalveZa
{
	public class LootLocationVO : LocationVO
	{
		public LootLocationVO ()
		{
		}

		public override string ToString ()
		{
			return string.Format ("[LootLocationVO uid={0}, x={1}, y={2}]", uid, x, y);
		}
	}
}
