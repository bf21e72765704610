/*
 * Describes one mission objective: text, trigger reference, star value, progress target and
 * progress type.
 */
using System;

namespace RalveZa
{
	public class MissionObjectiveVO : IIdentifiable
	{
		#region IIdentifiable Variables

		public string		id { get; set; }
		
		#endregion

		public string name;
		public string description;
		public string trigger_id; // map reference

		public int is_primary;
		public int star_quantity;
		public int max_progress; // damage, kills, turns, currency, etc. 

		public ObjectiveProgressType progress_type;

		#region public Methods

		/// <summary>
		/// Only exactly 1 counts as primary; 0, 2 or any other value returns false.
		/// </summary>
		public Boolean IsPrimary()
		{
			return is_primary == 1;
		}

		#endregion
	}
}
