/*
 * Unlocks level buttons from the saved "Level" count: button 0 is always open, and a saved 3 opens
 * buttons 1 and 2 by hiding their lock images each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Level_Mangar : MonoBehaviour {
	public GameObject[] lockimg;
	public Button[] lvlbnt;
	int totalUnlock;
	public DOTween dotween;

	// Use this for initialization
	void Start () {
		lockimg [0].SetActive (false);
				lvlbnt [0].enabled = true;
		totalUnlock = PlayerPrefs.GetInt ("Level", 0);
		dotween = new DOTween ();
		}
	
	// Update is called once per frame
	void Update () {
		for (int i=1; i<totalUnlock; i++) {
			lockimg[i].SetActive(false);
			lvlbnt[i].enabled = true;
		}

	}
}
