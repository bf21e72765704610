
/*
 * Records an install under the "install" id, with its attribution source, campaign and creative
 * stored as given.
 */
namespace RalveZa
{
    public class InstallAnalyticsRecord : AnalyticsRecord
    {
        public InstallAnalyticsRecord(string source, string campaign, string creative)
        {
            Init();
            record_id = "install";
            record_data["source"] = source;
            record_data["campaign"] = campaign;
            record_data["creative"] = creative;
        }
    }
}
