/*
 * Holds reward amounts for matches: soft currency per outcome and mode, a boost value, xp per
 * match kind, and a fixed table of xp per turn for turns one through ten.
 */
namespace RalveZa
{
    public class MatchRewardsVO
    {
        public int soft_pnp;
        public int soft_custom;
        public int soft_victory;
        public int soft_defeat;
        public int soft_surrender;
        public int soft_turn;
        public int boost_mod;
        
        public int xp_quickmatch;
        public int xp_friendmatch;
        public int xp_skirmish;
        public int xp_practice;
        
        public int xp_turn_1;
        public int xp_turn_2;
        public int xp_turn_3;
        public int xp_turn_4;
        public int xp_turn_5;
        public int xp_turn_6;
        public int xp_turn_7;
        public int xp_turn_8;
        public int xp_turn_9;
        public int xp_turn_10;

		/// <summary>
		/// Maps a turn number to its field, so turn 3 returns xp_turn_3. Zero, negative numbers and
		/// anything past 10 return 0.
		/// </summary>
		public int XPRewardPerTurn(int turn) {
			switch (turn) {
			case 1:
				return this.xp_turn_1;
			case 2:
				return this.xp_turn_2;
			case 3:
				return this.xp_turn_3;
			case 4:
				return this.xp_turn_4;
			case 5:
				return this.xp_turn_5;
			case 6:
				return this.xp_turn_6;
			case 7:
				return this.xp_turn_7;
			case 8:
				return this.xp_turn_8;
			case 9:
				return this.xp_turn_9;
			case 10:
				return this.xp_turn_10;
			default:
				return 0;
			}
		}
	}
}
