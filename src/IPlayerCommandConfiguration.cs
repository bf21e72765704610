/*
 * Maps player commands to visual commands, with Setup taking a command container GameObject.
 */
using UnityEngine;

namespace RalveZa
{ 
	public interface IPlayerCommandConfiguration{
		VisualPlayerCommand GetVisualCommand(IPlayerCommand command);

		void Setup (GameObject commandContainer);
	}
}
