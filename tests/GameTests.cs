/*
 * Plays the game through Game.Run command lines, as the host does, and checks the scene, script
 * fields and stub state after each step. Engine, PlayerPrefs, Time and Cameraaa's static flags
 * outlive each test, so the tests run one at a time and each begins with Game.Start or Go. Times
 * in the checks count from the click or wait before them, at 0.02 s a frame.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of ../shared/JOBS.md, then the rules the jobs rest on.
public class GameTests {
	/// <summary>
	/// Console output stays redirected after the call; each call returns only what its own lines
	/// printed.
	/// </summary>
	static string Play(params string[] lines) {
		var output = new StringWriter();
		Console.SetOut(output);
		foreach (var line in lines) Game.Run(line);
		return output.ToString();
	}

	/// <summary>
	/// Both call methods of Cameraaa, the Camera object's first MonoBehaviour, with the value 1.
	/// </summary>
	const string Gas = "click Camera BikeAccelForward 1", Back = "click Camera BikeAccelBack 1";

	/// <summary>
	/// Resets Cameraaa's static flags, which outlive scene loads, then waits out the countdown that
	/// ends in "Go!".
	/// </summary>
	static void Go(int level = 1) {
		Game.Start();
		Cameraaa.GameSuccess = Cameraaa.gameover = false;
		Play("click Menu OnPlayClicked", "click Level" + level, "wait 3.2");
	}

	/// <summary>
	/// Runs one frame at a time and never returns if done stays false.
	/// </summary>
	static void Until(Func<bool> done) {
		while (!done()) Play("wait 0.02");
	}

	/// <summary>
	/// Reversing from z 0 meets the barrier. The game-over screen must stay hidden for hiddenFor
	/// seconds after the crash and be shown 0.2 s later.
	/// </summary>
	static void ReverseIntoBarrierThenGameOverAfter(string hiddenFor) {
		Play(Back);
		Until(() => Bike.crash);
		Play("wait " + hiddenFor);
		Assert.False(Find("GameOverScreen"));
		Play("wait 0.2");
		Assert.True(Find("GameOverScreen"));
	}

	static BikeControl Bike => GameObject.Find("Motorbike1").GetComponent<BikeControl>();
	/// <summary>
	/// Returns null when the object is absent or inactive. A Transform converts to bool, so
	/// Assert.True(Find(x)) checks that x is shown.
	/// </summary>
	static Transform Find(string name) => GameObject.Find(name)?.transform;
	static Text Text(string name) => Find(name).GetComponent<Text>();

	[Fact]
	public void MainMenu() {
		Game.Start();
		Assert.Contains("ad asked for", Play("click Menu OnPlayClicked"));
		Assert.True(Find("LevelScreen") && !Find("HomeScreen"));
		Play("click Menu back_Clicked", "key Escape");
		Assert.True(Find("QuitScreen") && !Find("HomeScreen"));
		Play("click Menu OnClickedNo");
		Assert.True(Find("HomeScreen") && !Find("QuitScreen"));
		Assert.Contains("open https://play.google.com/store/apps/", Play("click Menu OnMoreClicked", "click Menu OnRateClicked"));
		Assert.Contains("quit", Play("click Menu OnClickedYes", "wait 1"));
	}

	[Fact]
	public void LevelLocks() {
		// With "Level" set to 3, Level3 is unlocked and Level4 is locked, so clicking Level4 stays
		// on the menu.
		PlayerPrefs.SetInt("Level", 3);
		Game.Start();
		Play("click Menu OnPlayClicked", "wait 0.1");
		Assert.True(Find("Level3").GetComponent<Button>().enabled && !Find("Lock3") && Find("Lock4"));
		Play("click Level4", "wait 0.1");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void StartLevel() {
		Game.Start();
		Play("click Menu OnPlayClicked");
		bool loading = false;
		// Clicks inside a frame to catch the loading screen before the end-of-frame load replaces
		// the menu.
		Engine.Frame(() => { Find("Level1").GetComponent<Button>().onClick(); loading = Find("LoadingScreen"); });
		Assert.True(loading && Application.loadedLevel == 1);
		// Times from the click: "1" at 2.9 s, "Go!" and control at 3.1 s, the panel gone by 6.2 s
		// and the plane gone by 8.1 s.
		Play("wait 2.9");
		Assert.Equal("1", Text("Counter").text);
		Assert.False(Bike.activeControl || Find("UserControls"));
		Play("wait 0.2");
		Assert.Equal("Go!", Text("Counter").text);
		Assert.True(Bike.activeControl && Find("UserControls"));
		Play("wait 2.9");
		Assert.True(Find("ReadyPanel") && Find("Plane"));
		Play("wait 0.2");
		Assert.False(Find("ReadyPanel"));
		Play("wait 1.9");
		Assert.False(Find("Plane"));
	}

	[Fact]
	public void Ride() {
		Go();
		Play(Gas, "click Camera BikeSteer 0.5", "wait 1.5");
		// Gaining 15 km/h a second for about 1.5 s gives about 22 km/h, still under gear 1's limit
		// of 30.
		Assert.True(Bike.speed > 20 && Bike.currentGear == 1 && Bike.motorRPM > 1000);
		var turned = Find("Motorbike1").eulerAngles;
		// Half steer turns the bike 30 degrees a second. The lean is negative, so eulerAngles.z
		// wraps to just under 360.
		Assert.True(turned.y > 30 && turned.z > 300 && Find("Motorbike1").position.x > 1);
	}

	[Fact]
	public void Hud() {
		PlayerPrefs.SetInt("max_d", 0);
		Go();
		// After 150 boosted frames the bike reaches 90 km/h and the reserve is at 25, so the bar's
		// scale is 0.25. About 38 m are covered, past Coin1 at z 20 only.
		Play(Gas, "click Camera BikeShift true", "wait 3");
		Assert.Equal(((int)Bike.speed).ToString(), Text("Speed").text);
		Assert.Equal(Bike.currentGear + "", Text("Gear").text);
		Assert.Equal(Color.green, Text("Gear").color);
		Assert.Equal((535 - Bike.motorRPM / 20) % 360, Find("Needle").eulerAngles.z, 1);
		Assert.Equal(0.25f, Find("ShiftBar").localScale.y, 2);
		int metres = (int)Find("Motorbike1").position.z;
		Assert.Equal(" " + metres + "/m", Text("Distance").text);
		Assert.Equal(metres + "/m", Text("MaxDistance").text);
		Assert.Equal("1", Text("Coins").text);
		Assert.Equal(PlayerPrefs.GetInt("most_c") + "", Text("MostCoins").text);
	}

	[Fact]
	public void ChaseCamera() {
		Go();
		var camera = Find("Camera");
		Assert.Equal(5, Vector3.Distance(camera.position, Find("Biker").position), 1);
		Play(Gas);
		Until(() => Find("Motorbike1").position.z > 53);
		Assert.True(Vector3.Distance(camera.position, Find("Biker").position) < 4);
		Assert.Equal(60 + Bike.speed / 10, camera.GetComponent<Camera>().fieldOfView, 1);
		Play("click Camera BikeAccelForward 0", "click Camera BikeHandBrake true", "key C", "wait 2");
		Assert.Equal(Find("View1").position, camera.position);
		Play("click Camera CameraSwitch", "wait 0.1");
		Assert.Equal(Find("View2").position, camera.position);
		Play("click Camera CameraSwitch", "wait 1");
		Assert.Equal(5, Vector3.Distance(camera.position, Find("Biker").position), 1);
		Play("click Camera BikeHandBrake false", Back);
		Until(() => Bike.crash);
		Play("wait 0.1");
		Assert.Equal(Quaternion.LookRotation(Find("Biker").position - camera.position).eulerAngles.y, camera.eulerAngles.y, 1);
	}

	[Fact]
	public void CoinsSpinAndCount() {
		Go();
		var coin = Find("Coin1");
		float turn = coin.eulerAngles.z;
		Play("wait 1");
		Assert.Equal(60, coin.eulerAngles.z - turn, 1);
		Assert.Contains("sound coin", Play(Gas, "wait 3.5"));
		Assert.True(Cameraaa.coinCount == 1 && coin.position.z > 10000);
	}

	[Fact]
	public void Opponent() {
		Go();
		Assert.Equal(16, Find("Opponent").position.z, 0);
		Play("wait 16");
		Assert.False(Cameraaa.gameover);
		Play("wait 1");
		Assert.True(Cameraaa.gameover);
		Play("wait 7");
		Assert.Equal(0, Find("Opponent").GetComponent<CarMove>().crruntpoint);
		Assert.InRange(Find("Opponent").position.z, 100, 110);
		ReverseIntoBarrierThenGameOverAfter("1.4");
	}

	[Fact]
	public void CrashAndGameOver() {
		Go();
		ReverseIntoBarrierThenGameOverAfter("2.9");
		Assert.True(!Find("HUD") && Bike.speed == 0 && Time.timeScale == 0);
		Go();
		Bike.crash = true;
		// Three parts mean "ad asked" was printed exactly twice.
		Assert.Equal(3, Play("click Camera OnClickedPaused", "wait 1", "click Camera OnClickedResume", "wait 3.1").Split("ad asked").Length);
	}

	[Fact]
	public void FinishAndLevelComplete() {
		// A stored "Level" of 10 is not lowered by finishing level 1. Finishing level 10 and
		// clicking Next stores 11 and leads back to the menu.
		PlayerPrefs.SetInt("Level", 10);
		Go();
		Play(Gas);
		Until(() => Cameraaa.GameSuccess);
		Play("wait 0.9");
		Assert.False(Find("SuccessWindow"));
		Play("wait 0.2");
		Assert.True(Find("SuccessWindow") && Time.timeScale == 0 && PlayerPrefs.GetInt("Level") == 10);
		Play("click Camera OnNext_Clicked");
		Assert.Equal(2, Application.loadedLevel);
		Go(10);
		Play(Gas, "wait 9", "click Camera OnNext_Clicked");
		Assert.True(Application.loadedLevel == 0 && PlayerPrefs.GetInt("Level") == 11);
	}

	[Fact]
	public void PauseAndResume() {
		Go();
		Play(Gas, "wait 1", "click Camera OnClickedPaused");
		var place = Find("Motorbike1").position;
		Play("wait 1");
		Assert.True(Find("PauseScreen") && !Find("HUD") && !Bike.GetComponent<AudioSource>().enabled);
		Assert.Equal(place, Find("Motorbike1").position);
		Play("click Camera OnClickedResume", "wait 1");
		Assert.True(Find("HUD") && !Find("PauseScreen") && Bike.GetComponent<AudioSource>().enabled && Find("Motorbike1").position.z > place.z);
		Play("click Camera OnClickedPaused", "click Camera OnClickedNo");
		Assert.True(Time.timeScale == 1 && Bike.speed == 0 && Bike.GetComponent<AudioSource>().enabled);
		Play("wait 1", "click Camera OnClickedYes");
		Assert.True(Time.timeScale == 1 && Bike.speed == 0);
	}

	[Fact]
	public void RestartAndLeave() {
		Go();
		Play(Gas, "wait 1", "key R", "wait 1");
		Assert.True(Find("Motorbike1").position.z == 0 && Text("Counter").text == "3");
		Play("click Camera OnClickedRestart", "wait 0.1");
		Assert.Equal("3", Text("Counter").text);
		Play("click Camera OnClickedHome");
		Assert.Equal(0, Application.loadedLevel);
		Go();
		Play("key Escape");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void ResetBike() {
		Go();
		Play(Gas, "click Camera BikeSteer 1", "wait 1", "click Camera BikeSteer 0");
		float yaw = Find("Camera").eulerAngles.y;
		Play("key G", "wait 0.2");
		Assert.True(Find("Motorbike1").position.y > 1);
		Assert.Equal(yaw, Find("Motorbike1").eulerAngles.y, 0);
	}

	[Fact]
	public void PoliceLights() {
		Go();
		Play("key E", "wait 0.1");
		// At flashRate 4 each light stays on for 0.25 s in turn, so the two differ and swap within
		// the next 0.25 s.
		bool red = Find("RedLight");
		Assert.True(red != Find("BlueLight"));
		Play("wait 0.25");
		Assert.True(red != Find("RedLight"));
		Play("key E", "wait 0.1");
		Assert.False(Find("RedLight") || Find("BlueLight"));
		// global:: is needed because inside this class PoliceLights names the test method.
		UnityEngine.Object.Destroy(Bike.GetComponent<global::PoliceLights>());
		Play("key E", "wait 0.5");
		Assert.False(Find("RedLight") || Find("BlueLight"));
	}

	[Fact]
	public void Share() {
		Go();
		Assert.Contains("open https://www.facebook.com/", Play("click Camera OnClickedFacebock"));
		Assert.Contains("open https://twitter.com/", Play("click Camera OnClickedTwitter"));
	}

	[Fact]
	public void BikeTakesNoInputBeforeGoOrAfterCrash() {
		Game.Start();
		Play("click Menu OnPlayClicked", "click Level1", "wait 0.1", Gas, "wait 2.8");
		Assert.True(Bike.speed == 0 && Bike.NeutralGear);
		Play("wait 1");
		float speed = Bike.speed;
		Bike.crash = true;
		Play("wait 1");
		// After the crash, input is ignored and the bike coasts down at 5 km/h a second.
		Assert.Equal(speed - 5, Bike.speed, 1);
	}

	[Fact]
	public void PowerShiftDrainsAndRefills() {
		Go();
		Play(Gas, "click Camera BikeShift true", "wait 2");
		// Two boosted seconds: the reserve is 100 - 2 × 25 = 50 and the speed is 2 × 30 = 60 km/h.
		Assert.Equal(50, Bike.powerShift, 0);
		Assert.Equal(60, Bike.speed, 0);
		Play("wait 2.5", "click Camera BikeShift false", "wait 1");
		// Held past empty, the reserve stays near 0. After release it refills at 10 a second, so
		// it is about 10 after 1 s.
		Assert.Equal(10, Bike.powerShift, 0);
	}

	[Fact]
	public void GearsAndRpmFollowTheSpeed() {
		Go();
		Assert.Equal(1000, Bike.motorRPM);
		// After 1.9 s the speed is near 28 km/h, high in gear 1's band of 0 to 30. After 0.2 s
		// more it is just past 30, low in gear 2's band.
		Play(Gas, "wait 1.9");
		float rpm = Bike.motorRPM;
		Assert.True(Bike.currentGear == 1 && rpm > 4000);
		Play("wait 0.2");
		Assert.True(Bike.currentGear == 2 && Bike.motorRPM < 2000);
	}

	[Theory, InlineData(true, "N"), InlineData(false, "1")]
	public void GearTextFollowsAutomaticOrManualGears(bool automatic, string rolling) {
		Go();
		Bike.bikeSetting.automaticGear = automatic;
		Play(Gas, "wait 0.02");
		Assert.Equal(rolling, Text("Gear").text);
		Play("wait 1", "click Camera BikeAccelForward 0", Back, "wait 0.2");
		Assert.True(Bike.currentGear == 1 && Bike.speed < 15);
		Play("wait 2");
		// The back pedal brakes the bike to a stop, the bike picks reverse at standstill, and it
		// reaches the reverseSpeed of 20 in gear 0.
		Assert.True(Bike.currentGear == 0 && Bike.speed == 20 && Text("Gear").text == "R");
		Assert.Equal(Color.red, Text("Gear").color);
		Play("click Camera BikeAccelBack 0", "click Camera BikeHandBrake true", "wait 1");
		Assert.Equal("N", Text("Gear").text);
	}
}
