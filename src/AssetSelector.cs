/*
 * Property attribute holding a source directory, a search pattern that defaults to "*", and an
 * optional component type that defaults to null.
 */
using UnityEngine;
using System;

public class AssetSelector : PropertyAttribute
{
	public readonly string sourceDirectory;
	public readonly string searchPattern;
	public readonly Type requiredComponentOnRoot;

	public AssetSelector(string sourceDir, string searchPattern = "*", Type requiredComponentOnRoot = null)
	{
		this.sourceDirectory = sourceDir;
		this.searchPattern = searchPattern;
		this.requiredComponentOnRoot = requiredComponentOnRoot;
	}
}
