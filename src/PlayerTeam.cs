/*
 * Fixed set of four teams, each pairing an id, a display name, a colour and a Team enum value. The
 * private constructor means these static instances are the only ones, so teams can be compared by
 * reference. FromEnum maps Ally, Enemy and Neutral to their instances and any other value,
 * Team.None included, to None; ToEnum reads the stored value back.
 */
using UnityEngine;

namespace RalveZa {
    public class PlayerTeam {
        public static PlayerTeam None = new PlayerTeam("none", "None", Color.gray, Team.None);
        public static PlayerTeam Ally = new PlayerTeam("ally", "Ally", new Color(252f/255f, 161f/255f, 3f/255f), Team.Ally);
        public static PlayerTeam Enemy = new PlayerTeam("enemy", "Enemy", new Color(0.6069782f, 0.4768599f, 0.66176474f), Team.Enemy);
        public static PlayerTeam Neutral = new PlayerTeam("neutral", "Neutral", new Color(.75f, .75f, .75f), Team.Neutral);

        private PlayerTeam(string id, string name, Color color, Team value) {
            this.id = id;
            this.name = name;
            this.color = color;
            this.enumValue = value;
        }

        public string id {
            get;
            private set; }

        public string name {
            get;
            private set; }

        public Color color {
            get;
            private set; }

        public Team enumValue {
            get;
            private set; }

        public static PlayerTeam FromEnum(Team team) {
            switch (team) {
            case Team.Ally: return Ally;
            case Team.Enemy: return Enemy;
            case Team.Neutral: return Neutral;
            default: return None;
            }
        }

        public static Team ToEnum(PlayerTeam team) {
            // Throws on a null team.
            return team.enumValue;
        }

        /// <summary>
        /// Returns the display name, such as Ally.
        /// </summary>
        public override string ToString() {
            return this.name;
        }
    }
}
