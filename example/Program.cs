// The host's part: builds the game's scenes on the engine stand-in, runs frames and passes on the player's keys and clicks.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Game {
	/// <summary>
	/// Reads commands until input ends or a script calls Application.Quit.
	/// </summary>
	public static void Main() {
		Start();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) Run(line);
	}

	/// <summary>
	/// Scene 0 is the menu and scenes 1 to 10 are Level1 to Level10, all built alike by BuildLevel.
	/// Clearing the list first keeps repeated calls, which the tests make, from adding eleven more
	/// entries.
	/// </summary>
	public static void Start() {
		Engine.scenes.Clear();
		Engine.scenes.Add(("Main", BuildMain));
		for (int i = 1; i <= 10; i++) Engine.scenes.Add(("Level" + i, BuildLevel));
		Engine.quit = false;
		Engine.Load(0);
	}

	public static void Run(string line) {
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return;
		switch (w[0]) {
		case "wait":
			// Counts frames of 0.02 s each, so "wait 3.2" runs 160 frames. While Time.timeScale is
			// 0 the frames still run, with zero deltaTime.
			for (int i = 0; i < Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) / 0.02) && !Engine.quit; i++) Engine.Frame();
			break;
		case "key":
			// Frame clears Engine.keys at its end, so the key is seen for exactly one frame.
			Engine.keys.Add(Enum.Parse<KeyCode>(w[1]));
			Engine.Frame();
			break;
		case "click":
			// Click runs after every script's Update, so a scene it loads replaces this one at the
			// end of the same frame.
			Engine.Frame(() => Click(w));
			break;
		case "show":
			if (w.Length > 1) ShowObject(w[1]);
			else Show();
			break;
		}
	}

	/// <summary>
	/// Find sees only objects active in the hierarchy. With no method name, the Button is pressed,
	/// which does nothing if it is disabled or has no handler. Otherwise the named public method
	/// runs on the object's first MonoBehaviour, and a fourth word is converted to that method's
	/// first parameter type, so "true" becomes a bool.
	/// </summary>
	static void Click(string[] w) {
		var target = GameObject.Find(w[1]);
		if (!target) {
			Console.WriteLine("no active " + w[1]);
		} else if (w.Length == 2) {
			var button = target.GetComponent<Button>();
			if (button && button.enabled) button.onClick?.Invoke();
		} else {
			var script = target.GetComponent<MonoBehaviour>();
			var method = script.GetType().GetMethod(w[2]);
			method.Invoke(script, w.Length > 3 ? new[] { Convert.ChangeType(w[3], method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) } : null);
		}
	}

	/// <summary>
	/// Lists active objects below any root named Canvas, in creation order. The canvas itself has
	/// no parent, so it is skipped.
	/// </summary>
	static void Show() {
		Console.WriteLine("level " + Application.loadedLevel);
		foreach (var g in Engine.objects.Where(g => g.activeInHierarchy && g.transform.parent && g.transform.root.gameObject.name == "Canvas")) {
			var text = g.GetComponent<Text>();
			Console.WriteLine("  " + g.name + (text ? ": " + text.text + (text.color == default ? "" : " " + text.color) : ""));
		}
	}

	/// <summary>
	/// Searches hidden objects too, unlike Find.
	/// </summary>
	static void ShowObject(string name) {
		var g = Engine.objects.FirstOrDefault(o => o.name == name);
		if (!g) {
			Console.WriteLine(name + ": none");
			return;
		}
		var camera = g.GetComponent<Camera>();
		Console.WriteLine($"{name}: active {g.activeSelf}, position {g.transform.position}, rotation {g.transform.eulerAngles}" + (camera ? ", field of view " + camera.fieldOfView : ""));
	}

	/// <summary>
	/// The parent setter keeps the world position set just before it, so x, y and z are world
	/// coordinates even for children.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) {
		var g = new GameObject(name);
		g.transform.position = new(x, y, z);
		g.transform.parent = parent;
		return g;
	}

	static GameObject Hidden(string name, Transform parent) {
		var g = Make(name, parent);
		g.SetActive(false);
		return g;
	}

	static Text Label(string name, GameObject parent) => Make(name, parent.transform).AddComponent<Text>();

	/// <summary>
	/// AddComponent&lt;RectTransform&gt; replaces the object's Transform, and Image.rectTransform
	/// relies on this when it casts.
	/// </summary>
	static Image Picture(string name, GameObject parent) {
		var g = new GameObject(name);
		g.AddComponent<RectTransform>().parent = parent.transform;
		return g.AddComponent<Image>();
	}

	static Collider Box(GameObject g, float x, float y, float z, bool trigger = false) {
		var box = g.AddComponent<Collider>();
		box.size = new(x, y, z);
		box.isTrigger = trigger;
		return box;
	}

	static void BuildMain() {
		var canvas = Make("Canvas").transform;
		var menu = Make("Menu").AddComponent<GUIManger>();
		menu.HomeScreen = Make("HomeScreen", canvas);
		menu.QuitScreen = Hidden("QuitScreen", canvas);
		menu.LevelScreen = Hidden("LevelScreen", canvas);
		menu.LoadingSAcreen = Hidden("LoadingScreen", canvas);
		var levels = menu.LevelScreen.AddComponent<Level_Mangar>();
		// "Level" reaches 11 after the last level, so the arrays hold one slot more than there are levels.
		levels.lockimg = new GameObject[11];
		levels.lvlbnt = new Button[11];
		for (int i = 0; i < 11; i++) {
			// Takes a fresh copy on each pass, so each handler keeps its own level number rather
			// than the loop's final value.
			int index = i + 1;
			levels.lvlbnt[i] = Make("Level" + index, menu.LevelScreen.transform).AddComponent<Button>();
			levels.lvlbnt[i].enabled = false;
			// The eleventh button gets no handler.
			if (index <= 10) levels.lvlbnt[i].onClick = () => menu.OnLevel_Clicked(index);
			levels.lockimg[i] = Make("Lock" + index, levels.lvlbnt[i].transform);
		}
	}

	/// <summary>
	/// Every level has this same layout: the bike at the origin facing +z, coins at z 20, 40 and
	/// 60, the bridge at 50, the finish at 100 and a barrier behind at -10.
	/// </summary>
	static void BuildLevel() {
		var canvas = Make("Canvas").transform;
		var bike = Make("Motorbike1");
		bike.tag = "Player";
		var setting = bike.AddComponent<BikeControl>().bikeSetting;
		setting.cameraSwitchView.Add(Make("View1", bike.transform, 0, 1.5f, 3).transform);
		setting.cameraSwitchView.Add(Make("View2", bike.transform, 3, 1, 0).transform);
		setting.bikerMan = Make("Biker", bike.transform, 0, 1, 0).transform;
		bike.AddComponent<Rigidbody>().mass = 1000;
		bike.AddComponent<AudioSource>();
		Box(bike, 1, 1.5f, 2);
		bike.AddComponent<PoliceLights>().lights = new[] { Make("RedLight", bike.transform, -0.3f, 1.2f, 0), Make("BlueLight", bike.transform, 0.3f, 1.2f, 0) };
		Make("StartingPoint");
		Make("Plane");

		var hud = Make("HUD", canvas);
		var view = Make("Camera", null, 0, 3, -5).AddComponent<Cameraaa>();
		view.gameObject.AddComponent<Camera>();
		view.target = bike.transform;
		view.gamePlayScreen = hud;
		view.puseScreen = Hidden("PauseScreen", canvas);
		view.GameOverScreen = Hidden("GameOverScreen", canvas);
		view.gameSuccessWindow = Hidden("SuccessWindow", canvas);
		view.FB_URL = "https://www.facebook.com/share";
		view.Twitter_URL = "https://twitter.com/share";
		// Bit 8 selects layer 8, which only the bridge is given, so a raycast with this mask hits
		// nothing else.
		view.lineOfSightMask = 1 << 8;
		view.BikeUI = new Cameraaa.BikeUIClass {
			speedText = Label("Speed", hud), GearText = Label("Gear", hud), Coins = Label("Coins", hud),
			_Distancetxt = Label("Distance", hud), Max_Distancetxt = Label("MaxDistance", hud), Most_Coinstxt = Label("MostCoins", hud),
			tachometerNeedle = Picture("Needle", hud), barShiftGUI = Picture("ShiftBar", hud)
		};

		var ready = Make("GameReady").AddComponent<GameReady>();
		ready.hide_me = Make("ReadyPanel", canvas);
		ready.counter = Label("Counter", ready.hide_me);
		ready.SHowUserControl = Hidden("UserControls", canvas);

		var sound = Make("SoundManager");
		sound.AddComponent<AudioSource>();
		sound.AddComponent<SoundManager>().coin = new AudioClip { name = "coin" };
		for (int i = 1; i <= 3; i++) {
			Box(Make("Coin" + i, null, 0, 0.5f, 20 * i), 1, 1, 1, true).gameObject.AddComponent<Coins>();
		}
		Box(Make("FinishLine", null, 0, 0, 100), 20, 4, 1, true).gameObject.AddComponent<FinishLine>();
		// The chase camera's view of the bike meets this bridge once the bike has passed under it.
		Box(Make("Bridge", null, 0, 2.5f, 50), 20, 1, 4).gameObject.layer = 8;
		// With half depths of 1 and 0.5, the bike's box meets this one once the bike reverses
		// below z = -8.5.
		Box(Make("Barrier", null, 0, 1, -10), 20, 2, 1);

		var opponent = Make("Opponent", null, 4, 0, 0);
		opponent.tag = "opo";
		Box(opponent, 1, 1.5f, 2);
		opponent.AddComponent<CarMove>().waypoits = new[] { Make("Waypoint1", null, 4, 0, 0), Make("Waypoint2", null, 4, 0, 60), Make("Waypoint3", null, 4, 0, 120) };
		Make("Lights").AddComponent<LightsRendering>();
	}
}
