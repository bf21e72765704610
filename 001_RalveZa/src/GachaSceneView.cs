using strange.extensions.mediation.impl;

using Smooth;
using Smooth.Slinq;
using TurboTags;
using Hive;

using Animation = TurboTags.Animation;
using EventType = TurboTags.EventType;

namespace RalveZa
{
/// <summary>
/// Holds the capsule animation that GachaRevealView picks up in its Awake.
/// </summary>
public class GachaSceneView : View
{
	
	public GachaCapsuleAnimView animView;

}
}
