/*
 * Property attribute that carries a file extension and an optional resource directory.
 */
using UnityEngine;

public class AssetResourcePathProperty : PropertyAttribute
{
	public readonly string resourceDirPath;
	public readonly string fileExtension;

	public AssetResourcePathProperty(string fileExtension)
	{
		// A null directory marks the extension-only form built by this constructor.
		resourceDirPath = null;
		this.fileExtension = fileExtension;
	}

	public AssetResourcePathProperty(string resourcePath, string fileExtension)
	{
		resourceDirPath = resourcePath;
		this.fileExtension = fileExtension;
	}

}
