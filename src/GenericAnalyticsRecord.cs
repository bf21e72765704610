/*
 * Makes a record whose id is the enum member's name; CreateAndSend builds one and hands it, with
 * the chosen filter, to the shared analytics service.
 */
namespace RalveZa
{
    public class GenericAnalyticsRecord : AnalyticsRecord
    {
        public EGenericAnalyticsRecordType genericAnalyticsRecordType;
        public GenericAnalyticsRecord(EGenericAnalyticsRecordType inType)
        {
            this.genericAnalyticsRecordType = inType;
            Init();
            record_id = inType.ToString();
        }

        public static void CreateAndSend(EGenericAnalyticsRecordType type, EAnalyticsRecordFilter filter, bool forceSend = false)
        {
            var record = new GenericAnalyticsRecord (type);
            AnalyticsService.Instance.SendRecord(record, filter, forceSend);
        }
    }
}
