using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The damage of the attack that fired the trigger, as the attack event stored it in
	/// ATTACK_DAMAGE.
	/// </summary>
	[TriggerValue("AttackDamage", "Attack damage", TriggerCateogy.Unit, "attack damage")]
	public class AttackDamageValue : TriggerValue<int>
	{
		[TriggerDataBank("Damage dealt (Databank)", "ATTACK_DAMAGE", false)]
		private int bankValue
		{
			get { return dataBank.GetValue<int>("ATTACK_DAMAGE"); }
		}

		public override int GetValue()
		{
			return bankValue;
		}
	}
}
