/*
 * Picks one of four battle music pairs at random. Outside the FTUE flow it then starts the low
 * track at volume 0.2, the high track at volume 0 and a boom sound effect.
 */
using System.Collections;
using RalveZa;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    [TriggerAction("PlayHudIntro", "Play match music", "Sound", "Plays the match music.",
        "Play the match music (if NOT in FTUE).")]
    public class PlayMatchMusicTriggerAction : TriggerAction
    {
        [Inject]
        public IAudioService audioService { get; set; }

        public override IEnumerator Execute()
        {
            // With int bounds Range excludes the maximum, so random is 0 to 3: 0 keeps the default
            // battle pair, and 1, 2 and 3 select battle2, battle3 and battle4.
            int random = UnityEngine.Random.Range(0, 4);
            string track = "Sounds/music/Battle/battle_low";
            string track2 = "Sounds/music/Battle/battle_high";

            if(random==1){
              track =  "Sounds/music/Battle/battle2_low";
              track2 = "Sounds/music/Battle/battle2_high";
            }else if(random==2){
                track =  "Sounds/music/Battle/battle3_low";
              track2 = "Sounds/music/Battle/battle3_high";
            }else if(random==3){
                track =  "Sounds/music/Battle/battle4_low";
              track2 = "Sounds/music/Battle/battle4_high";
            }

            // The random pick happens during FTUE as well, but nothing is played there.
            if (!Ftue.isFtueFlow)
            {
                this.audioService.PlayMusic(track, 0.2f, false);
                // The high track starts at volume 0, and its last argument is true where the low
                // track's is false.
                this.audioService.PlayMusic(track2, 0f, true);
                this.audioService.PlayFX("Sounds/ui/lowboom", UnityEngine.Vector3.zero, 0.3f, false, false);
            }
            yield break;
        }
    }
}
