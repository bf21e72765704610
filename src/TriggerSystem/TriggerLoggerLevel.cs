namespace RalveZa.TriggerSystem
{
    /// <summary>
    /// Log categories for trigger messages; verbose covers each event, condition and action.
    /// </summary>
    public class TriggerLoggerLevel
    {
        public static readonly LoggerLevel TriggerSystem = new LoggerLevel("Trigger", 202, "986bff");
        public static readonly LoggerLevel TriggerSystemVerbose = new LoggerLevel("TriggerVerbose", 203, "ff6bff");
    }
}
