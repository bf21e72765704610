/*
 * Asks the in-app purchase service to load its products, then ends without retaining.
 */
using strange.extensions.command.impl;
using RalveZa;

namespace RalveZa
{
	public class InitIAPCommand : Command
	{
		[Inject]
		public IIAPService iapService { get; set; }

		public override void Execute()
		{
			iapService.LoadProducts();
		}
	}
}
