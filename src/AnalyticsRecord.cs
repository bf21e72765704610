/*
 * Base for analytics records: an id plus string data. Subclasses call Init before writing
 * record_data, because the constructor leaves it null.
 */
using System;
using System.Collections.Generic;

namespace RalveZa
{
    public abstract class AnalyticsRecord
    {
        public string record_id;
        public Dictionary<string, string> record_data;     
        
        protected AnalyticsRecord() 
    	{}

        protected void Init(Dictionary<string, string> record_data = null)
        {
            // A passed dictionary is used as is, not copied, so the time fields go into the
            // caller's dictionary.
            this.record_data = record_data != null ? record_data : new Dictionary<string, string>();
            this.record_data["device_time"] = GetDeviceTime();
            this.record_data["device_time_ms"] = DateTimeUtil.GetMillisecondsSinceEpoch().ToString();
        }    

        protected string GetDeviceTime()
        {
            return DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss zzz");
        }
    }
}
