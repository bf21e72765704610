/*
 * Holds string ids for match scene locks; each constant's value equals its own name.
 */
namespace RalveZa
{
    public static class MatchSceneLockIds
    {
        public const string TRIGGER_ACTION = "TRIGGER_ACTION";
        public const string COMMAND_SERVICE = "COMMAND_SERVICE";
    }
}
