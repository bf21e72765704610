/*
 * Records a button click under "button_click" with the button's name.
 */
namespace RalveZa
{
	public class ButtonClickAnalyticsRecord : AnalyticsRecord
	{
		public ButtonClickAnalyticsRecord(string name)
		{
			Init();
			record_id = "button_click";
			record_data["name"] = name;
		}
	}
}
