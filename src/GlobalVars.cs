using UnityEngine;

/// <summary>
/// Holds camera references for other scripts to read. It has no behaviour of its own.
/// </summary>
public class GlobalVars : MonoBehaviour {
	public GameObject cam;
	public Camera Mcamera;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
