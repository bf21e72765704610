/*
 * Converts an objective's stored state to a model with a typed state and back; the int to
 * ObjectiveState cast does not check range, so unknown values pass through unchanged.
 */
namespace RalveZa
{
    public class ObjectiveStateModel
    {
        public ObjectiveStateModel(ObjectiveStateVO stateVo)
        {
            objectiveId = stateVo.objective_id;
            progress = stateVo.progress;
            state = (ObjectiveState)stateVo.state;
        }

        public string objectiveId { get; private set; }
        public int progress { get; set; }
        public ObjectiveState state { get; set; }

        public ObjectiveStateVO ToStateVO()
        {
            ObjectiveStateVO stateVo = new ObjectiveStateVO()
            {
                objective_id = objectiveId,
                progress = progress,
                state = (int) state
            };

            return stateVo;
        }
    }
}
