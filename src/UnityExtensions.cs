/*
 * Extension helpers that search a Transform hierarchy, either by exact name or by wildcard or
 * regex matched against slash-joined paths, and that build those paths.
 */
using System.Collections.Generic;	
using System.Text.RegularExpressions;
using UnityEngine;

public static class UnityExtensions
{	
	/// <summary>
	/// Checks all direct children before descending, then searches each child's subtree in order. A
	/// deep match under an early child therefore beats a shallower one under a later child. t
	/// itself is never checked, and null means no match.
	/// </summary>
	public static Transform FindChildRecursive(this Transform t, string name) 
	{
		foreach (Transform child in t) {
			if (child.gameObject.name == name) {
				return child;
			}
		}
		
		foreach (Transform child in t) {
			Transform found = FindChildRecursive(child, name);
			if (found != null) {
				return found;
			}
		}
		
		return null;
	}

	public static Transform[] GetChildren(this Transform t)
	{
		List<Transform> children = new List<Transform>();
		foreach (Transform child in t) {
			children.Add(child);
		}

		return children.ToArray();
	}
	
	public static Transform[] FindChildrenBySearchPattern(this Transform t, string pathSearchPattern)
	{
		Regex regex = WildcardToRegex(pathSearchPattern);
		return FindChildrenByRegex(t, regex);
	}

	public static Transform[] FindChildrenByRegex(this Transform t, string regex)
	{
		return FindChildrenByRegex(t, new Regex(regex));
	}
	
	public static Transform[] FindChildrenByRegex(this Transform t, Regex regex)
	{
		List<Transform> matches = new List<Transform>();
		RegexSearchRecursive(t, t, regex, matches);
		return matches.ToArray();
	}
	
	private static Regex WildcardToRegex(string pattern)
	{
		string regexPattern = Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".");
		return new Regex("^" + regexPattern + "$");
	}
	
	private static void RegexSearchRecursive(Transform startParent, Transform t, Regex regex, List<Transform> result) 
	{
		// Children are visited before their parent, so results come out in post-order. The start
		// transform's path is the empty string, so it is included only if the regex matches an
		// empty string, as the wildcard "*" does.
		foreach (Transform child in t) {
			RegexSearchRecursive(startParent, child, regex, result);
		}

		string path = t.gameObject.GetPath(startParent);
		if (regex.IsMatch(path)) {
			result.Add(t);
		}
	}
	
	public static string GetPath(this GameObject go)
	{
		if (go.transform.parent == null) {
			return go.name;
		}

		string parentPath = GetPath(go.transform.parent.gameObject);
		return string.Format("{0}/{1}", parentPath, go.name);
	}
	
	public static string GetPath(this GameObject go, Transform relativeTo)
	{
		// The relativeTo transform maps to an empty string, so a direct child's path is just its
		// own name, and a grandchild's path is "Child/Grandchild".
		if (go.transform == relativeTo) {
			return string.Empty;
		}
		else if (!go.transform.IsChildOf(relativeTo)) {
			RalveZa.Logger.Error(go.GetPath() + " is not a child of " + relativeTo.gameObject.GetPath());
			return go.name;
		}

		string parentPath = GetPath(go.transform.parent.gameObject, relativeTo);
		if (string.IsNullOrEmpty(parentPath)) {
			return go.name;
		}
		return string.Format("{0}/{1}", parentPath, go.name);
	}
}
