/*
 * String constants that identify unit and building classes, plus prefixes for ids formed from a
 * base name.
 */
namespace RalveZa
{
    public class UnitClassId
    {
        public const string CEO = "ceo";
        public const string CHIEF_PREFIX = "chief";
        public const string DRAVAVIK_PREFIX = "unit_dravavik_";

		public const string GRUNT = "grunt";
        public const string HEAVY = "heavy";
        public const string SNIPER = "sniper";
        public const string ENGINEER = "engineer";
        public const string BIKER = "biker";
        public const string DRAVAVIK = "dravavik";
        /// <summary>
        /// Building ids are uppercase while unit ids are lowercase, so compare against these values
        /// exactly as written.
        /// </summary>
        public const string BARRACKS = "BARRACKS";
        public const string FACTORY = "FACTORY";
        public const string AIRPORT = "AIRPORT";
        public const string SEAPORT = "SEAPORT";
        public const string HQ = "HQ";
    }
}
