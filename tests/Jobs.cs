/*
 * Plays the game through the same typed words as the console host and checks the results:
 * browsing, buying and ads in the garage; the fade pulse; and driving, crashing and pausing on the
 * road. Each fact starts with Load, which resets the static values an earlier fact may have left
 * behind and then builds the scene. Checks read state from live objects, so anything hidden or
 * still a template counts as absent.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

// The engine's state is static: one class runs the tests one at a time.
public class Jobs {
	/// <summary>
	/// Resets coins, the car key, steering, timeScale after a pause or crash, and quit after exit.
	/// </summary>
	static void Load(int level, int coins) {
		PlayerPrefs.SetInt("Coins", coins);
		PlayerPrefs.SetInt("Car", 1);
		CrossPlatformInputManager.SetAxis("Horizontal", 0);
		Time.timeScale = 1;
		Engine.quit = false;
		Game.Load(level);
	}

	static void Press(params string[] words) {
		// The word is the assert message, so a failing command names itself.
		foreach (var word in words) Assert.True(Game.Press(word), word);
	}

	/// <summary>
	/// GameObject.Find sees only live objects, so an inactive one reads as not shown.
	/// </summary>
	static bool Shown(string name) => GameObject.Find(name) != null;
	static T[] All<T>() => Object.FindObjectsOfType<T>();
	static MovePlayer Car => All<MovePlayer>()[0];
	static float Z => Car.transform.position.z;

	[Fact]
	public void BrowseWrapsAndTheSelectedCarTurns() {
		Load(0, 0);
		var menu = All<ChangeCameraPosition>()[0];
		// Going back from the first car is expected to reach the sixth, whose price reads 3000.
		Press("previous", "wait 2");
		Assert.Equal("3000", menu.priceText.text);
		Assert.NotEqual(0, menu.cars[6].transform.rotation.eulerAngles.y);
		Assert.Equal(0, menu.cars[1].transform.rotation.eulerAngles.y);
		Press("next");
		Assert.True(Shown("Play"));
		foreach (var price in new[] { "500", "1000", "1500", "2000" }) {
			Press("next");
			Assert.Equal(price, menu.priceText.text);
		}
	}

	[Fact]
	public void BuyOnlyWithEnoughCoins() {
		Load(0, 499);
		// With 499 coins the second car's 500 price is out of reach. After topping up to 600,
		// buying leaves 600 - 500 = 100.
		Press("next", "buy");
		Assert.Equal(499, PlayerPrefs.GetInt("Coins"));
		Assert.False(Game.Press("play"));
		PlayerPrefs.SetInt("Coins", 600);
		Press("buy");
		Assert.Equal(100, PlayerPrefs.GetInt("Coins"));
		Assert.True(Shown("Play"));
	}

	[Fact]
	public void RewardedAdPaysOnlyWhenWatchedToTheEnd() {
		Load(0, 10);
		Advertisement.result = ShowResult.Finished;
		Press("ad");
		Advertisement.result = ShowResult.Skipped;
		Time.timeScale = 0;
		Press("ad");
		// 10 starting coins plus 100 for the finished ad; the skipped ad adds nothing.
		Assert.Equal(110, PlayerPrefs.GetInt("Coins"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void PlayLoadsTheRoadWithTheCarShown() {
		Load(0, 0);
		PlayerPrefs.SetInt("3", 1);
		Press("next", "next", "play");
		Assert.Equal("Car3", Car.gameObject.name);
	}

	[Fact]
	public void ExitQuits() {
		Load(0, 0);
		Press("exit");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void TapToPlayPulses() {
		Load(0, 0);
		Press("wait 0.6");
		Assert.InRange(All<CanvasGroup>()[0].alpha, 0.25f, 0.35f);
		Press("wait 0.6");
		Assert.True(All<CanvasGroup>()[0].alpha > 0.8f);
	}

	[Fact]
	public void DriveDownTheEndlessRoad() {
		Load(1, 0);
		var gc = All<GameController>()[0];
		Press("wait 6");
		// "10" means all ten road coins, placed at z 40 to 130, were collected.
		Assert.InRange(Car.speed, 0.6f, 0.61f);
		Assert.Equal("10", gc.coinsText.text);
		Assert.Empty(All<Coin>());
		Press("wait 1");
		Assert.Equal("7", gc.coinsText.text);
		Assert.Single(All<DroppedCoin>());
		Press("wait 2");
		Assert.Empty(All<DroppedCoin>());
		gc.coins = 2;
		Press("wait 1");
		Assert.Equal(2, gc.coins);
		Press("wait 4");
		// A second road copy is expected at 459, one road length ahead.
		Assert.Equal(new[] { 0f, 459f }, All<LevelInstantiator>().Select(l => l.transform.parent.position.z));
		Press("wait 7");
		Assert.Single(All<LevelInstantiator>());
		Press("left");
		Assert.True(Car.transform.position.x < -1);
		Assert.InRange(Car.transform.rotation.eulerAngles.y, 330, 340);
	}

	[Fact]
	public void WallCrashSavesTheCoinsAndGoesBackToTheGarage() {
		Load(1, 5);
		Press("wait 4", "left", "wait 0.5");
		Assert.Equal(12, PlayerPrefs.GetInt("Coins"));
		Assert.True(Shown("Fail"));
		Assert.Equal(0.5f, Time.timeScale);
		Press("wait 2");
		Assert.True(Shown("Camera"));
	}

	[Fact]
	public void PauseResumeAndExitWithTheRunsCoins() {
		Load(1, 5);
		Press("wait 4", "pause");
		var z = Z;
		Press("wait 1");
		Assert.Equal(z, Z);
		Assert.True(Shown("PausePanel") && !Shown("PauseButton") && !Car.engine.isPlaying);
		Press("resume");
		Assert.True(Z > z && !Shown("PausePanel") && Shown("PauseButton") && Car.engine.isPlaying);
		Press("pause", "exit");
		Assert.Equal(13, PlayerPrefs.GetInt("Coins"));
		Assert.True(Shown("Camera"));
	}
}
