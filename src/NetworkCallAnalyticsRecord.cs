/*
 * Builds a call-statistics record with id "call_stats". Each write-only property stores its value
 * in record_data under a fixed key, with times as decimal text, and setting one again overwrites
 * its entry. The constructor runs Init first, so the properties can be set as soon as the object
 * exists.
 */
namespace RalveZa
{
	public class NetworkCallAnalyticsRecord : AnalyticsRecord
	{
		public NetworkCallAnalyticsRecord()
		{
			Init();
			record_id = "call_stats";
		}
		
		public string apiType{

			set{
				record_data["api_type"] = value;
			}
		}

		public string txn{
			set{
				record_data["txn"] = value;
			}
		}
		
		public long sendTime{
			set{
				record_data["send_time"] = value.ToString();
			}
		}

		public long receiveTime{
			set{
				record_data["receive_time"] = value.ToString();
			}
		}

		public string deviceId{
			set{
				record_data["device_id"] = value;
			}
		}

		public string deviceModel{
			set{
				record_data["device_model"] = value;
			}
		}

		public string osVersion{
			set{
				record_data["os_version"] = value;
			}
		}

		public string appPlatform{
			set{
				record_data["app_platform"] = value;
			}
		}

		public string appVersion{
			set{
				record_data["app_version"] = value;
			}
		}
		
		public string sendNetworkType{
			set{
				record_data["send_network_type"] = value;
			}
		}
		
		public string receiveNetworkType{
			set{
				record_data["receive_network_type"] = value;
			}
		}
	}
}
