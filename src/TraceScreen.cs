/*
 * A MonoBehaviour that, two seconds after Start, turns each direct child into one JSON tile object
 * and logs the whole set as a JSON array. A child's world position becomes integer grid
 * coordinates, and the part of its name before the first underscore selects the terrain. Tiles are
 * collected in pieces, keyed by "x_y".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RalveZa;

public class TraceScreen : MonoBehaviour
{
	private Dictionary<string, string> pieces;

	// Use this for initialization
	void Start ()
	{
		pieces = new Dictionary<string, string>();
		StartCoroutine(IterateChild(2));
	}
	
	public IEnumerator IterateChild(float delay)
	{
		yield return new WaitForSeconds(delay);
		System.Int32 maxX = System.Int32.MinValue;
		System.Int32 maxY = System.Int32.MinValue;
		for (int i = 0; i < transform.childCount; i++)
		{
			GameObject go = transform.GetChild(i).gameObject;
			// The offsets are applied and the result is truncated toward zero, and y is negated so
			// lower objects get larger y. For example, a child at (5.5, -6.5) lands on x 2, y 2.
			int xpos = (int) (go.transform.position.x - 3.5f);
			int ypos = (int) (-go.transform.position.y - 4.5f);

			if (xpos > maxX) {
				maxX = xpos;
			}
			if (ypos > maxY) {
				maxY = ypos;
			}
			
			string type = go.name.Split('_')[0];
			
			// A cliff is written as terrain "sea". The six building types below also get owner -1,
			// and any other prefix is copied as the terrain unchanged.
			if (type == "cliff") {
				string json = "{\"x\":"+xpos + ",\"y\":" + ypos + ",\"terrain\":\"sea\"}";
				// A second child mapping to the same cell makes Add throw, which ends the
				// coroutine before anything is logged.
				pieces.Add(xpos + "_" + ypos, json);
			} else if (type == "airport") {
				string json = "{\"x\":"+xpos + ",\"y\":" + ypos + ",\"terrain\":\""+type+"\",\"owner\":-1}";
				pieces.Add(xpos + "_" + ypos, json);
			} else if (type == "seaport") {
				string json = "{\"x\":"+xpos + ",\"y\":" + ypos + ",\"terrain\":\""+type+"\",\"owner\":-1}";
				pieces.Add(xpos + "_" + ypos, json);
			} else if (type == "city") {
				string json = "{\"x\":"+xpos + ",\"y\":" + ypos + ",\"terrain\":\""+type+"\",\"owner\":-1}";
				pieces.Add(xpos + "_" + ypos, json);
			} else if (type == "hq") {
				string json = "{\"x\":"+xpos + ",\"y\":" + ypos + ",\"terrain\":\""+type+"\",\"owner\":-1}";
				pieces.Add(xpos + "_" + ypos, json);
			} else if (type == "factory") {
				string json = "{\"x\":"+xpos + ",\"y\":" + ypos + ",\"terrain\":\""+type+"\",\"owner\":-1}";
				pieces.Add(xpos + "_" + ypos, json);
			} else if (type == "barracks") {
				string json = "{\"x\":"+xpos + ",\"y\":" + ypos + ",\"terrain\":\""+type+"\",\"owner\":-1}";
				pieces.Add(xpos + "_" + ypos, json);
			} else {
				string json = "{\"x\":"+xpos + ",\"y\":" + ypos + ",\"terrain\":\""+type+"\"}";
				pieces.Add(xpos + "_" + ypos, json);
			}
			
		}
		
		string output = "[";
		int ct = 0;
		// The comma placement assumes pieces holds exactly tot entries, one per cell of the grid
		// from 0..maxX by 0..maxY. The entries come out in the dictionary's enumeration order.
		int tot = ((maxX+1)*(maxY+1));
		RalveZa.Logger.Debug("tot: " + tot);
		foreach(KeyValuePair<string, string> kv in pieces) {
			if (ct < tot - 1) {
				output = output + kv.Value + ",";
			}  else {
				output += kv.Value;
			}
			ct++;
		}
		output += "]";
		RalveZa.Logger.Debug(output);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
