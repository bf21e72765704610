/*
 * Request body for "registerdevice", carrying the device platform and device token, both sent
 * without Escape. It needs a session token.
 */
using Newtonsoft.Json;

namespace RalveZa {
	public class RegisterDeviceRequestVO : NetworkRequestVO<RegisterDeviceResponseVO> {
		override public int version { get { return 1; } }
		override public string method { get { return "registerdevice"; } }
		override public RequiresSessionToken requiresSessionToken { get { return RequiresSessionToken.Always; } }

		public string device_platform;
		public string device_token;

		public RegisterDeviceRequestVO(string devicePlatform, string deviceToken) {
			this.device_platform = devicePlatform;
			this.device_token = deviceToken;
		}
	}
}
