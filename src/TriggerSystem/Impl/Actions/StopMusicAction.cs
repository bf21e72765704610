/*
 * Trigger action with no parameters that asks the injected audio service to stop the music and
 * completes at once.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{

	[TriggerAction(
		_uid: "StopMusic",
		_name: "Stop music",
		_category: "Sound",
		_description: "Stops the music.",
		_summaryFormat: "Stops the music.")]
	public class StopMusicAction : TriggerAction
	{
		[Inject]
		public IAudioService audioService { get; set; }

		public override IEnumerator Execute()
		{
			audioService.StopMusic();
			yield break;
		}
	}
}
