using UnityEngine;

public class SoundManager : MonoBehaviour {


	public AudioSource audiosource;
	public AudioClip coin;
	public static SoundManager Instance;


	private static SoundManager instance{
		get{
			return Instance;
		}
		
	}

	/// <summary>
	/// Singleton. The last SoundManager to wake becomes Instance.
	/// </summary>
	void Awake(){
	
		Instance = this;
	}
	// Use this for initialization
	void Start () {
				// Assigned in Start, so a CoinCollect call before Start finds no source.
				audiosource = this.gameObject.GetComponent<AudioSource> ();
				
		}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// PlayOneShot lets coin sounds overlap instead of cutting each other off.
	/// </summary>
	public void CoinCollect(){

		audiosource.PlayOneShot (coin);
	}
}
