/*
 * Asks the injected atlas replacement service to replace all atlases whenever this command
 * executes.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.context.impl;


namespace RalveZa
{
	public class ReplaceAllAtlasesCommand : Command
	{
		[Inject]
		public IAtlasReplacementService atlasReplacementService {get;set;}

		public override void Execute()
		{
			atlasReplacementService.ReplaceAllAtlases();
		}
	}
}
