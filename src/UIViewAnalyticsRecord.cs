
/*
 * Records a UI view event under "ui_view" with the view's name.
 */
namespace RalveZa
{
	public class UIViewAnalyticsRecord : AnalyticsRecord
	{
		public UIViewAnalyticsRecord(string name)
		{
			Init();
			record_id = "ui_view";
			
			record_data["name"] = name;
		}
	}
}
