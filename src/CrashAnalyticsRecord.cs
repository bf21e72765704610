/*
 * Records a crash under the "crash" id, with the given error detail text.
 */
namespace RalveZa
{
    public class CrashAnalyticsRecord : AnalyticsRecord
    {
        public CrashAnalyticsRecord(string error_detail)
        {
            Init();
            record_id = "crash";
            record_data["error_detail"] = error_detail;
        }
    }
}
