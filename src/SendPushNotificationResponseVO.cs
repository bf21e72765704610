/*
 * Empty reply to the pns call; only the base response fields apply.
 */
using Newtonsoft.Json;

namespace RalveZa {
	public class SendPushNotificationResponseVO : NetworkResponseVO  {

	}
}
