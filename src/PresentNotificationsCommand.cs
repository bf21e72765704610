/*
 * Only logs its own name when run.
 */
using strange.extensions.command.impl;

namespace RalveZa
{
	public class PresentNotificationsCommand : Command
	{
		public override void Execute()
		{
			Logger.Log("PresentNotificationsCommand");
		}
	}
}
