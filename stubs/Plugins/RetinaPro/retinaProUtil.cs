// Stand-in for Retina Pro for NGUI's retinaProUtil (global namespace): the singleton that refreshes widgets after a
// change of screen density. Headless there is one density, so a refresh makes each widget pixel perfect again.
using UnityEngine;

public class retinaProUtil
{
	static retinaProUtil _sharedInstance;

	public static retinaProUtil sharedInstance
	{
		get { return _sharedInstance ?? (_sharedInstance = new retinaProUtil()); }
	}

	/// <summary>Makes every widget under the root, inactive ones included, pixel perfect.</summary>
	public void refreshAllWidgetsPixelPerfect(GameObject root)
	{
		foreach (UIWidget widget in root.GetComponentsInChildren<UIWidget>(true))
		{
			widget.MakePixelPerfect();
		}
	}
}
