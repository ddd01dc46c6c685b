// The engine's part for the game's scripts: builds scene 0 (the menu) and scenes 1-10 (the levels)
// with blank art, reads commands from standard input, runs the frames and prints the screen.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program {

	public static void Main() {
		Run(Console.In, Console.Out);
	}

	/// <summary>
	/// Starts the game on scene 0, then plays one command a line until the input ends; each command
	/// is followed by one frame.
	/// </summary>
	public static void Run(TextReader input, TextWriter output) {
		// Invariant culture makes float.Parse read "54.5" with a dot and makes Vector3, Color and
		// field values print with dots, which the expected screen text relies on.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// The ad calls and Application.OpenURL or Quit write through Console.WriteLine, so
		// redirecting Console puts their lines into the same writer as the command replies, in the
		// order they happen.
		Console.SetOut(output);
		// These are statics kept from any earlier run in the same process: a frozen game leaves
		// timeScale at 0, and a "press" with no "release" leaves a finger down.
		Time.timeScale = 1;
		Input.touches.Clear();
		// Engine.Frame calls this when a load is pending: index 0 builds the menu, and every other
		// index builds the same level layout.
		Engine.loader = level => { if (level == 0) Menu(); else Level(); };
		// LoadLevel only records the index. The first Frame does the load at its end, and the
		// second gives the new scripts their Awake, Start and a first Update, so the first command
		// meets a started menu.
		Application.LoadLevel(0);
		Engine.Frame();
		Engine.Frame();
		string line;
		while ((line = input.ReadLine()) != null) {
			// A blank line gives no words and only moves one frame on.
			var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length > 0)
				Play(words, output);
			Engine.Frame();
		}
	}

	static void Play(string[] words, TextWriter output) {
		switch (words[0]) {
			case "tap":
			case "press":
				var button = Find(words[1], output)?.guiTexture;
				if (button == null)
					return;
				var at = button.transform.position;
				// Aims at the centre of the same rect that GUITexture.HitTest checks, using the
				// current inset, so it follows any resizing done by a script. With the default 100
				// px inset, "play" at (0.4, 0.5) is touched at (0.4*1920 + 50, 0.5*1080 + 50) =
				// (818, 590).
				var touch = new Touch { position = new Vector2(at.x * Screen.width + button.pixelInset.x + button.pixelInset.width / 2, at.y * Screen.height + button.pixelInset.y + button.pixelInset.height / 2) };
				Input.touches.Add(touch);
				// "press" leaves the finger down in phase Began until "release".
				if (words[0] == "press")
					return;
				// Touch is a class, so changing the phase of this instance changes the one held in
				// Input.touches. A tap gives one frame in Began and one in Ended, then lifts the
				// finger before the frame Run adds.
				Engine.Frame();
				touch.phase = TouchPhase.Ended;
				Engine.Frame();
				Input.touches.Remove(touch);
				return;
			case "release":
				Input.touches.Clear();
				return;
			case "wait":
				// Turns seconds into frames at 30 a second, rounded: "wait 54.5" runs 1635 frames
				// and "wait 1.1" runs 33. Game time only moves by Time.timeScale/30 each frame, so
				// a frozen game stays still.
				for (var frames = Math.Round(float.Parse(words[1]) * 30); frames > 0; frames--)
					Engine.Frame();
				return;
			case "back":
				// keyUp holds Escape for exactly one frame, so GetKeyUp(Escape) is true only for
				// that frame's scripts.
				Input.keyUp = KeyCode.Escape;
				Engine.Frame();
				Input.keyUp = KeyCode.None;
				return;
			case "enter":
			case "exit":
				var sensor = Find(words[1], output);
				var bay = Find(words[2], output);
				// Both Find calls have already run, so each missing name gets its own "no object"
				// line. The bay's scripts receive the sensor's Collider only if their handler
				// takes a parameter.
				if (sensor && bay)
					bay.SendMessage(words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", sensor.GetComponent<Collider>());
				return;
			case "crash":
				// Finds only active objects tagged Player, which in a level is the Bus.
				var player = GameObject.FindGameObjectWithTag("Player");
				if (player)
					player.SendMessage("OnCollisionEnter", new Collision());
				else
					output.WriteLine("no Player in this scene");
				return;
			case "turn":
				var turned = Find(words[1], output);
				if (turned)
					turned.transform.eulerAngles = new Vector3(float.Parse(words[2]), float.Parse(words[3]), float.Parse(words[4]));
				return;
			case "send":
				// If no script on the object has the method, SendMessage prints a "has no
				// receiver" line.
				Find(words[1], output)?.SendMessage(words[2]);
				return;
			case "show":
				// An extra frame before printing, so the screen shows what the previous command
				// caused.
				Engine.Frame();
				Show(output);
				return;
			default:
				output.WriteLine("unknown command " + words[0]);
				return;
		}
	}

	/// <summary>Any object of the loaded scene, hidden ones too.</summary>
	static GameObject Find(string name, TextWriter output) {
		// Unlike GameObject.Find, this also matches inactive objects, so a hidden button can still
		// be tapped. With duplicate names, such as the ten "label" objects, the first one made
		// wins.
		var found = Engine.scene.FirstOrDefault(o => o.name == name);
		if (found == null)
			output.WriteLine("no object " + name);
		return found;
	}

	/// <summary>
	/// One line per shown object: name, text and colour, button colour, position and rotation where
	/// not zero, and its scripts' fields of simple types.
	/// </summary>
	static void Show(TextWriter output) {
		foreach (var shown in Engine.scene.Where(o => o.activeInHierarchy)) {
			var line = shown.name;
			if (shown.guiText)
				line += " \"" + shown.guiText.text + "\" " + shown.guiText.color;
			if (shown.guiTexture)
				line += " button " + shown.guiTexture.color;
			// Position and rotation are left out when all three parts are 0.
			if (!shown.transform.position.Equals(default(Vector3)))
				line += " at " + shown.transform.position;
			if (!shown.transform.eulerAngles.Equals(default(Vector3)))
				line += " turned " + shown.transform.eulerAngles;
			foreach (var script in shown.GetComponents<MonoBehaviour>()) {
				// Only instance fields of primitive types or string are printed, with their values
				// formatted in the invariant culture, for example "ButtonInput(isActive=True)".
				var fields = script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(f => f.FieldType.IsPrimitive || f.FieldType == typeof(string));
				line += " " + script.GetType().Name + "(" + string.Join(", ", fields.Select(f => f.Name + "=" + f.GetValue(script))) + ")";
			}
			output.WriteLine(line);
		}
	}

	/// <summary>
	/// The GameObject constructor already adds the object to Engine.scene. Position is absolute,
	/// because Transform never combines it with the parent's. An inactive parent hides its children
	/// through activeInHierarchy.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true) {
		var made = new GameObject(name);
		if (parent)
			made.transform.parent = parent.transform;
		made.transform.position = new Vector3(x, y, 0);
		made.SetActive(active);
		return made;
	}

	/// <summary>A button at its place in fractions of the screen, 100 px square until a script sizes it.</summary>
	static GUITexture Button(string name, GameObject parent, float x, float y) {
		var button = Make(name, parent, x, y).AddComponent<GUITexture>();
		button.pixelInset = new Rect(0, 0, 100, 100);
		return button;
	}

	/// <summary>Scene 0: the main menu and its level list.</summary>
	static void Menu() {
		var menu = Make("MainMenu").AddComponent<MainMenuController>();
		menu.play = Button("play", null, 0.4f, 0.5f);
		menu.mainMenuGUI = Button("mainMenuGUI", null, 0.03f, 0.1f);
		// rate and moreGames are children of mainMenuGUI, so hiding that one object hides both.
		menu.rate = Button("rate", menu.mainMenuGUI.gameObject, 0.05f, 0.6f);
		menu.moreGames = Button("moreGames", menu.mainMenuGUI.gameObject, 0.05f, 0.3f);
		menu.background = Button("background", null, 0, 0);
		menu.backButton = Button("backButton", null, 0.02f, 0.85f);
		menu.backButton.gameObject.SetActive(false);
		// The level list and the back button start hidden, and only the menu's first page is
		// shown.
		menu.levels = Make("levels", null, 0, 0, false);
		for (var level = 1; level <= 10; level++) {
			// Two rows of five buttons: column (level-1)%5 gives x = 0.3 + 0.12*column, levels 1-5
			// sit at y 0.25 and 6-10 at 0.1. For example, level 7 is column 1, so x 0.42 and y
			// 0.1. Each button is named by its number, so "tap 7" finds it.
			var button = Button(level.ToString(), menu.levels, 0.3f + 0.12f * ((level - 1) % 5), level <= 5 ? 0.25f : 0.1f);
			button.gameObject.AddComponent<ResizeLevelScreens>();
			var number = Make("label", button.gameObject).AddComponent<GUIText>();
			number.text = level.ToString();
			// Labels get a 10 px offset for one digit and 6 px for "10".
			number.pixelOffset = new Vector2(level < 10 ? 10 : 6, 0);
		}
	}

	/// <summary>Scenes 1-10: the level, its HUD, pause menu and end screen, the bus and its bays.</summary>
	static void Level() {
		var manager = Make("Manager");
		var level = manager.AddComponent<SceneManagerController>();
		var controls = manager.AddComponent<VehicleControlsHUD>();
		level.HUD = Make("HUD");
		level.banditsKilledText = Make("timer", level.HUD, 0.4f, 0.95f).AddComponent<GUIText>();
		level.pauseButton = Button("pause", level.HUD, 0.9f, 0.85f);
		level.flip = Button("flip", level.HUD, 0.9f, 0.7f);
		level.cameraChange = Button("camera", level.HUD, 0.9f, 0.55f);
		controls.steeringWheel = Make("steeringWheel", level.HUD, 0.05f, 0.05f);
		// The arrow buttons start hidden and the steering wheel starts shown.
		controls.arrowButtons = Make("arrowButtons", level.HUD, 0, 0, false);
		Button("left", controls.arrowButtons, 0.05f, 0.05f).gameObject.AddComponent<ButtonInput>();
		Button("right", controls.arrowButtons, 0.15f, 0.05f).gameObject.AddComponent<ButtonInput>();

		// pauseMenu and gameEnd are root objects, not under HUD, so hiding the HUD leaves them
		// free to be shown.
		level.pauseMenu = Make("pauseMenu", null, 0, 0, false);
		level.resume = Button("resume", level.pauseMenu, 0.6f, 0.75f);
		level.mainMenu = Button("menu", level.pauseMenu, 0.6f, 0.62f);
		level.steeringMode = Button("steering", level.pauseMenu, 0.05f, 0.25f);
		level.buttonMode = Button("arrows", level.pauseMenu, 0.3f, 0.25f);
		level.accelerometerMode = Button("accelerometer", level.pauseMenu, 0.55f, 0.25f);

		level.gameEndManager = Make("gameEnd", null, 0, 0, false);
		var end = level.gameEndManager.AddComponent<GameEndGuiManager>();
		end.levelComplete = Make("title", level.gameEndManager, 0.3f, 0.8f).AddComponent<GUIText>();
		end.restart = Button("restart", level.gameEndManager, 0.05f, 0.45f);
		end.mainMenu = Button("endMenu", level.gameEndManager, 0.2f, 0.45f);
		end.nextLevel = Button("nextLevel", level.gameEndManager, 0.35f, 0.45f);
		level.cameras = new[] { Make("camera0"), Make("camera1"), Make("camera2") };

		var bus = Make("Bus");
		// This tag is what lets the "crash" command find the bus.
		bus.tag = "Player";
		bus.AddComponent<CarControllerV1_8>();
		bus.AddComponent<CrashCheck>();
		// The bus's sensor objects pair with the bays by name: ParkingColliderBus with
		// ParkingCollider, and ParkingColliderRearBus with ParkingColliderRear. The enter and exit
		// commands send the trigger to the bay's ParkingCheck.
		Make("ParkingColliderBus", bus).AddComponent<Collider>();
		Make("ParkingColliderRearBus", bus).AddComponent<Collider>();
		foreach (var name in new[] { "ParkingCollider", "ParkingColliderRear" }) {
			var bay = Make(name);
			bay.AddComponent<Collider>();
			bay.AddComponent<ParkingCheck>();
		}

		var barrier = Make("Barrier").AddComponent<BarrierRotator>();
		barrier.delay = 3;
		barrier.rotationSpeed = 3;
		barrier.direction = -1;
		var road = Make("Road");
		road.AddComponent<Renderer>();
		var scroll = road.AddComponent<MoveTexture>();
		scroll.textureMovementSpeed = 0.5f;
		scroll.tilingX = 1;
		scroll.tilingY = 4;

		var car = Make("TrafficCar");
		car.AddComponent<CarControllerV1_8>();
		// lookAt is a child of the car, and the tests steer the car by turning it.
		car.AddComponent<SmoothLookAtwC>().temp = Make("lookAt", car).transform;
		Make("Target");
	}
}
