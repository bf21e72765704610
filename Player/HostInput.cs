// The host's input: typed lines, as a player's fingers and keys would give them.
//   click NAME [N]    a tap on the active object of that name or path that a click reaches (it has an enabled collider);
//                     with N, the Nth of those that `look` lists
//   drag NAME DX DY   a finger put down on that object (as click finds it), moved DX, DY screen pixels (x right, y up) over
//                     a third of a second, and lifted, as NGUI's UICamera sends a drag
//   type NAME TEXT    the NGUI input field on or under that object gets the text, then its submit
//   key KEY           Input.GetKeyUp sees the key released for one frame (Escape is Android's back key)
//   tap X Y           a tap on the match map's tile X Y (X from the left, Y from the top row, as the map data counts them):
//                     the pointer at the tile's centre under the match camera, on the map's input collider, once the
//                     game has the map's input on (its match input group is off while the map takes no tap)
//   look              what the screen shows: each object a click reaches, by name, and each shown label's text (active,
//                     enabled, not faded out)
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class HostInput
{
	/// <summary>
	/// How many frames (half a second) the screen settles, as a player lets it: after a line has acted before the next
	/// one does, and while a found object stays shown before it is tapped.
	/// </summary>
	const int SettleFrames = 15;

	/// <summary>The frame of the last line that acted; the object that the waiting line found, and since when.</summary>
	static int actedAt = -SettleFrames;
	static GameObject seen;
	static int seenSince;

	/// <summary>How many frames a drag's move takes (a third of a second).</summary>
	const int DragFrames = 10;

	/// <summary>The object of the drag under way, its move each frame, and the moves made.</summary>
	static GameObject dragged;
	static Vector2 dragStep;
	static int dragMoves;

	/// <summary>Runs one typed line; false while the screen settles or the object that it names is not shown yet.</summary>
	public static bool Run(string line, TextWriter output)
	{
		if (dragged != null)
			return Dragging();
		if (Time.frameCount - actedAt < SettleFrames)
			return false;
		bool acted = Act(line.Trim().Split(new[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries), line, output);
		if (acted)
			actedAt = Time.frameCount;
		return acted;
	}

	static bool Act(string[] words, string line, TextWriter output)
	{
		if (words.Length == 0)
			return true;
		switch (words[0])
		{
			case "click":
				GameObject target = words.Length > 1 ? Shown(words[1], go => Clickable(go), words.Length > 2 ? int.Parse(words[2]) : 0) : null;
				if (!SeenBefore(target))
					return false;
				UICamera.Tap(target);
				return true;
			case "tap":
				int x, y;
				RalveZa.TileSelectionView map = UnityEngine.Object.FindObjectOfType<RalveZa.TileSelectionView>();
				if (words.Length < 3 || !int.TryParse(words[1], out x) || !int.TryParse(words[2], out y))
				{
					output.WriteLine("tap X Y: the tile's column and row");
					return true;
				}
				if (map == null || !Clickable(map.gameObject) || !map.GetComponent<RalveZa.InputDetectable>().enabled || !SeenBefore(map.gameObject))
					return false;
				RalveZa.MatchSceneRoot root = RalveZa.MatchSceneRoot.instance;
				UICamera.Tap(map.gameObject, root.matchCameraService.matchCamera.WorldToScreenPoint(root.gridService.TileToWorld(x, y)));
				return true;
			case "drag":
				int dx, dy;
				string[] move = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (move.Length < 4 || !int.TryParse(move[2], out dx) || !int.TryParse(move[3], out dy))
				{
					output.WriteLine("drag NAME DX DY: the object and the move in screen pixels");
					return true;
				}
				GameObject pulled = Shown(move[1], go => Clickable(go));
				if (!SeenBefore(pulled))
					return false;
				UICamera.Press(pulled);
				dragged = pulled;
				dragStep = new Vector2(dx, dy) / DragFrames;
				dragMoves = 0;
				return false;
			case "type":
				GameObject field = words.Length > 1 ? Shown(words[1], go => go.GetComponentInChildren<UIInput>() != null) : null;
				if (!SeenBefore(field))
					return false;
				UIInput input = field.GetComponentInChildren<UIInput>();
				input.value = words.Length > 2 ? words[2] : "";
				input.Submit();
				return true;
			case "key":
				KeyCode key;
				if (words.Length < 2 || !Enum.TryParse(words[1], true, out key))
					output.WriteLine("no key " + (words.Length > 1 ? words[1] : ""));
				else
					Input.ReleaseKeyNextFrame(key);
				return true;
			case "look":
				Look(output);
				return true;
			default:
				output.WriteLine("unknown input: " + line + " (click NAME, tap X Y, drag NAME DX DY, type NAME TEXT, key KEY, look)");
				return true;
		}
	}

	/// <summary>One move of the drag under way each frame; then the finger lifts and the line has acted.</summary>
	static bool Dragging()
	{
		if (dragMoves < DragFrames)
		{
			UICamera.Drag(dragged, dragStep, dragMoves++ == 0);
			return false;
		}
		UICamera.Release(dragged);
		dragged = null;
		actedAt = Time.frameCount;
		return true;
	}

	static bool SeenBefore(GameObject found)
	{
		if (found == null || found != seen)
		{
			seen = found;
			seenSince = Time.frameCount;
			return false;
		}
		if (Time.frameCount - seenSince < SettleFrames)
			return false;
		seen = null;
		return true;
	}

	/// <summary>
	/// The newest active object named so (or whose path ends so) that passes the test; with a number N, the Nth of them
	/// (from 1, in the order `look` lists them), for rows that show the same button.
	/// </summary>
	static GameObject Shown(string name, Predicate<GameObject> test, int nth = 0)
	{
		GameObject found = null;
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
			if ((go.name == name || Path(go).EndsWith("/" + name)) && test(go))
			{
				found = go;
				if (--nth == 0)
					break;
			}
		return nth > 0 ? null : found;
	}

	static bool Clickable(GameObject go)
	{
		Collider collider = go.GetComponent<Collider>();
		return collider != null && collider.enabled && go.activeInHierarchy;
	}

	static string Path(GameObject go)
	{
		return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
	}

	static void Look(TextWriter output)
	{
		List<string> clicks = new List<string>();
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
			if (Clickable(go))
				clicks.Add(go.name);
		output.WriteLine("look: click " + string.Join(" | ", clicks));
		List<string> texts = new List<string>();
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
			if (label.isVisible && !string.IsNullOrEmpty(label.text))
				texts.Add(label.text.Replace("\n", " ").Trim());
		output.WriteLine("look: text " + string.Join(" | ", texts));
	}
}
