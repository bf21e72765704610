using UnityEngine;

public class RotatePreloader : MonoBehaviour {
  public Material mat;
  // Use this for initialization
  void Start () {
  
  }
  public float rotatespeed = 8;
  public float flickerspeed=30;
  public float flickeramount=.2f;
  // Update is called once per frame
  void Update () {
    // Rotation is per frame rather than per second, so the spin speed depends on frame rate.
    transform.Rotate(new Vector3(0,0,rotatespeed));
    // Strength oscillates between 1 - 2 * amount and 1, e.g. 0.6 to 1 with amount 0.2.
    if(mat)mat.SetFloat ("strength", 1-flickeramount + flickeramount * Mathf.Sin (Time.time*flickerspeed)); 
  }
}
