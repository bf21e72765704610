/*
 * Records a purchase under "revenue"; the Adjust sink parses the "price" text as a number and
 * scales it by 100.
 */
namespace RalveZa
{
    public class RevenueAnalyticsRecord : AnalyticsRecord
    {
        public RevenueAnalyticsRecord(string id, string price, string currencyCode)
        {
            Init();
            record_id = "revenue";
            record_data["id"] = id;
            record_data["price"] = price;
            record_data["currency"] = currencyCode;
        }
    }
}
