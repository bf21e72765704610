namespace RalveZa
{
	/**
	 * <summary>Interface for classes susceptible to receiving internal update calls via UpdateManager.</summary>
	 */
	public interface IManagedOrderUpdatable
	{
		/**
		 * <summary>Determines when ordered managed update is called back into this object.</summary>
		 */
		bool managedUpdateEnabled { get; }
		
		/**
		 * <summary>Function called back when ordered managed update is enabled.</summary>
		 */
		void ManagedOrderedUpdate();
	}
}
