/*
 * Settings shared by reference between the agent service and the agent.
 */
namespace RalveZa.Spark {
    public class SparkAgentThinkOptions {

        public bool editorHasControl;
        public int difficulty;
        public float threshold;

    }
}
