/*
 * Copies attribution fields from an Adjust response into a record with id "adjust_response_data";
 * CreateAndSend passes it to the shared analytics service with the Turbo filter.
 */
using com.adjust.sdk;

namespace RalveZa
{
    public class AdjustResponseDataAnalyticsRecord : AnalyticsRecord
    {
        public AdjustResponseDataAnalyticsRecord(ResponseData responseData)
        {
            // Init must come first because it creates record_data, which the writes below need.
            Init();
            record_id = "adjust_response_data";
            record_data["activity_kind"] = responseData.activityKindString;
            record_data["tracker_name"] = responseData.trackerName;
            record_data["network"] = responseData.network;
            record_data["campaign"] = responseData.campaign;
            record_data["adgroup"] = responseData.adgroup;
            record_data["creative"] = responseData.creative;
        }

        public static void CreateAndSend(ResponseData responseData, bool forceSend)
        {
            var record = new AdjustResponseDataAnalyticsRecord(responseData);
            AnalyticsService.Instance.SendRecord(record, EAnalyticsRecordFilter.Turbo, forceSend);
        }
    }
}
