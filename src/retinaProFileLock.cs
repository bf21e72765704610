using System.IO;

using ThreadStart = System.Threading.ThreadStart;

using UnityEngine;

public class retinaProFileLock{

	// Lock for File System Access
	public static readonly object fileLock = new object();
	
	/// <summary>
	/// Read once, when this class's static fields are first initialized.
	/// </summary>
	public static string baseDataPath = Application.dataPath;
	
}
