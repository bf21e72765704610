using UnityEngine;

/// <summary>
/// Pans the main camera opposite to the drag.
/// </summary>
public class DragNGUI : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void OnDrag(Vector2 delta)
	{
		Debug.Log(delta);
		//should be pixel perfect
		Vector2 camMove = Vector2.Scale(delta, -Vector2.one);
		// Dividing by 200 converts drag pixels to world units: a 200-pixel drag moves the camera 1
		// unit.
		Camera.main.transform.position += (Vector3)camMove/200f;
	}
}
