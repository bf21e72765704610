/*
 * Friend record: id, name, photo URL, match count and last-active time.
 */
using Newtonsoft.Json;

namespace RalveZa
{
	public class FriendVO
	{
		public string turbo_user_id;
		public string name;
		public string photo_url;
		public int total_matches;
		public long time_last_active;
	}
}
