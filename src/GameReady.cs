/*
 * Runs a pre-race countdown. It starts at 3 and drops by one each second after a one-second delay,
 * while the bike named "Motorbike1" is held at speed 0. At 0 it shows "Go!", enables the bike's
 * controls and the user-control panel, and removes the `hide_me` overlay 3 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameReady : MonoBehaviour {
	public Text counter;
	public   int countdown;
	public GameObject hide_me;
	GameObject bike;
	public GameObject SHowUserControl;
	bool showControl;

	void Start () {
		countdown = 3;
		bike = GameObject.Find ("Motorbike1");
		InvokeRepeating ("COuntDown", 1f, 1f);
				bike.GetComponent<BikeControl> ().speed = 0;
		hide_me.SetActive (true);
	}
	
	// Update is called once per frame
	void Update () {
		
		if (countdown == 0) {
			counter.text = "Go!";
			bike.GetComponent<BikeControl> ().activeControl = true;
			Destroy(hide_me,3f);
		}
		if (countdown == 0) {
			counter.text = "Go!";
			showControl = true;
			
		} else {      
			counter.text = "" + countdown;
		}


		if (showControl) {
			SHowUserControl.SetActive(true);
			showControl = false;
		}
		
	}
	void COuntDown()
	{
		// Stops at 0, so `Update` keeps seeing 0 and the Go state holds.
		if (countdown > 0) {
			countdown--;
		}
	}
}
