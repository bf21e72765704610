/*
 * Holds the capsule animation view reference that GachaRevealView reads in Awake.
 */
using strange.extensions.mediation.impl;



namespace RalveZa
{
public class GachaSceneView : View
{
	
	public GachaCapsuleAnimView animView;

}
}
