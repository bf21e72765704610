/*
 * One weighted reward choice: a reward entry id and its integer weight.
 */
namespace RalveZa {
	public class RewardVO {
		
		public string reward_entry_id;
		public int weight;

		public RewardVO() {}
	}
}
