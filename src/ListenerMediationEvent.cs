namespace RalveZa
{
	/// <summary>
	/// When a ListenerMediator attaches a listener (ON_REGISTER, or ON_ENABLE while the mediator is
	/// enabled) and when it detaches it (ON_DISABLE, or REMOVE: only when the mediator is removed).
	/// The other names are the same events under the names the mediators use.
	/// </summary>
	public enum ListenerMediationEvent
	{
		ON_REGISTER,
		ON_ENABLE,
		ON_DISABLE,
		REMOVE,

		OnRegister = ON_REGISTER,
		REGISTER = ON_REGISTER,
		BEFORE_MEDIATION = ON_REGISTER,
		AddWithMediatorLifecycle = ON_REGISTER,

		OnEnable = ON_ENABLE,

		OnDisable = ON_DISABLE,

		OnRemove = REMOVE,
		UNREGISTER = REMOVE,
		RemoveOnMediatorSensitive = REMOVE
	}

	/// <summary>
	/// Named detach points that stand for a ListenerMediationEvent.
	/// </summary>
	public static class ListenerMediationPlacement
	{
		/// <summary>
		/// The listener stays attached until the mediator is removed.
		/// </summary>
		public const ListenerMediationEvent AFTER_NETWORK = ListenerMediationEvent.REMOVE;
	}
}
