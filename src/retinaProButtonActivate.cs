using UnityEngine;

public class retinaProButtonActivate : MonoBehaviour
{
	// Target object to control
	public GameObject target;
	
	// Desired state of object
	public bool state = true;
	
	
	void OnClick()
	{
		// If a target GameObject has been set...
		if(target != null){
			// ... set the target's state
			NGUITools.SetActive(target, state);
			
			// If it was activated, Update widgets based on the retinaPro Settings!
			if(state){
				// Refresh runs only when the target is switched on; deactivating leaves its
				// widgets untouched.
				retinaProUtil.sharedInstance.refreshAllWidgetsPixelPerfect( target );
			}
		}
	}
}
