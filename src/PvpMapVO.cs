/*
 * Minimal identifiable record for a player-versus-player map that holds only an id.
 */
namespace RalveZa 
{
    public class PvpMapVO : IIdentifiable
    {
		#region IIdentifiable implementation

		public string id { get; set; }

		#endregion
    }
}
