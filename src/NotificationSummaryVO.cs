/*
 * Record of a notification type and the total count for it.
 */
using Newtonsoft.Json;
namespace RalveZa
{
	public class NotificationSummaryVO
	{
		public string type;
		public int total;


		public NotificationSummaryVO()
		{
		}
	}
}
