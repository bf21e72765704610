using UnityEngine;


// A Parent Class that allows us to find these all in a scene
//  - This is Useful since the retinaProUtil is a Singleton we can't be sure
//     that an atlas's reference to it is actually from the "current" scene
public class retinaProParent : MonoBehaviour{
	
}
