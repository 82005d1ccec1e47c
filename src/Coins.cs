using UnityEngine;

public class Coins : MonoBehaviour {
	public float speed;
	// Use this for initialization
	void Start () {
		speed = 60;
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate (0, 0, speed * Time.deltaTime);


	}
	void OnTriggerEnter(Collider col){
		if (col.gameObject.transform.root.tag == "Player") {
						Cameraaa.coinCount++;
						SoundManager.Instance.CoinCollect ();
			// Moved far away so the coin vanishes at once.
			transform.Translate (0, 0, 10000);
						// Destroy(this) removes only this component, not the GameObject.
						Destroy (this, 2);
				}
	}
}
