/*
 * Empty reply to registerdevice; only the base response fields apply.
 */
using Newtonsoft.Json;

namespace RalveZa {
	public class RegisterDeviceResponseVO : NetworkResponseVO  {
	}
}
