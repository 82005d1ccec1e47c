/*
 * Runs the main menu by switching which of the home, level-select, quit and loading panels is
 * active, and exposes itself through the static `Instance` set in `Awake`. Most buttons also
 * request an interstitial ad through AdsScript. Picking a level stores its number and starts
 * loading that build index asynchronously behind the loading panel. Escape on the home screen
 * opens the quit panel, whose yes button quits the application and whose no button restores the
 * home screen.
 */
using UnityEngine;

public class GUIManger : MonoBehaviour {
	public string rate_URL;
	public string more_URL;

	// Use this for initialization
	public GameObject HomeScreen;
	public GameObject QuitScreen;
	public GameObject LevelScreen;
	public GameObject LoadingSAcreen;
	public MainState CurrentState;
	public static GUIManger Instance;
	private int i, Current_level;


	private static GUIManger instance{
		get{
			return Instance;
		}
	}
	public enum MainState{
		main,game,selection,quit,loading

	}


	void Awake(){
		Instance = this;
	}

	// Use this for initialization
	void Start () {
		CurrentState = MainState.main;
		i = 0;
		Current_level = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// `GetKey` holds true while Escape is down, but the home screen is hidden by the first
		// call, so this fires once.
		if(   Input.GetKey(KeyCode.Escape)  && HomeScreen.activeSelf   ) {
            On_back_Clicked();
        }
	}
	public void OnPlayClicked(){
		AdsScript.Instance._ADShowHeyzapInterstitial ();
	
		HomeScreen.SetActive(false);
		LoadingSAcreen.SetActive(false);
		QuitScreen.SetActive(false);
		LevelScreen.SetActive(true);
	}
	
	public void OnMoreClicked(){
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Games");
			 }
	
	public void OnRateClicked(){
		
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.samplegames.motoracer");

	}
	
	/// <summary>
	/// `level` is used directly as a build index by `Loadingg`.
	/// </summary>
	public void OnLevel_Clicked(int level)
	{
		AdsScript.Instance._ADShowHeyzapInterstitial ();
		Current_level = level;
		Loadingg ();
	}
	void On_back_Clicked(){
		AdsScript.Instance._ADShowHeyzapInterstitial ();

            HomeScreen.SetActive(false);
			LoadingSAcreen.SetActive(false);
			QuitScreen.SetActive(true);
			LevelScreen.SetActive(false);
    }

	public void Loadingg() {

		HomeScreen.SetActive(false);
		LoadingSAcreen.SetActive(true);
		LevelScreen.SetActive(false);
		// Loads in the background while the loading panel stays visible; the scene replaces the
		// menu once loading finishes.
		Application.LoadLevelAsync(Current_level);
	}

	public void OnClickedYes(){

		Application.Quit();
	}

	public void OnClickedNo(){

		QuitScreen.SetActive(false);
		LoadingSAcreen.SetActive(false);
		HomeScreen.SetActive(true);

	}
	public void back_Clicked()
	{
		AdsScript.Instance._ADShowHeyzapInterstitial ();
		
		LoadingSAcreen.SetActive(false);
		QuitScreen.SetActive(false);
		LevelScreen.SetActive(false);
		HomeScreen.SetActive(true);
	}
}
