using System;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// The default pairing of logic commands with their visuals: one visual component of each
	/// kind lives on the command container and plays every command of its kind. Commands with
	/// no visual (game over) get null.
	/// </summary>
	public class PlayerCommandConfiguration : IPlayerCommandConfiguration
	{
		private readonly Dictionary<Type, VisualPlayerCommand> visualsByCommandType = new Dictionary<Type, VisualPlayerCommand>();

		public void Setup(GameObject commandContainer)
		{
			visualsByCommandType.Clear();
			AddVisual<StartNewTurnPlayerCommand, StartNewTurnVisualPlayerCommand>(commandContainer);
			AddVisual<EndTurnPlayerCommand, EndTurnVisualPlayerCommand>(commandContainer);
			AddVisual<CreateUnitPlayerCommand, CreateUnitVisualPlayerCommand>(commandContainer);
			AddVisual<WaitUnitPlayerCommand, WaitUnitVisualPlayerCommand>(commandContainer);
			AddVisual<AttackUnitPlayerCommand, AttackUnitVisualPlayerCommand>(commandContainer);
			AddVisual<LoadUnitPlayerCommand, LoadUnitVisualPlayerCommand>(commandContainer);
			AddVisual<UnloadUnitPlayerCommand, UnloadUnitVisualPlayerCommand>(commandContainer);
			AddVisual<AffectUnitPlayerCommand, AffectUnitVisualPlayerCommand>(commandContainer);
			AddVisual<FundsGeneratorUnitPlayerCommand, FundsGeneratorVisualPlayerCommand>(commandContainer);
		}

		/// <summary>
		/// Looks the command's type up, then its base types, so a subclass plays its parent's
		/// visual unless it has its own.
		/// </summary>
		public VisualPlayerCommand GetVisualCommand(IPlayerCommand command)
		{
			if (command == null)
			{
				return null;
			}

			for (Type type = command.GetType(); type != null; type = type.BaseType)
			{
				VisualPlayerCommand visual;
				if (visualsByCommandType.TryGetValue(type, out visual))
				{
					return visual;
				}
			}
			return null;
		}

		/// <summary>
		/// Reuses a visual already on the container, so a second Setup does not add copies.
		/// </summary>
		private void AddVisual<TCommand, TVisual>(GameObject commandContainer)
			where TCommand : IPlayerCommand
			where TVisual : VisualPlayerCommand
		{
			TVisual visual = commandContainer.GetComponent<TVisual>();
			if (visual == null)
			{
				visual = commandContainer.AddComponent<TVisual>();
			}
			visualsByCommandType[typeof(TCommand)] = visual;
		}
	}
}
