using UnityEngine;

public class FinishLine : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	// Update is called once per frame
	void Update () {

	}
	/// <summary>
	/// Runs on every physics step while a collider stays inside, so the flags are set again and
	/// again.
	/// </summary>
	void OnTriggerStay(Collider other){
		if (other.gameObject.transform.root.tag=="opo"){
			
			Cameraaa.gameover = true;
		}
		else if (other.gameObject.transform.root.tag=="Player"){
			Cameraaa.GameSuccess = true;
		}
	}
	}
