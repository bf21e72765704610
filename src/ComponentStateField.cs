namespace RalveZa {
	public class ComponentStateField {
		public ComponentStateField () {}

		/// <summary>
		/// A state field keeping track of the cool down of a component
		/// </summary>
		public static readonly ComponentStateFieldBase<long> CURRENT_COOLDOWN = new ComponentStateFieldBase<long>("current_cooldown");



	}
}
