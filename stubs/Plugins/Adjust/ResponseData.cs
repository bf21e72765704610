// Plain stand-in for the Adjust SDK's ResponseData (com.adjust.sdk): the attribution answer a response delegate gets; nothing sends one here.
namespace com.adjust.sdk
{
	public class ResponseData
	{
		public string activityKindString;
		public string trackerName;
		public string network;
		public string campaign;
		public string adgroup;
		public string creative;
	}
}
