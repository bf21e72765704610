/*
 * Static string identifiers tied to content for the Ftue mission, map, match, keycard tags and
 * mission prefab, plus a process-wide flag for whether that flow is running.
 */
using UnityEngine;

namespace RalveZa
{
	public class Ftue
	{
		// tied to content
		public static string                              ftueMissionId = "mission_1_a";
		public static string                              ftueMapId = "map_cb_campaign_1";
		public static string                              ftueMatchId = "ftue";
		public static string                              ftueKeycardTag = "ftue";
    public static string                              corpNameKeycardTag = "tutorial_name_entered";
    public static string                              ftueMissionPrefabName = "ftue_mission_3";

    private static bool _isFtueFlow;
    public static bool isFtueFlow
    {
      get
      {
        return _isFtueFlow;
      }
      set
      {
        // Every assignment logs a start or end marker, even when the value does not change, so
        // setting the same value twice shows two markers.
        if (value)
        {
          Logger.Log("============================================ FTUE START");
        }
        else
        {
          Logger.Log("============================================ FTUE END");
        }

        _isFtueFlow = value;
      }
    }
  }
}
