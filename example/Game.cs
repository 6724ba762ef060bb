// The host: builds the two scenes, runs the frames and turns typed words into button presses and steering.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using static UnityEngine.Object;

public static class Game {
	// A word's button (null: none) must be shown to press it.
	public static Dictionary<string, (GameObject button, Action press)> words;
	/// <summary>
	/// Each scene builder sets this as a closure over that scene's objects. It is printed once at
	/// start and after every accepted command.
	/// </summary>
	public static Func<string> status;

	/// <summary>
	/// Reads commands until quit is set or input ends. A rejected line prints the words usable
	/// right now instead of the status.
	/// </summary>
	public static void Main() {
		Load(0);
		Console.WriteLine(status());
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
			Console.WriteLine(Press(line.Trim()) ? status() : $"words: {string.Join(", ", Words())}, wait N");
	}

	/// <summary>
	/// Index 0 builds the garage and 1 the road. The 0.1 s run (6 frames) lets Start and the first
	/// Updates happen before the status is read.
	/// </summary>
	public static void Load(int level) {
		Engine.levels = new Action[] { Garage, Road };
		Engine.LoadLevel(level);
		Run(0.1f);
	}

	public static bool Press(string line) {
		var word = line.Split(' ');
		// Wait takes its last token as seconds, so "wait 2" runs 120 frames. A bare "wait" fails
		// to parse, falls through to the word check and is rejected.
		if (word[0] == "wait" && float.TryParse(word.Last(), out var seconds)) Run(seconds);
		else if (Words().Contains(word[0])) {
			words[word[0]].press();
			Run(0.1f);
		} else return false;
		return true;
	}

	/// <summary>
	/// A null button gives null, which is not false, so the word is always offered. Otherwise only
	/// the object's own active flag counts, not its parents'.
	/// </summary>
	static IEnumerable<string> Words() => words.Keys.Where(w => words[w].button?.activeSelf != false);

	/// <summary>
	/// Runs 60 frames per second, rounded: 0.1 s is 6 frames and 0.6 s is 36. Zero or negative runs
	/// none.
	/// </summary>
	static void Run(float seconds) {
		for (int i = 0; i < Math.Round(seconds * 60) && !Engine.quit; i++) Engine.Frame();
	}

	/// <summary>
	/// The parent is set before the position, so x and z are relative to the parent, and y is
	/// always 0.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, float x = 0, float z = 0, string tag = "Untagged") {
		var g = new GameObject(name) { tag = tag };
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = new(x, 0, z);
		return g;
	}

	static GameObject Box(GameObject g, float x, float z, bool trigger = false) {
		var c = g.AddComponent<Collider>();
		c.size = new(x, 2, z);
		c.isTrigger = trigger;
		return g;
	}

	static void Garage() {
		var menu = Obj("Camera", null, 10, -6).AddComponent<ChangeCameraPosition>();
		var positions = Obj("Positions");
		// Slot 0 stays null so that cars are numbered 1 to 6, like the positions. The status skips
		// that slot with c?.isRotating.
		menu.cars = new RotateCar[7];
		for (int i = 1; i <= 6; i++) {
			Obj("Position" + i, positions, i * 10, -6);
			menu.cars[i] = Obj("Car" + i, null, i * 10).AddComponent<RotateCar>();
		}
		menu.cars[1].isRotating = true;
		menu.coins = Obj("Coins").AddComponent<Text>();
		menu.priceText = Obj("Price").AddComponent<Text>();
		GameObject buy = Obj("Buy"), play = Obj("Play"), label = Obj("TapToPlay", play);
		var fade = label.AddComponent<CanvasGroup>();
		label.AddComponent<FadeInFadeOut>();
		menu.lockedCar = new[] { buy, menu.priceText.gameObject };
		menu.unlockedCar = new[] { play };
		// Browsing, ad and exit are always usable; buy and play only while their objects are
		// active.
		words = new() {
			["next"] = (null, () => menu.ChangeTarget(true)), ["previous"] = (null, () => menu.ChangeTarget(false)),
			["buy"] = (buy, menu.BuyCar), ["ad"] = (null, menu.RAds), ["play"] = (play, menu.Play), ["exit"] = (null, menu.Exit),
		};
		status = () => $"garage: car {Array.FindIndex(menu.cars, c => c?.isRotating == true)}, {(buy.activeSelf ? "price " + menu.priceText.text : "unlocked")}, "
			+ $"coins {menu.coins.text}, camera {menu.transform.position}, alpha {fade.alpha:0.0}";
	}

	static void Road() {
		var gc = Obj("GameController", tag: "GameController").AddComponent<GameController>();
		gc.coinsText = Obj("Coins").AddComponent<Text>();
		gc.bip = gc.gameObject.AddComponent<AudioSource>();
		gc.fail = Obj("Fail");
		gc.fail.AddComponent<Fail>();
		gc.fail.SetActive(false);
		var droppedCoin = Engine.Prefab(Obj("DroppedCoin"));
		droppedCoin.AddComponent<Rigidbody>();
		droppedCoin.AddComponent<DroppedCoin>();
		gc.cars = new GameObject[6];
		for (int i = 0; i < 6; i++) {
			var car = gc.cars[i] = Engine.Prefab(Box(Obj("Car" + (i + 1), tag: "Player"), 2, 4));
			// Without gravity the car stays at y 0. With it, the engine's Rigidbody would sink the
			// car below the height-2 boxes it must overlap.
			car.AddComponent<Rigidbody>().useGravity = false;
			var mp = car.AddComponent<MovePlayer>();
			mp.engine = car.AddComponent<AudioSource>();
			mp.engine.Play(); // on awake
			mp.gear = car.AddComponent<AudioSource>();
			mp.obstacle1 = car.AddComponent<AudioSource>();
			mp.obstacle2 = car.AddComponent<AudioSource>();
			mp.droppedCoin = droppedCoin;
			Obj("Wheels", car).AddComponent<Wheels>();
		}
		var level = gc.level = Engine.Prefab(Obj("Road"));
		// The walls at x ±8 span z 0 to 459. The ten coins sit at z 40 to 130, the obstacles at
		// 200 and 300, and the full-width Next trigger at 450.
		foreach (int x in new[] { -8, 8 }) Box(Obj("Wall", level, x, 229.5f, "Wall"), 1, 459);
		for (int z = 40; z < 140; z += 10) Box(Obj("Coin", level, 0, z), 1, 1, true).AddComponent<Coin>();
		foreach (int z in new[] { 200, 300 }) Box(Obj("Obstacle", level, 0, z, "Obstacle"), 2, 2).AddComponent<Rigidbody>().useGravity = false;
		Box(Obj("Next", level, 0, 450), 16, 1, true).AddComponent<LevelInstantiator>();
		Instantiate(level, Vector3.zero, Quaternion.identity);
		var ui = Obj("UI").AddComponent<UIInGame>();
		ui.button = Obj("PauseButton");
		ui.pausePanel = Obj("PausePanel");
		ui.pausePanel.SetActive(false);
		words = new() { ["pause"] = (ui.button, ui.Pause), ["resume"] = (ui.pausePanel, ui.Resume), ["exit"] = (ui.pausePanel, ui.Exit) };
		foreach (var (word, axis) in new[] { ("left", -1), ("right", 1), ("straight", 0) })
			words[word] = (null, () => CrossPlatformInputManager.SetAxis("Horizontal", axis));
		// The first live MovePlayer is taken as the car, since the car templates are out of the
		// scene. Each road copy's z is read through its Next trigger's parent. Crashed is checked
		// before paused.
		status = () => {
			var car = FindObjectsOfType<MovePlayer>()[0];
			var segments = FindObjectsOfType<LevelInstantiator>().Select(l => l.transform.parent.position.z);
			return $"road: coins {gc.coinsText.text}, car {car.transform.position}, speed {car.speed:0.00}, pitch {car.engine.pitch:0.00}, "
				+ $"segments {string.Join(" ", segments)}, {(gc.fail.activeSelf ? "crashed" : Time.timeScale == 0 ? "paused" : "driving")}";
		};
	}
}
