/*
 * Empty reply to ping; only the base response fields apply.
 */
using Newtonsoft.Json;

namespace RalveZa {
	public class PingResponseVO : NetworkResponseVO  {
	}
}
