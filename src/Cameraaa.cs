/*
 * Drives the gameplay camera and in-race HUD for the bike named by `target`, and runs the race
 * outcome flow. `Start` caches the bike's BikeControl, Rigidbody and camera mount points, then
 * `Update` redraws speed, gear, tachometer, coins and distance, switches views and keeps best
 * distance and coin records in PlayerPrefs. Coins and FinishLine reach this class only through the
 * static `coinCount`, `GameSuccess` and `gameover` flags, which `Update` polls to schedule
 * `LevelComplete` or `Overgame`. Those two methods and the pause handler freeze play by setting
 * `Time.timeScale` to 0, and `Start` and the resume and retry handlers set it back to 1.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
public class Cameraaa : MonoBehaviour {
	public GameObject gameSuccessWindow;
	public GameObject gamePlayScreen;
	public GameObject GameOverScreen;
	public GameObject puseScreen;

	public float smooth = 0.3f;
	public float distance = 5.0f;
	public float height = 1.0f;
	public float Angle = 20.0f;
	public float adstimer = 60f;
	public float countdown = 5;
	public Transform target;
	public Transform BikerMan;
	public string Twitter_URL;
	public string FB_URL;
	/// <summary>
	/// Overwritten in `Start` from the bike's settings; index `Switch - 1` selects a mount, and
	/// `Switch` 0 means the orbiting chase view.
	/// </summary>
	public List<Transform> cameraSwitchView;
	public BikeUIClass BikeUI;

	/// <summary>
	/// Layers the chase-camera raycast can hit; the default of 0 matches no layer, so the camera
	/// stays at full `distance` until a mask is set.
	/// </summary>
	public LayerMask lineOfSightMask = 0;
	
	public static int coinCount;
	public Transform startpos;
	public static bool GameSuccess;
	private bool internetPossiblyAvailable;
	float sscore;
	
	private float thisAngle = -150;
	
	private float yVelocity = 0.0F;
	private float xVelocity = 0.0F;
	[HideInInspector]
	public int Switch = 0;
	private int gear = 0; 
	private float restTime = 0;
	private Rigidbody myRigidbody;
	private BikeControl bikeScript;
	private int PLValue = 0;
	GameObject player;
	int meters;
	public static bool gameover = false;
	/// <summary>
	/// Toggles `PLValue` between 0 and 1 and mirrors it into `PoliceLights.activeLight`; it does
	/// nothing when the bike has no PoliceLights component.
	/// </summary>
	public void PoliceLightSwitch(){
		if (!target.gameObject.GetComponent<PoliceLights>())return;
		PLValue+=1;
		if (PLValue>1){
			PLValue=0;
		}			
		if (PLValue==1){
			target.gameObject.GetComponent<PoliceLights>().activeLight=true;
		}
		if (PLValue==0){
			target.gameObject.GetComponent<PoliceLights>().activeLight=false;
		}		
	}
	/// <summary>
	/// Cycles `Switch` through 0..Count: with 3 mounts it goes 0,1,2,3,0, so
	/// `cameraSwitchView[Switch-1]` stays in range.
	/// </summary>
	public void CameraSwitch(){
		Switch+=1;
		if (Switch>cameraSwitchView.Count){
			Switch=0;
		}
	}
	
	/// <summary>
	/// These input setters write straight into BikeControl fields, so they need `bikeScript` to
	/// have been set in `Start` first.
	/// </summary>
	public void BikeAccelForward(float amount){
		bikeScript.accelFwd = amount;
	}
	public void BikeAccelBack(float amount){
		bikeScript.accelBack = amount;
	}
	public void BikeSteer(float amount){
		bikeScript.steerAmount = amount;
	}
	public void BikeHandBrake(bool braking){
		bikeScript.brake = braking; 
	}
	public void BikeShift(bool Shifting){
		bikeScript.shift = Shifting;
	}
	public void RestBike(){
		// Only acts while `restTime` is 0; `Update` moves any nonzero `restTime` back toward 0 at
		// one unit per second.
		if (restTime==0){
			myRigidbody.AddForce(Vector3.up * 500000);
			myRigidbody.MoveRotation(Quaternion.Euler(0, transform.eulerAngles.y, 0)); 
		}
	}
	void Start(){
		// A previous scene may have been left frozen by the pause, game-over or level-complete
		// screens, so the time scale is restored here.
		Time.timeScale = 1;
		coinCount = 0;
		
		bikeScript = target.GetComponent<BikeControl>();
		player = GameObject.FindGameObjectWithTag("Player");
		startpos = GameObject.Find("StartingPoint").transform;
		myRigidbody = target.GetComponent<Rigidbody>();
		cameraSwitchView = bikeScript.bikeSetting.cameraSwitchView;
		BikerMan = bikeScript.bikeSetting.bikerMan;
		GameOverScreen.SetActive (false);
		puseScreen.SetActive (false);
		switch(Application.internetReachability)
		{
		case NetworkReachability.ReachableViaCarrierDataNetwork:
			internetPossiblyAvailable=true;
			break;
		case NetworkReachability.ReachableViaLocalAreaNetwork:
			internetPossiblyAvailable=false;
			break;
		default:
			internetPossiblyAvailable=false;
			break;
		}
		// Removes the object named "Plane" after 8 seconds.
		Destroy (GameObject.Find("Plane"),8);
	}
	public void ShowBikeUI(){
		gear = bikeScript.currentGear;
		
		BikeUI.speedText.text = ((int)bikeScript.speed).ToString();
		// Automatic: speed above 1 with a positive gear shows the gear in green, speed above 1
		// otherwise shows red "R", and speed up to 1 shows "N".
		if (bikeScript.bikeSetting.automaticGear){
			if (gear>0&&bikeScript.speed>1){
				BikeUI.GearText.color=Color.green;
				BikeUI.GearText.text = gear.ToString();
			}else if (bikeScript.speed>1){
				BikeUI.GearText.color=Color.red;
				BikeUI.GearText.text = "R";
			}else{
				BikeUI.GearText.color=Color.white;
				BikeUI.GearText.text = "N";
			}
		}else{
			if (bikeScript.NeutralGear){
				BikeUI.GearText.color=Color.white;
				BikeUI.GearText.text = "N";
			}else{
				if (bikeScript.currentGear!=0){
					BikeUI.GearText.color=Color.green;
					BikeUI.GearText.text = gear.ToString();
				}else{
					BikeUI.GearText.color=Color.red;
					BikeUI.GearText.text = "R";
				}
			}
		}
		
		// Maps RPM to a needle angle: 3000 rpm gives 150 - 175 = -25, drawn as +25 degrees around
		// Z. The clamp caps the angle at 90 from 5300 rpm upward.
		thisAngle = bikeScript.motorRPM/20 - 175;
		thisAngle = Mathf.Clamp(thisAngle,-180,90);
		
		//Needle
		BikeUI.tachometerNeedle.rectTransform.rotation = Quaternion.Euler(0, 0, -thisAngle);
		
		// Fills the shift bar vertically in proportion to `powerShift`; 50 gives a Y scale of 0.5.
		BikeUI.barShiftGUI.rectTransform.localScale = new Vector3(1,bikeScript.powerShift/100,1); 
	}
	void Update(){
		// Coins and distance are drawn before the `target` check; distance freezes at its last
		// value once the bike crashes.
		BikeUI.Coins.text = "" + coinCount;
		if (!bikeScript.crash) {
			meters = (int)Vector3.Distance (startpos.position, player.transform.position);
			BikeUI._Distancetxt.text = " " + meters + "/m";
		}
		if (!target)
			return;

		if (Input.GetKey (KeyCode.Escape)) {
			Application.LoadLevel(0);
		}
		
		// Re-reads the components every frame so the controls and HUD follow whatever object
		// `target` currently points at.
		bikeScript = target.GetComponent<BikeControl>();
		myRigidbody = target.GetComponent<Rigidbody>();
		if(Input.GetKeyDown(KeyCode.G) )
		{
			RestBike();
		}	
		if(Input.GetKeyDown(KeyCode.R) )
		{
			Application.LoadLevel(Application.loadedLevel);
		}
		
		if(Input.GetKeyDown(KeyCode.E) )
		{
			PoliceLightSwitch();
		}
		if (restTime!=0){
			restTime = Mathf.MoveTowards(restTime,0,Time.deltaTime);
		}
		
		ShowBikeUI();
		// Widens the view with speed: speed 150 gives 75 degrees, and the field of view stays
		// between 60 and 90.
		GetComponent<Camera>().fieldOfView = Mathf.Clamp(bikeScript.speed/10+60,60,90);
		
		if(Input.GetKeyDown(KeyCode.C) ) {
			Switch+=1;
			
			if (Switch>cameraSwitchView.Count){
				Switch=0;
			}
		}
		// `LevelComplete` clears `GameSuccess` when it runs, which ends this scheduling.
		if (!bikeScript.crash || gameover) {
			if (GameSuccess) {
				Invoke ("LevelComplete", 1f);
			}
		}
		// FinishLine sets `gameover` when another tagged racer finishes. The 1.5 s game over is
		// queued once and the flag is cleared. In the same frame the next check sees `IsInvoking`
		// true, so it queues nothing more.
		if (bikeScript.crash&&gameover) {
			Invoke ("Overgame", 1.5f);
			gameover = false;
		} 
		// An ordinary crash waits 3 s before the game-over screen, and `IsInvoking` stops a new
		// call from being queued every frame.
		if (bikeScript.crash&&!gameover&&!IsInvoking ("Overgame")) {
			Invoke ("Overgame", 3f);
			
		}
		if (!bikeScript.crash){

			if(Switch==0){
				// Eases pitch toward the bike's pitch plus `Angle` and yaw toward its heading. The
				// velocities are kept across frames by `ref`.
				float angleX = Mathf.SmoothDampAngle ( transform.eulerAngles.x, target.eulerAngles.x + Angle, ref xVelocity, smooth);
				float angleY = Mathf.SmoothDampAngle ( transform.eulerAngles.y, target.eulerAngles.y, ref yVelocity, smooth);
				transform.eulerAngles = new Vector3(angleX,angleY, 0);
				
				
				
				// Places the camera behind the rotated view, `height` above the bike, pulled in by
				// any obstruction found by `AdjustLineOfSight`.
				Vector3 dir = transform.rotation * -Vector3.forward;
				float d = AdjustLineOfSight(target.position + new Vector3(0, height, 0), dir);
				transform.position = target.position + new Vector3(0, height, 0) + dir * d; 
			}else{
				
				// Mounted views snap position but blend rotation at `deltaTime*5` per frame.
				transform.position = cameraSwitchView[Switch-1].position;
				transform.rotation = Quaternion.Lerp(transform.rotation,cameraSwitchView[Switch-1].rotation,Time.deltaTime*5);
			}
		}else{
			// After a crash the camera stays where it is and only turns to watch the rider.
			Vector3 lookDirection = BikerMan.position - transform.position;
			transform.rotation = Quaternion.LookRotation(lookDirection);
		}

		// Missing keys read as 0, so the first positive distance or coin count is saved as the
		// record.
		if (meters > PlayerPrefs.GetInt("max_d"))
		{
			PlayerPrefs.SetInt("max_d", meters);
			PlayerPrefs.Save();
		}
		if (coinCount>PlayerPrefs.GetInt("most_c"))
		{
			PlayerPrefs.SetInt("most_c",coinCount);
			PlayerPrefs.Save();
		}
		
		BikeUI.Max_Distancetxt.text = ""+ PlayerPrefs.GetInt ("max_d",0 ) +"/m";
		BikeUI.Most_Coinstxt.text = ""+PlayerPrefs.GetInt ("most_c", 0);
		}
	/// <summary>
	/// Casts from the pivot along `direction` up to `distance`. A wall 3 units away with `distance`
	/// 5 returns 3, so the camera sits in front of the wall.
	/// </summary>
	float AdjustLineOfSight(Vector3 target, Vector3 direction){
		RaycastHit hit;
		
		if (Physics.Raycast(target, direction, out hit, distance, lineOfSightMask.value)){
			
			return hit.distance;
		}else{
			
			return distance;
		}
	}

	public void OnClickedYes()
	{
		bikeScript.speed=0;
		
		Time.timeScale=1;
	}

	public void OnClickedNo()
	{

				bikeScript.speed=0;
				Time.timeScale=1;
				GameObject.FindGameObjectWithTag("Player").GetComponent<AudioSource>().enabled=true;

	}

	public void OnClickedHome()
	{
		AdsScript.Instance._ADShowHeyzapInterstitial ();
		Application.LoadLevel("Main");
	}

	public void OnClickedRestart()
	{
		AdsScript.Instance._ADShowHeyzapInterstitial ();
		Application.LoadLevel(Application.loadedLevel);
	}

	public void OnClickedFacebock()
	{
		Application.OpenURL(FB_URL);
	}
	public void OnClickedTwitter()
	{
		Application.OpenURL(Twitter_URL);
	}
	public void OnClickedPaused()
	{

					AdsScript.Instance._ADShowHeyzapInterstitial ();

		target.gameObject.GetComponent<AudioSource>().enabled = false;
		GameOverScreen.SetActive(false);
		gamePlayScreen.SetActive(false);
		puseScreen.SetActive(true);
		Time .timeScale=0;

	}
	public void OnClickedResume()
	{
		GameOverScreen.SetActive(false);
		puseScreen.SetActive(false);
		gamePlayScreen.SetActive(true);
		target.gameObject.GetComponent<AudioSource>().enabled = true;
		Time .timeScale=1;
	}

	/// <summary>
	/// Freezes the run: disables the bike's control script and sound, shows only the game-over
	/// screen and stops time.
	/// </summary>
	void Overgame()
	{
		AdsScript.Instance._ADShowHeyzapInterstitial ();
		bikeScript.speed = 0;
		bikeScript.enabled = false;
		bikeScript.GetComponent<AudioSource>().enabled = false;
		GameOverScreen.SetActive(true);
		puseScreen.SetActive(false);
		gamePlayScreen.SetActive(false);
		Time .timeScale=0;
	}

	public void OnNext_Clicked()
	{
		AdsScript.Instance._ADShowHeyzapInterstitial ();
		Time .timeScale = 1;

		// Loads the next build index for indices below 10; from index 10 on it returns to the
		// "Main" scene.
		if(Application.loadedLevel<10){
			Application.LoadLevel(Application.loadedLevel + 1);
		}else{
			Application.LoadLevel("Main");
		}

    }
	void LevelComplete()
	{
		AdsScript.Instance._ADShowHeyzapInterstitial ();
		// Raises "Level" to loadedLevel+1. Level_Mangar reads it as the number of unlocked levels.
		if (PlayerPrefs.GetInt ("Level") <= Application.loadedLevel)
			PlayerPrefs .SetInt ("Level", Application.loadedLevel + 1);
		// Same freeze as `Overgame`, but the success window is shown instead.
		bikeScript.speed = 0;
		bikeScript.enabled = false;
		bikeScript.GetComponent<AudioSource>().enabled = false;
		GameOverScreen.SetActive(false);
		puseScreen.SetActive(false);
		gamePlayScreen.SetActive(false);
		gameSuccessWindow.SetActive (true);
		GameSuccess = false;
		Time .timeScale=0;

	}

	public void uniytads()
	{
	}
	
	[System.Serializable]
	public class BikeUIClass{
		public Image tachometerNeedle;
		public Image barShiftGUI;
		public Text speedText;
		public Text GearText;
		public Text Coins;
		public Text _Distancetxt;
		public Text Max_Distancetxt;
		public Text Most_Coinstxt;
	}
	
}
