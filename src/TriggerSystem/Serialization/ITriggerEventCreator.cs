/*
 * Factory that builds an ITriggerEvent from a serialized TriggerEventVO.
 */
namespace RalveZa.TriggerSystem.Serialization
{
	public interface ITriggerEventCreator
	{
		void Init();

		ITriggerEvent CreateEvent(TriggerEventVO eventVo);
	}
}
