/*
 * Turns an inventory item into an accelerator: its data text is a percentage ("25" becomes 0.25)
 * and its quantity is the end time.
 */
namespace RalveZa
{
	public class Accelerator
	{
		public float		modifier;
		public long		    createTime;
		public long		    endTime;

		public Accelerator(ItemVO item)
		{
			createTime = item.date_created;
			endTime = item.quantity;
			modifier = 0.01f * float.Parse(item.data);
		}
	}
}
