/*
 * Records a level-up under "levelup" with the level as decimal text; CreateAndSend builds one and
 * passes it, with the chosen filter, to the shared analytics service.
 */
namespace RalveZa
{
    public class LevelUpAnalyticsRecord : AnalyticsRecord
    {
        public long level;
        public LevelUpAnalyticsRecord(long inLevel)
        {
            this.level = inLevel;
            Init();
            record_id = "levelup";
            record_data["level"] = inLevel.ToString();
        }

        public static void CreateAndSend(long level, EAnalyticsRecordFilter filter, bool forceSend = false)
        {
            var record = new LevelUpAnalyticsRecord (level);
            AnalyticsService.Instance.SendRecord(record, filter, forceSend);
        }
    }
}
