namespace RalveZa
{
	public class ObjectiveStateVO
	{

		public string 	objective_id;		// ID to the template for this part of the objective
		public int		progress;			// current progress of the objective with 0 being not started, time when created for day/week objectives
		/// <summary>
		/// Stored as a plain int, so any value outside 0-2 passes through unchecked.
		/// </summary>
		public int		state;				// 0 - not started, 1 - progressing, 2 - completed
	}
}
