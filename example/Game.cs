// The host: plays the Unity player's part for the game in src/. It builds the two scenes (levels 0 and 1),
// runs the frames and turns typed words, one a line, into button presses and steering.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Game {
	// Each word: the button that must be shown to press it (null: always there) and what its OnClick calls.
	public static Dictionary<string, (GameObject button, Action press)> words;
	public static Func<string> status;

	public static void Main() {
		Load(0);
		Console.WriteLine(status());
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
			Console.WriteLine(Press(line.Trim()) ? status() : $"words: {string.Join(", ", Words())}, wait N");
	}

	public static void Load(int level) {
		Engine.levels = new Action[] { Garage, Road };
		Engine.LoadLevel(level);
		Run(0.1f);
	}

	public static bool Press(string line) {
		var word = line.Split(' ');
		if (word[0] == "wait" && word.Length == 2 && float.TryParse(word[1], out var seconds)) Run(seconds);
		else if (Words().Contains(word[0])) {
			words[word[0]].press();
			Run(0.1f);
		} else return false;
		return true;
	}

	static IEnumerable<string> Words() => words.Keys.Where(w => words[w].button?.activeSelf != false);

	static void Run(float seconds) {
		for (int i = 0; i < Math.Round(seconds * 60) && !Engine.quit; i++) Engine.Frame();
	}

	static GameObject Obj(string name, GameObject parent = null, float x = 0, float z = 0, string tag = "Untagged") {
		var g = new GameObject(name) { tag = tag };
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = new(x, 0, z);
		return g;
	}

	static void Box(GameObject g, float x, float z, bool trigger = false) {
		var c = g.AddComponent<Collider>();
		c.size = new(x, 2, z);
		c.isTrigger = trigger;
	}

	// Level 0: six cars in a row, a position in front of each for the camera, and the menu's buttons.
	static void Garage() {
		var camera = Obj("Camera", null, 10, -6).AddComponent<ChangeCameraPosition>();
		var positions = Obj("Positions");
		camera.cars = new RotateCar[7];
		for (int i = 1; i <= 6; i++) {
			Obj("Position" + i, positions, i * 10, -6);
			camera.cars[i] = Obj("Car" + i, null, i * 10).AddComponent<RotateCar>();
		}
		camera.cars[1].isRotating = true;
		camera.coins = Obj("Coins").AddComponent<Text>();
		camera.priceText = Obj("Price").AddComponent<Text>();
		GameObject buy = Obj("Buy"), play = Obj("Play"), label = Obj("TapToPlay", play);
		var fade = label.AddComponent<CanvasGroup>();
		label.AddComponent<FadeInFadeOut>();
		camera.lockedCar = new[] { buy, camera.priceText.gameObject };
		camera.unlockedCar = new[] { play };
		words = new() {
			["next"] = (null, () => camera.ChangeTarget(true)),
			["previous"] = (null, () => camera.ChangeTarget(false)),
			["buy"] = (buy, camera.BuyCar),
			["ad"] = (null, camera.RAds),
			["play"] = (play, camera.Play),
			["exit"] = (null, camera.Exit),
		};
		status = () => {
			var car = camera.cars.First(c => c?.isRotating == true).transform;
			return $"garage: {car.gameObject.name} turned to {car.rotation.eulerAngles.y:0}, {(buy.activeSelf ? "locked, price " + camera.priceText.text : "unlocked")}, "
				+ $"coins {camera.coins.text}, camera at {camera.transform.position}, tap to play alpha {fade.alpha:0.00}";
		};
	}

	// Level 1: the game controller with its six car prefabs and the road segment prefab (laid once at z = 0), the pause menu.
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
			var car = gc.cars[i] = Engine.Prefab(Obj("Car" + (i + 1), tag: "Player"));
			car.AddComponent<Rigidbody>().useGravity = false;
			Box(car, 2, 4);
			var mp = car.AddComponent<MovePlayer>();
			mp.engine = car.AddComponent<AudioSource>();
			mp.engine.Play(); // Play On Awake, looping
			mp.gear = car.AddComponent<AudioSource>();
			mp.obstacle1 = car.AddComponent<AudioSource>();
			mp.obstacle2 = car.AddComponent<AudioSource>();
			mp.droppedCoin = droppedCoin;
			Obj("Wheels", car).AddComponent<Wheels>();
		}
		var level = gc.level = Engine.Prefab(Obj("Road"));
		foreach (int x in new[] { -8, 8 }) Box(Obj("Wall", level, x, 229.5f, "Wall"), 1, 459);
		for (int z = 40; z < 140; z += 10) {
			var coin = Obj("Coin", level, 0, z);
			Box(coin, 1, 1, true);
			coin.AddComponent<Coin>();
		}
		foreach (int z in new[] { 200, 300 }) {
			var obstacle = Obj("Obstacle", level, 0, z, "Obstacle");
			obstacle.AddComponent<Rigidbody>().useGravity = false;
			Box(obstacle, 2, 2);
		}
		var next = Obj("NextSegment", level, 0, 450);
		Box(next, 16, 1, true);
		next.AddComponent<LevelInstantiator>();
		UnityEngine.Object.Instantiate(level, Vector3.zero, Quaternion.identity);
		var ui = Obj("UI").AddComponent<UIInGame>();
		ui.button = Obj("PauseButton");
		ui.pausePanel = Obj("PausePanel");
		ui.pausePanel.SetActive(false);
		words = new() { ["pause"] = (ui.button, ui.Pause), ["resume"] = (ui.pausePanel, ui.Resume), ["exit"] = (ui.pausePanel, ui.Exit) };
		foreach (var (word, axis) in new[] { ("left", -1), ("right", 1), ("straight", 0) })
			words[word] = (null, () => CrossPlatformInputManager.SetAxis("Horizontal", axis));
		status = () => {
			var car = GameObject.FindGameObjectWithTag("Player").GetComponent<MovePlayer>();
			var segments = UnityEngine.Object.FindObjectsOfType<LevelInstantiator>().Select(l => l.transform.parent.position.z);
			return $"road: coins {gc.coinsText.text}, car at {car.transform.position}, speed {car.speed:0.00}, pitch {car.engine.pitch:0.00}, "
				+ $"segments at z {string.Join(", ", segments)}, {(gc.fail.activeSelf ? "crashed" : Time.timeScale == 0 ? "paused" : "driving")}";
		};
	}
}
