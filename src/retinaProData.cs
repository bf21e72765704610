/*
 * Serializable data classes for JSON settings: screen sizes, device entries with pixel size, root
 * dimensions and a list of screens, and atlas entries marked as fonts or not.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// Json Data Structures
[Serializable]
public class retinaProRuntimeScreen{
	public int width;
	public int height;
	
	public bool useForBothLandscapePortrait;
}

// Json Data Structures
[Serializable]
public class retinaProRuntimeDevice{
	public string name;
	
	public float pixelSize;
	
	public bool rootAuto;
	public int rootHeight;
	public int rootWidth;
	
	public bool rootUseBothPortLand;
	
	public List<retinaProRuntimeScreen> screens;
	
	public retinaProRuntimeDevice(){
		// A device built in code starts with an empty screen list, not null.
		this.screens = new List<retinaProRuntimeScreen>();
	}
}

// Json Data Structures
[Serializable]
public class retinaProRuntimeAtlas{
	public string name;

	public bool isFont;
}
