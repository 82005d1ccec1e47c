using UnityEngine;

/// <summary>
/// Only holds a reference to `split` and has no behaviour of its own.
/// </summary>
public class LightsRendering : MonoBehaviour {
public GameObject split;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
